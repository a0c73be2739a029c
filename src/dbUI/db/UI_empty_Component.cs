/*
 * Both buttons do the same thing: open update_Component full-screen in Conf.instance.com and hide
 * this popup.
 */
namespace dbUI.db{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UI_empty_Component : GComponent
	{
		public const string URL = "ui://r9driiz0i7mw9f";

		public GButton m_empty_btn;
		public GButton m_don_empty_btn;
		public static UI_empty_Component CreateInstance()
		{
			return (UI_empty_Component)UIPackage.CreateObject("db","empty_Component");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			
			m_empty_btn = (GButton)GetChild("empty_btn");
			m_don_empty_btn = (GButton)GetChild("don_empty_btn");
			m_don_empty_btn.onClick.Add (DonEmptyOnClick);
			m_empty_btn.onClick.Add (EmptyOnClick);


		}
		/// <summary>
		/// The popup is hidden, not disposed, so it stays in the tree below the new component.
		/// </summary>
		void EmptyOnClick(EventContext context){
			GComponent gcom = UIPackage.CreateObject(
				"db", "update_Component").asCom;
			gcom.SetSize(GRoot.inst.width, GRoot.inst.height);
			gcom.AddRelation(GRoot.inst, RelationType.Size);
			Conf.instance.com.AddChild(gcom);
			visible = false;
		}
		void DonEmptyOnClick(EventContext context){
			GComponent gcom = UIPackage.CreateObject(
				"db", "update_Component").asCom;
			gcom.SetSize(GRoot.inst.width, GRoot.inst.height);
			gcom.AddRelation(GRoot.inst, RelationType.Size);
			Conf.instance.com.AddChild(gcom);
			visible = false;
		}
	}
}
