/*
 * Handles a page being found or lost. In product mode it plays the effect sound and shows only
 * that page's product model. In graffiti mode it starts the page's looping sound, moves the
 * colouring rig onto the page's target and passes the model name to GetTexture.
 * UI_Scan_Component.m_isTrackable works as a lock: once a found page sets it, other pages are
 * ignored until a loss clears it.
 */
using System.Linq;
using dbUI.db;
using IxsaLin;
using UnityEngine;

/// <summary>
/// 识别图找到和丢失时的处理，一次只显示一个模型
/// </summary>
public class TargetConnection : MonoSingleton<TargetConnection>
{
    public void TrackableFoundEventHandler(string name)
    {
        IdentifyModel page = ScanConnection.instance.GetPage(name);
        // Unknown pages are ignored. In the llq mode neither branch runs, so the lock is not
        // taken.
        if (page == null || UI_Scan_Component.m_isTrackable)
        {
            return;
        }
        if (Conf.instance._interfaceSwitch == Conf.InterfaceSwitch.product)
        {
            UI_Scan_Component.m_isTrackable = true;
            AudioManager.Instance.StopAudio("texiao");
            AudioManager.Instance.PlayMusic("texiao", "Audio", false);
            // Removing every model first keeps only one model on screen.
            ModelManager.instance.DeleteAllObject();
            ModelManager.instance.ResShowModel(page.M_Name.Trim(), "Prefab/ProductPrefab/");
            UI_Scan_Component.TrackableEventHandler(true);
        }
        else if (Conf.instance._interfaceSwitch == Conf.InterfaceSwitch.graffiti)
        {
            UI_Scan_Component.m_isTrackable = true;
            Conf.instance.currentSound = page.Sound;
            AudioManager.Instance.PlayMusic(page.Sound, "Audio", Conf.instance.BackgroundVolume, true);
            // First throws InvalidOperationException when no IdentifyList key has the page's name.
            Transform target = Conf.instance.IdentifyList.Keys.First(k => k.name == name).transform;
            Conf.instance.ColAR.parent = target;
            // The rig is zeroed under its new parent so that it sits exactly at the page's origin.
            Conf.instance.ColAR.localPosition = Vector3.zero;
            Conf.instance.ColAR.localRotation = Quaternion.identity;
            GetTexture.instance.OnTrackingFound(page.M_Name);
        }
    }

    public void TrackableLostEventHandler(string name)
    {
        IdentifyModel page = ScanConnection.instance.GetPage(name);
        // Only graffiti mode handles a loss, and only for the page GetTexture currently holds, so
        // in product mode a loss never releases the lock.
        if (page == null || Conf.instance._interfaceSwitch != Conf.InterfaceSwitch.graffiti || GetTexture.instance.Name != page.M_Name)
        {
            return;
        }
        // 丢失时取消还在等待的截图
        GetTexture.instance.StopAllCoroutines();
        GetTexture.instance.OnTrackingLost(page.M_Name);
        // The lock stays on while a loaded model still has this page's model name as its value.
        if (!ModelManager.instance._AllLoadedModel.ContainsValue(page.M_Name))
        {
            UI_Scan_Component.m_isTrackable = false;
        }
    }
}
