/*
 * A network status notice that hides itself one second after being built, using a one-shot timer.
 * It is hidden, not disposed.
 */
namespace dbUI.db{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UI_network_status_Component : GComponent
	{
		public const string URL = "ui://r9driiz0iewdbf";

		public GTextField m_N_Label;
		public Transition m_t0;
		public static UI_network_status_Component CreateInstance()
		{
			return (UI_network_status_Component)UIPackage.CreateObject("db","network_status_Component");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			
			m_N_Label = (GTextField)GetChild("N_Label");
			m_t0 = GetTransition ("t0");
			Timers.inst.Add (1, 1, param => visible = false);
		}
	}
}
