/*
 * Boots the start screen and networking. Start binds the FairyGUI components, loads the db package
 * and builds LaunchPage_Comp in the scene's UIPanel. It then publishes the panel, its root
 * component, the joystick and the AR transforms through the Conf singleton, and launches two
 * coroutines. GetJson fetches the picture list into Conf.m_abModel, shows a network notice and
 * starts DownloadImages, which stores each picture on disk. VuforiaManager later starts atlas
 * loading and hands the AR camera to ScreenshotManager.
 */
using FairyGUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public Transform ArCam;
    public Transform ColAR;
    string json;
    /// <summary>
    /// 虚拟摇杆
    /// </summary>
    public GameObject m_Joystick;
    WWW www;
    string Date;

    void Start()
    {
        // Any exception is logged and swallowed, and every step after the failing one is skipped,
        // which can leave Conf only partly filled.
        try
        {
            dbUI.db.dbBinder.BindAll();
            MonoSingleton<ScanConnection>.instance.Init();
            Application.targetFrameRate = 60;
            UIPackage.AddPackage("UI/db");
            // packageName and componentName are set before CreateUI because they choose what it
            // builds; com then holds the created root, to which the network notices are added.
            MonoSingleton<Conf>.instance.panel = gameObject.GetComponent<UIPanel>();
            MonoSingleton<Conf>.instance.panel.packageName = "db";
            MonoSingleton<Conf>.instance.panel.componentName = "LaunchPage_Comp";
            MonoSingleton<Conf>.instance.panel.CreateUI();
            MonoSingleton<Conf>.instance.com = MonoSingleton<Conf>.instance.panel.ui;
            MonoSingleton<Conf>.instance.Joystick = m_Joystick;
            MonoSingleton<Conf>.instance.Joystick.SetActive(false);
            StartCoroutine(GetJson());
            MonoSingleton<Conf>.instance.ArCam = ArCam;
            MonoSingleton<Conf>.instance.ColAR = ColAR;
            StartCoroutine(VuforiaManager());
            Resources.UnloadUnusedAssets();

        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    
    /// <summary>
    /// 请求服务器云图片链接
    /// </summary>
    /// <returns></returns>
    IEnumerator GetJson()
    {
        yield return new WaitForEndOfFrame();
        // Going by the notice texts, IntNetworkReachable returns 0 for no network, 1 for Wi-Fi and
        // 2 for mobile data. Each check below queries it again.
        if (CacheManager.IntNetworkReachable() == 1 || CacheManager.IntNetworkReachable() == 2)
        {
            
            www = new WWW(MonoSingleton<Conf>.instance.m_adUrl + "YOUR_API_KEY");
            yield return www;
            // The response is parsed at data, then child, into DBModel entries. DownloadImages
            // starts only after this list is stored, because it walks the list.
            MonoSingleton<Conf>.instance.m_abModel = JsonHelper<DBModel>.GetInstance.GetJsonInfos<DBModel>(www.text, "data", "child");
            www.Dispose();
            Resources.UnloadUnusedAssets();
            StartCoroutine(DownloadImages());
        }
        if (CacheManager.IntNetworkReachable()==0)
        {
            // Each notice is a new network_status_Component centered on the screen, with N_Label
            // set to the message and added under the launch page root.
            GComponent text = UIPackage.CreateObject("db", "network_status_Component").asCom;
            text.AddRelation(GRoot.inst, RelationType.Center_Center);
            text.SetXY(GRoot.inst.width / 2, GRoot.inst.height / 2);
            GTextField label = text.GetChild("N_Label").asTextField;
            label.text = "亲！没有联网哦！";
            MonoSingleton<Conf>.instance.com.AddChild(text);
        }
        if (CacheManager.IntNetworkReachable() == 1)
        {
            GComponent text = UIPackage.CreateObject("db", "network_status_Component").asCom;
            text.AddRelation(GRoot.inst, RelationType.Center_Center);
            text.SetXY(GRoot.inst.width / 2, GRoot.inst.height / 2);
            GTextField label = text.GetChild("N_Label").asTextField;
            label.text = "当前使用Wi-Fi哦！";
            MonoSingleton<Conf>.instance.com.AddChild(text);
        }
        if (CacheManager.IntNetworkReachable() == 2)
        {
            GComponent text = UIPackage.CreateObject("db", "network_status_Component").asCom;
            text.AddRelation(GRoot.inst, RelationType.Center_Center);
            text.SetXY(GRoot.inst.width / 2, GRoot.inst.height / 2);
            GTextField label = text.GetChild("N_Label").asTextField;
            label.text = "亲！当前使用移动网络哦！";
            MonoSingleton<Conf>.instance.com.AddChild(text);
        }


    }

    /// <summary>
    /// 获取云图片保存到本地
    /// </summary>
    /// <returns></returns>
    IEnumerator DownloadImages()
    {
        for (int i = 0; i < MonoSingleton<Conf>.instance.m_abModel.Length; i++)
        {
            // Images download one at a time in list order. A failed request is skipped, so its
            // index gets no file.
            www = new WWW(MonoSingleton<Conf>.instance.m_abModel[i].pic);
            yield return www;
            if (www.isDone && www.error == null)
            {
                Texture2D image = www.texture;           
                // The PNG bytes are taken before Compress changes the texture. The bytes are PNG
                // data even though the name ends in .jpg; the first entry, for example, becomes
                // Image0.jpg.
                var pngData = image.EncodeToPNG();
                image.Compress(true);
                Debug.Log(MonoSingleton<Conf>.instance.appDBPath + "Image" + i + ".jpg");
                System.IO.File.WriteAllBytes(MonoSingleton<Conf>.instance.appDBPath +  "Image" + i + ".jpg", pngData);
            }
            www.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }


    IEnumerator VuforiaManager()
    {
        // Waits three seconds after launch, starts atlas loading, then points ScreenshotManager at
        // the first Camera found on ArCam or its children.
        yield return new WaitForSeconds(3);
        StartCoroutine(MonoSingleton<AtlasController>.instance.SetAtlasOn());
        ScreenshotManager._camera = ArCam.GetComponentInChildren<Camera>();

    }
    /// <summary>
    /// wwww异常判断
    /// </summary>
    /// <param name="isexception"></param>
    public void Exception(bool isexception)
    {
        // Matches the Action<bool> shape of HttpGet's download callback and only logs whether the
        // request succeeded.
        if (isexception)
        {
            Debug.Log("请求成功！");
        }
        else
        {
            Debug.Log("请求失败！");
        }
    }
}
