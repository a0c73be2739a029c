/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;
using System.Collections;
using UnityEngine;
using IxsaLin;

namespace dbUI.db
{
    public class UI_LaunchPage_Comp : GComponent
    {
        public const string URL = "ui://r9driiz0hurjdm";

        public static UI_LaunchPage_Comp CreateInstance()
        {
            return (UI_LaunchPage_Comp)UIPackage.CreateObject("db", "LaunchPage_Comp");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            LoadLaunchPage();
            Conf.instance.msg = "进入启动页面";
        }
        IEnumerator SkipWaitTimer()
        {
            // The launch page is shown for four seconds before the ad page replaces it.
            yield return new WaitForSeconds(4);
            Dispose();
            Conf.instance.panel.packageName = "db";
            Conf.instance.panel.componentName = "db_Comp";
            Conf.instance.panel.CreateUI();
            // Conf.instance.com must point to the new root, because later pop-ups attach to it.
            Conf.instance.com = Conf.instance.panel.ui; 
        }
        void LoadLaunchPage()
        {
            // GComponent is not a MonoBehaviour, so the coroutine runs on the Timers host.
            Timers.inst.StartCoroutine(SkipWaitTimer());
        }
    }
}
