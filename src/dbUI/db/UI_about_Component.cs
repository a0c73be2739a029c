/*
 * An information popup. Its close button disposes the popup and leaves the screen it was added to
 * in place.
 */
namespace dbUI.db{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UI_about_Component : GComponent
	{
		public const string URL = "ui://r9driiz0i7mw9a";

		public GButton m_close_btn;
		public static UI_about_Component CreateInstance()
		{
			return (UI_about_Component)UIPackage.CreateObject("db","about_Component");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			m_close_btn = (GButton)GetChild("close_btn");
			m_close_btn.onClick.Add (CloseOnClick);
		}
		void CloseOnClick(EventContext context){
			Dispose ();
		}
	}
}
