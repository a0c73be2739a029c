/*
 * Shows the captured screenshot in a popup with share and close buttons. If
 * ScreenshotManager._texture2D is set when the popup is built, it is wrapped in an NTexture and
 * placed at 695 by 341 inside graph n5 of child n10. Otherwise the graph keeps its designed
 * content. Each share button passes ScreenshotManager._GPath to its own ShareHelper method.
 */
namespace dbUI.db{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UI_Pictures_Component : GComponent
	{
		public const string URL = "ui://r9driiz0p179de";

		public GButton m_close_btn;
		public GButton m_friend_btn;
		public GButton m_webo_btn;
		public GButton m_wechat_btn;
		public GComponent m_photo_component;
		public GGraph m_ggraph;
		public static UI_Pictures_Component CreateInstance()
		{
			return (UI_Pictures_Component)UIPackage.CreateObject("db","Pictures_Component");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			
			m_close_btn = (GButton)GetChild("close_btn");
			m_friend_btn = (GButton)GetChild("friend_btn");
			m_webo_btn = (GButton)GetChild("webo_btn");
			m_wechat_btn = (GButton)GetChild("wechat_btn");
			m_photo_component = (GComponent)GetChild("n10");
			// The graph lives inside the photo child rather than this component, so the lookup
			// goes through m_photo_component.
			m_ggraph = (GGraph)m_photo_component.GetChild("n5");
			m_close_btn.onClick.Add (CloseOnClick);
			m_friend_btn.onClick.Add (FriendOnClick);
			m_webo_btn.onClick.Add (WeiboOnClick);
			m_wechat_btn.onClick.Add (WeChatOnClick);

			if (ScreenshotManager._texture2D != null) {
				Image image = new Image ();
				image.texture = new NTexture (ScreenshotManager._texture2D);
				image.SetSize (695, 341);
				m_ggraph.SetNativeObject (image);
			}

		}

		void WeChatOnClick(EventContext context){
			ShareHelper.ShareHelper.instance.WeChat (ScreenshotManager._GPath);
		}
		void WeiboOnClick(EventContext context){
			ShareHelper.ShareHelper.instance.SinaWeibo (ScreenshotManager._GPath);
		}
		void FriendOnClick(EventContext context){
			ShareHelper.ShareHelper.instance.WeChatMoment(ScreenshotManager._GPath);
		}
		/// <summary>
		/// Only this popup is removed. The scan screen that added it to Conf.instance.com stays
		/// underneath.
		/// </summary>
		void CloseOnClick(EventContext context){
			Dispose ();
		}
	}
}
