/*
 * Wraps the db package's update menu and binds its five buttons after the XML build. Close, help,
 * cache and update each dispose this menu first. Help, cache and update then open a full-screen
 * component: help goes under the Conf singleton's com container, while cache and update go
 * directly under GRoot. The video button opens the share-recording view centre and leaves the menu
 * open.
 */
using FairyGUI;
using FairyGUI.Utils;
using ShareRecHelper;
using UnityEngine;
namespace dbUI.db
{
	public class UI_update_Component : GComponent
	{
		public const string URL = "ui://r9driiz0i7mw9g";

		public GButton m_more_help_btn;
		public GButton m_more_update_btn;
		public GButton m_more_cache_btn;
		public GButton m_move_video_btn;
		public GButton m_close_btn;

		public static UI_update_Component CreateInstance()
		{
			return (UI_update_Component)UIPackage.CreateObject("db", "update_Component");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_more_help_btn = (GButton)GetChild("more_help_btn");
			m_more_update_btn = (GButton)GetChild("more_update_btn");
			m_more_cache_btn = (GButton)GetChild("more_cache_btn");
			m_move_video_btn = (GButton)GetChild("move_video_btn");
			m_close_btn = (GButton)GetChild("close_btn");
			m_close_btn.onClick.Add(CloseOnClick);
			m_more_update_btn.onClick.Add(UpdateOnClick);
			m_more_cache_btn.onClick.Add(CacheOnClick);
			m_more_help_btn.onClick.Add(HelpOnClick);
			m_move_video_btn.onClick.Add(VideoOnClick);
		}

		private void CloseOnClick(EventContext context)
		{
			// Disposing removes this menu; nothing else here keeps a reference to it.
			Dispose();
		}

		private void VideoOnClick(EventContext context)
		{
			ShareRecHelper.ShareRecHelper.instance.ShowViewCenter();
			Debug.Log("视频中心");
		}

		private void HelpOnClick(EventContext context)
		{
			// The menu is disposed before the replacement window is created, so the two are never
			// on screen together.
			Dispose();

			GComponent window = UIPackage.CreateObject("db", "Help_Component").asCom;
			// The Size relation keeps the window at the root's size after a screen resize.
			window.SetSize(GRoot.inst.width, GRoot.inst.height);
			window.AddRelation(GRoot.inst, RelationType.Size);

			MonoSingleton<Conf>.instance.com.AddChild(window);

		}

		private void CacheOnClick(EventContext context)
		{
			Dispose();

			GComponent window = UIPackage.CreateObject("db", "empty_Component").asCom;
			window.SetSize(GRoot.inst.width, GRoot.inst.height);
			window.AddRelation(GRoot.inst, RelationType.Size);

			// Unlike help, this window is added straight to GRoot rather than to the Conf
			// container.
			GRoot.inst.AddChild(window);

		}

		private void UpdateOnClick(EventContext context)
		{
			Dispose();

			GComponent window = UIPackage.CreateObject("db", "more_Component").asCom;
			window.SetSize(GRoot.inst.width, GRoot.inst.height);
			window.AddRelation(GRoot.inst, RelationType.Size);

			GRoot.inst.AddChild(window);

		}
	}
}
