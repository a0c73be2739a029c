/*
 * Offers an update: one button opens a download page through Application.OpenURL. The other hides
 * the popup and shows update_Component.
 */
namespace dbUI.db{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UI_more_Component : GComponent
	{
		public const string URL = "ui://r9driiz0i7mw9k";

		public GButton m_don_update_btn;
		public GButton m_update_btn;
		public static UI_more_Component CreateInstance()
		{
			return (UI_more_Component)UIPackage.CreateObject("db","more_Component");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			
			m_don_update_btn = (GButton)GetChild("don_update_btn");
			m_update_btn = (GButton)GetChild("update_btn");
			m_don_update_btn.onClick.Add (DonUpdateOnClick);
			m_update_btn.onClick.Add (UpdateOnClick);
		}
		void UpdateOnClick(EventContext context){
			Application.OpenURL ("http://downloads.example/ar/app");
		}
		/// <summary>
		/// update_Component is added to Conf.instance.com at GRoot size and kept that size by the
		/// relation.
		/// </summary>
		void DonUpdateOnClick(EventContext context){
			visible = false;
			GComponent gcom = UIPackage.CreateObject(
				"db", "update_Component").asCom;
			gcom.SetSize(GRoot.inst.width, GRoot.inst.height);
			gcom.AddRelation(GRoot.inst, RelationType.Size);
			Conf.instance.com.AddChild(gcom);
		}
	}
}
