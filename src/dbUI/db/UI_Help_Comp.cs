/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace dbUI.db
{
    /// <summary>
    /// Each click hides its own button and reveals the next, so the reader steps from preview to
    /// product to graffiti, and the graffiti button closes the whole component.
    /// </summary>
    public class UI_Help_Comp : GComponent
    {
        public const string URL = "ui://r9driiz0j83ic9";

        public GButton m_Help_graffiti_btn;
        public GButton m_Help_product_btn;
        public GButton m_Help_preview_btn;

        public static UI_Help_Comp CreateInstance()
        {
            return (UI_Help_Comp)UIPackage.CreateObject("db", "Help_Comp");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_Help_graffiti_btn = (GButton)GetChild("Help_graffiti_btn");
            m_Help_product_btn = (GButton)GetChild("Help_product_btn");
            m_Help_preview_btn = (GButton)GetChild("Help_preview_btn");
            m_Help_graffiti_btn.onClick.Add(GraffitiOnClick);
            m_Help_product_btn.onClick.Add(ProductOnClick);
            m_Help_preview_btn.onClick.Add(PreviewOnClick);
        }

        void GraffitiOnClick(EventContext context)
        {
            visible = false;
            Dispose();
        }
        void ProductOnClick(EventContext context)
        {
            Debug.Log("ProductOnClick");
            m_Help_product_btn.visible = false;
            m_Help_graffiti_btn.visible = true;
        }
        void PreviewOnClick(EventContext context)
        {
            Debug.Log("PreviewOnClick");
            m_Help_product_btn.visible = true;
            m_Help_preview_btn.visible = false;
        }
    }
}
