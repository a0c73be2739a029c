/*
 * Typed FairyGUI wrapper for the db package's progress_Component that exposes its loading slider
 * as a field once the component is built from XML.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace dbUI.db
{
	public class UI_progress_Component : GComponent
	{
		public const string URL = "ui://r9driiz0rqhv52";

		public GSlider m_loding_slider;

		public static UI_progress_Component CreateInstance()
		{
			return (UI_progress_Component)UIPackage.CreateObject("db", "progress_Component");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The cast throws if the child named loding_slider is not a slider.
			m_loding_slider = (GSlider)GetChild("loding_slider");
		}
	}
}
