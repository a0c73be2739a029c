/*
 * Wraps the db package's "shensuo" panel and wires its four buttons when FairyGUI builds the
 * component from XML. Two enum fields act as flip-flops: m_check alternates the camera mode, and
 * m_Videocheck alternates which capture button is visible on the scan screen. Both start at One,
 * the enum's zero value.
 */
using FairyGUI;
using FairyGUI.Utils;
using ShareRecHelper;
using UnityEngine;
namespace dbUI.db
{
	public class UI_shensuo : GComponent
	{
		/// <summary>
		/// Two-state toggle; an uninitialised field holds One because it is the first member.
		/// </summary>
		public enum _CheckEnum
		{One, Two,};

		public const string URL = "ui://r9driiz0t5p722";

		public GButton m_play_btn;
		public GButton m_video_btn;
		public GButton m_fanzhuan_btn;
		public GButton m_info_btn;
		public Transition m_t0;
		public Transition m_t1;
		/// <summary>
		/// Starts at One, so the first flip calls ChangeCamera(false) and the second calls
		/// ChangeCamera(true).
		/// </summary>
		public _CheckEnum m_check;

		/// <summary>
		/// Starts at One, so the first video click shows the scan video button and hides the
		/// picture button.
		/// </summary>
		public _CheckEnum m_Videocheck;

		public static UI_shensuo CreateInstance()
		{
			return (UI_shensuo)UIPackage.CreateObject("db", "shensuo");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_play_btn = (GButton)GetChild("play_btn");
			m_video_btn = (GButton)GetChild("video_btn");
			m_fanzhuan_btn = (GButton)GetChild("fanzhuan_btn");
			m_info_btn = (GButton)GetChild("info_btn");
			m_t0 = GetTransition("t0");
			m_t1 = GetTransition("t1");

			m_play_btn.onClick.Add(PlayOnClick);
			m_video_btn.onClick.Add(VideoOnClick);
			m_fanzhuan_btn.onClick.Add(FanZhuanOnClick);
			m_info_btn.onClick.Add(InfoOnClick);
		}

		private void InfoOnClick(EventContext context)
		{
			GComponent window = UIPackage.CreateObject("db", "Help_Component").asCom;
			// SetSize matches the root's current size, and the Size relation keeps the window
			// matched when the root resizes.
			window.SetSize(GRoot.inst.width, GRoot.inst.height);
			window.AddRelation(GRoot.inst, RelationType.Size);
			MonoSingleton<Conf>.instance.com.AddChild(window);
		}

		private void FanZhuanOnClick(EventContext context)
		{
			if (m_check == _CheckEnum.One)
			{
				MonoSingleton<CameraMode>.instance.ChangeCamera(false);
				m_check = _CheckEnum.Two;
			}
			else if (m_check == _CheckEnum.Two)
			{
				MonoSingleton<CameraMode>.instance.ChangeCamera(true);
				// Only the return to ChangeCamera(true) resets the AR camera's rotation to
				// identity.
				MonoSingleton<Conf>.instance.ArCam.transform.rotation = Quaternion.identity;
				m_check = _CheckEnum.One;
			}

		}

		private void VideoOnClick(EventContext context)
		{
			if (m_Videocheck == _CheckEnum.One)
			{
				// The scan component's buttons are reached through the type name, so these are
				// static fields shared by every scan panel.
				UI_Scan_Component.m_video_btn.visible = true;
				UI_Scan_Component.m_picture_btn.visible = false;
				Debug.Log("视频");
				m_Videocheck = _CheckEnum.Two;
			}
			else if (m_Videocheck == _CheckEnum.Two)
			{
				UI_Scan_Component.m_video_btn.visible = false;
				UI_Scan_Component.m_picture_btn.visible = true;
				m_Videocheck = _CheckEnum.One;
				Debug.Log("拍照");
			}

		}

		private void PlayOnClick(EventContext context)
		{
			ShareRecHelper.ShareRecHelper.instance.ShowViewCenter();
			Debug.Log("打开视频中心");
		}
	}
}
