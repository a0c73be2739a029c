/*
 * Shows a full-screen start-up image with a countdown skip button, then moves to Mian_Component.
 * The list is virtual with one item, so RenderListItem runs for index 0 only. Both SkipWaitTimer
 * and the skip button end in SkipOnClick. SkipOnClick builds the main screen through
 * Conf.instance.panel and then disposes this one.
 */
using FairyGUI.Utils;
using LitJson;
namespace dbUI.db{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using FairyGUI;
	public class UI_db_Comp : GComponent
	{
		public const string URL = "ui://r9driiz0t5p7l";

		public GList m_db_list;
		public GButton m_db_skip;
		public GTextField _text;
		public GTextField _textGTextField;
		List<DBModel> _dbModelList = new List<DBModel>();
		bool _skipped;
		public static UI_db_Comp CreateInstance()
		{
			return (UI_db_Comp)UIPackage.CreateObject("db","db_Comp");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			m_db_list = (GList)GetChild("db_list");
			m_db_skip = (GButton)GetChild("db_skip");
			_text = (GTextField)m_db_skip.GetChild ("n4");
			_textGTextField = (GTextField)GetChild ("n8");
			m_db_skip.onClick.Add (SkipOnClick);
			Debug.Log (Conf.instance.GetFirstLogin ());
			Conf.instance.msg = "进入广告页面";
			m_db_list.SetVirtual ();
			// The renderer is set before numItems because setting numItems is what renders the
			// item.
			m_db_list.itemRenderer = (int index, GObject item) => RenderListItem(index, item , Conf.instance.m_abModel);
			m_db_list.numItems = 1;

			Timers.inst.StartCoroutine (SkipWaitTimer());

		}


		void RenderListItem(int index, GObject item , DBModel[] m_abModel = null , string name = "")
		{
			GButton _listItem = (GButton)item;
			GGraph _GGraph =_listItem.GetChild ("n5").asGraph;
			_GGraph.visible = true;
			Image image = new Image ();
			// When GetFirstLogin() is 0, Image0 comes from Resources. Otherwise Image0.jpg is
			// loaded from Conf.instance.appDBPath through CacheManager. Either way it is sized to
			// the whole GRoot.
			if (Conf.instance.GetFirstLogin () == 0) {
				image.texture = new NTexture (Resources.Load<Texture2D> ("Image" + index));
			} else {
				image.texture = new NTexture (CacheManager.instance.LoadByIO (Conf.instance.appDBPath + "Image" + index + ".jpg"));
			}
			image.SetSize (GRoot.inst.width, GRoot.inst.height);
			_GGraph.SetNativeObject (image);
		}


		/// <summary>
		/// The label shows 3S, 2S and 1S at 1, 2 and 3 seconds, and the screen switches at about 4
		/// s. Each check ends the coroutine once the user has skipped. The final call relies on
		/// SkipOnClick's own guard.
		/// </summary>
		IEnumerator SkipWaitTimer()
		{
			yield return new WaitForSeconds (1);
			if (_skipped) yield break;
			_text.text = 3 + "S";
			yield return new WaitForSeconds (1);
			if (_skipped) yield break;
			_text.text = 2 + "S";
			yield return new WaitForSeconds (1);
			if (_skipped) yield break;
			_text.text = 1 + "S";
			yield return new WaitForSeconds (1);
			SkipOnClick ();
		}

		void SkipOnClick(){
			// However many times this is reached, the panel switch and Dispose happen at most
			// once.
			if (_skipped) return;
			_skipped = true;
			Conf.instance.panel.packageName = "db";
			Conf.instance.panel.componentName = "Mian_Component";
			Conf.instance.panel.CreateUI ();
			Conf.instance.com = Conf.instance.panel.ui;
			Dispose ();
		}
	}
}
