/*
 * Plain data holders. IdentifyModel is keyed by ID, AtlasModel holds only strings, and DBModel
 * holds a picture and a link. JsonHelper fills these classes by matching JSON keys to their public
 * field names. TargetModel is a MonoBehaviour carrying one Material.
 */
using UnityEngine;
#region 平台识别状态
public class IdentifyModel
{
    public int ID;
    public int Classif;
    public int Preview;
    public string M_Name;
    public string I_Name;
    public string Sound;
    public string Url;
    public string Note;



    public int Key()
    {
        return ID;
    }
}
#endregion

#region 图谱加载状态
public class AtlasModel
{
    public string description;
    public string file;
    public string icon;
    public string name;
    public string size;
    public string rid;
    public string type;
    public string version;
}
#endregion
#region 模型介绍实体类
public class TargetModel : MonoBehaviour
{
    /// <summary>
    /// 模型
    /// </summary>
    public Material m_Model;

}
#endregion

#region 墨香体验实体类
public class DBModel
{

    public string pic;
    public string url;


}
#endregion
