/*
 * Counts down ten seconds on a progress bar while recording runs, then returns to Scan_Component.
 */
namespace dbUI.db{
	using UnityEngine;
	using System.Collections.Generic;
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UI_Video_Component : GComponent
	{
		public const string URL = "ui://r9driiz0oebse8";

		public GProgressBar m_Progressbar_ispro;
		public bool isTime;
		TimerCallback _updateCallback;
		public static UI_Video_Component CreateInstance()
		{
			return (UI_Video_Component)UIPackage.CreateObject("db","Video_Component");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			
			m_Progressbar_ispro = (GProgressBar)GetChild("Progressbar_ispro");
			_updateCallback = param1=>AddUpdate();
			Timers.inst.AddUpdate (_updateCallback);
		}
		float count = 10f;
		/// <summary>
		/// Runs every frame: count falls by the frame time, so at 60 fps it reaches 0 after about
		/// 600 frames. The callback removes itself before building the scan screen, so that screen
		/// is built only once.
		/// </summary>
		void AddUpdate(){
			count -= Time.deltaTime;
			m_Progressbar_ispro.value = count;
			if (count <= 0) {
				Timers.inst.Remove (_updateCallback);
				Conf.instance.panel.packageName = "db";
				Conf.instance.panel.componentName = "Scan_Component";
				Conf.instance.panel.CreateUI ();
				Conf.instance.com = Conf.instance.panel.ui;
				ShareRecHelper.ShareRecHelper.instance.ShowViewCenter ();
				visible = false;
			}
		}
	}
}
