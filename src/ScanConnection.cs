/*
 * Loads the page list from the PageList text resource, keeps the pages whose Preview is 1 as the
 * preview list, and looks pages up by image name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 识别图列表
/// </summary>
public class ScanConnection : MonoSingleton<ScanConnection>
{
    /// <summary>
    /// 可预览的识别图
    /// </summary>
    public List<IdentifyModel> objpreview = new List<IdentifyModel>();
    /// <summary>
    /// Starts empty so GetPage before Init returns null instead of throwing.
    /// </summary>
    private IdentifyModel[] m_pages = new IdentifyModel[0];

    public void Init()
    {
        // A missing PageList resource makes list.text throw NullReferenceException.
        TextAsset list = Resources.Load<TextAsset>("PageList");
        m_pages = JsonHelper<IdentifyModel>.GetInstance.GetJsonInfos<IdentifyModel>(list.text, "data");
        objpreview = m_pages.Where(p => p.Preview == 1).ToList();
    }

    public IdentifyModel GetPage(string name)
    {
        // Gives the first page with that I_Name, or null.
        return m_pages.FirstOrDefault(p => p.I_Name == name);
    }

    /// <summary>
    /// 识别图的分类：1 产品，2 涂鸦，0 不在列表里
    /// </summary>
    public int GetClassifValue(string name)
    {
        IdentifyModel page = GetPage(name);
        return page == null ? 0 : page.Classif;
    }
}
