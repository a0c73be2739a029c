/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;
using System.Collections;
using UnityEngine;
using IxsaLin;

namespace dbUI.db
{
    /// <summary>
    /// Acts as the main menu: its buttons open full-screen overlays on Conf.instance.com, switch
    /// the panel to Scan_Component in a chosen mode, open external pages, or quit.
    /// </summary>
    public class UI_Mian_Component : GComponent
    {
        public const string URL = "ui://r9driiz0r7ok4k";

        public GButton m_exit_btn;
        public GButton m_preview_btn;
        public GButton m_graffiti_btn;
        public GButton m_product_btn;
        public GButton m_help_btn;
        public GButton m_about_btn;
        public GButton m_mall_btn;
        public GButton m_more_btn;
        public Transition m_t0;
        public GGraph m_main_bj;
        public GButton m_update_btn;
        public GButton m_MianFei_btn;

        public static UI_Mian_Component CreateInstance()
        {
            return (UI_Mian_Component)UIPackage.CreateObject("db", "Mian_Component");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_exit_btn = (GButton)GetChild("exit_btn");
            m_preview_btn = (GButton)GetChild("preview_btn");
            m_graffiti_btn = (GButton)GetChild("graffiti_btn");
            m_product_btn = (GButton)GetChild("product_btn");
            m_help_btn = (GButton)GetChild("help_btn");
            m_about_btn = (GButton)GetChild("about_btn");
            m_mall_btn = (GButton)GetChild("mall_btn");
            m_more_btn = (GButton)GetChild("more_btn");
            m_main_bj = (GGraph)GetChild("n60");
            m_MianFei_btn = (GButton)GetChild("n61");
            m_t0 = GetTransition("t0");
            m_mall_btn.onClick.Add(MallonClick);
            m_exit_btn.onClick.Add(ExitonClick);
            m_preview_btn.onClick.Add(PreviewonClick);
            m_graffiti_btn.onClick.Add(Graffiti_onClick);
            m_product_btn.onClick.Add(ProductonClick);
            m_help_btn.onClick.Add(HelponClick);
            m_about_btn.onClick.Add(AboutonClick);
            m_more_btn.onClick.Add(MoreonClick);
            m_MianFei_btn.onClick.Add(MianFeionClick);
            // A GetFirstLogin value of 0 marks the first run; the flag is set to 1 right after in
            // every case, so the help overlay appears only that once.
            if (Conf.instance.GetFirstLogin()==0)
            {
                Timers.inst.StartCoroutine(ShowHelp());                
            }
            Conf.instance.SetFirstLogin(1);
            // Background music starts each time this menu is built, using
            // Conf.instance.BackgroundVolume.
            AudioManager.Instance.PlayMusic("chanping", "Audio", Conf.instance.BackgroundVolume, true);
        }
        IEnumerator ShowHelp()
        {
            // Callers that build UI through panel.CreateUI assign Conf.instance.com only after it
            // returns, so waiting until the end of the frame lets the overlay attach to the new UI
            // rather than the one being replaced.
            yield return new WaitForEndOfFrame();
            var com = UIPackage.CreateObject("db", "Help_Comp").asCom;
            // Sizing to GRoot and adding a Size relation makes the overlay fill the screen and
            // follow later resizes; MoreonClick, AboutonClick and HelponClick repeat this pattern
            // with other components.
            com.SetSize(GRoot.inst.width, GRoot.inst.height);
            com.AddRelation(GRoot.inst, RelationType.Size);
            Conf.instance.com.AddChild(com);
        }
        void MianFeionClick(EventContext context)
        {
            Application.OpenURL("http://ar.example/promo/");
        }
        void MoreonClick(EventContext context)
        {
            var com = UIPackage.CreateObject("db", "update_Component").asCom;
            com.SetSize(GRoot.inst.width, GRoot.inst.height);
            com.AddRelation(GRoot.inst, RelationType.Size);
            Conf.instance.com.AddChild(com);
        }
        void AboutonClick(EventContext context)
        {
            var com = UIPackage.CreateObject("db", "about_Component").asCom;
            com.SetSize(GRoot.inst.width, GRoot.inst.height);
            com.AddRelation(GRoot.inst, RelationType.Size);
            Conf.instance.com.AddChild(com);
        }

        void HelponClick(EventContext context)
        {
            var com = UIPackage.CreateObject("db", "Help_Component").asCom;
            com.SetSize(GRoot.inst.width, GRoot.inst.height);
            com.AddRelation(GRoot.inst, RelationType.Size);
            Conf.instance.com.AddChild(com);
        }
        void ProductonClick(EventContext context)
        {
            // The mode is stored before CreateUI builds Scan_Component, and this menu disposes
            // itself only after Conf.instance.com points at the new UI; PreviewonClick and
            // Graffiti_onClick follow the same order.
            Conf.instance._interfaceSwitch = Conf.InterfaceSwitch.product;
            Conf.instance.panel.packageName = "db";
            Conf.instance.panel.componentName = "Scan_Component";
            Conf.instance.panel.CreateUI();
            Conf.instance.com = Conf.instance.panel.ui;
            Dispose();
        }
        void PreviewonClick(EventContext context)
        {
            Conf.instance._interfaceSwitch = Conf.InterfaceSwitch.llq;
            Conf.instance.panel.packageName = "db";
            Conf.instance.panel.componentName = "Scan_Component";
            Conf.instance.panel.CreateUI();
            Conf.instance.com = Conf.instance.panel.ui;
            // Preview mode also calls the static TrackableEventHandler(true) and hides
            // UI_Scan_Component.area, both after CreateUI has built the scan UI.
            UI_Scan_Component.TrackableEventHandler(true);
            UI_Scan_Component.area.visible = false;
            Dispose();
        }
        void Graffiti_onClick(EventContext context)
        {
            Conf.instance._interfaceSwitch = Conf.InterfaceSwitch.graffiti;
            Conf.instance.panel.packageName = "db";
            Conf.instance.panel.componentName = "Scan_Component";
            Conf.instance.panel.CreateUI();
            Conf.instance.com = Conf.instance.panel.ui;
            Dispose();
        }
        void ExitonClick(EventContext context)
        {
            // Application.Quit has no effect in the Unity editor; it closes the player in builds.
            Application.Quit();
        }
        void MallonClick(EventContext context)
        {
            Application.OpenURL("https://shop.example/");
        }
       
    }
}
