/*
 * A singleton that holds the state the screens share: the interface mode, the recognised pages
 * with their classes, the scene transforms, the ad URL, the model name, the volume and current
 * sound, and a first-login flag kept in PlayerPrefs.
 */
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 各界面共享的状态
/// </summary>
public class Conf : MonoSingleton<Conf>
{
    public enum InterfaceSwitch
    {
        llq,
        product,
        graffiti,
    }

    public UIPanel panel;
    public GComponent com;
    public InterfaceSwitch _interfaceSwitch;
    /// <summary>
    /// 识别图和它的分类
    /// </summary>
    public Dictionary<GameObject, int> IdentifyList = new Dictionary<GameObject, int>();
    public Transform ArCam;
    public Transform ColAR;
    public GameObject Joystick;
    /// <summary>
    /// 广告服务器地址，由场景设置
    /// </summary>
    public string m_adUrl;
    public DBModel[] m_abModel;
    public string ModelName;
    public string msg;
    public float BackgroundVolume = 0.5f;
    public string currentSound;

    /// <summary>
    /// The path ends with a separator, so callers can append a file name directly.
    /// </summary>
    public string appDBPath
    {
        get { return Application.persistentDataPath + Path.DirectorySeparatorChar; }
    }

    public int GetFirstLogin()
    {
        // Gives 0 until SetFirstLogin has stored a value.
        return PlayerPrefs.GetInt("FirstLogin", 0);
    }

    public void SetFirstLogin(int value)
    {
        PlayerPrefs.SetInt("FirstLogin", value);
    }
}
