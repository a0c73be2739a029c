/*
 * Keeps two name registries for models: _AllModel maps template GameObjects to names, and
 * _AllLoadedModel maps live instances to names. The public Show methods write the requested name
 * to Conf.instance.ModelName and hand off to private AddModel or ResAddModel. Those clone a
 * registered template or a Resources prefab, but only when the name is listed in ModelName, and
 * then record the clone in _AllLoadedModel. The delete methods destroy those clones and drop their
 * entries, while RotateObject and ScaleObject resolve a transform by name through GetTransform.
 * Other code reaches the shared instance through ModelManager.instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IxsaLin
{
    /// <summary>
    /// 模型管理
    /// </summary>
    public class ModelManager :MonoSingleton<ModelManager>
    {
        /// <summary>
        /// Gates every AddModel and ResAddModel overload: a name that is not found here by exact,
        /// case-sensitive match instantiates nothing, and the call returns without any signal.
        /// </summary>
        [SerializeField]
        public List<string> ModelName = new List<string>();

        [SerializeField]
        public List<GameObject> _AddSelectedModel =new List<GameObject>();
        //暂时存放远程需要加载的名字预制体
        [HideInInspector]
        public Dictionary<GameObject, string> _AllModel = new Dictionary<GameObject, string>();
        //储存加载后的名字和预制体
        [HideInInspector]
        public Dictionary<GameObject, string> _AllLoadedModel = new Dictionary<GameObject, string>();
        //远程加载
        #region
        /// <summary>
        /// 获得transform
        /// </summary>
        /// <param name="_name">名字</param>
        public Transform GetTransform(string _name)
        {
            try
            {
                // Names are dictionary values rather than keys, so ContainsValue scans every
                // entry; a name that already has a live instance yields null here.
                if (_AllLoadedModel.ContainsValue(_name))
                {
                    return null;
                }
                else
                {
                    // With no matching template, FirstOrDefault returns a default pair whose Key
                    // is null, so reading .transform throws and the catch below logs it and
                    // returns null.
                    return _AllModel.FirstOrDefault(q => q.Value == _name).Key.transform;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return null;
            }
            
        }
        /// <summary>
        /// 获得gameobject
        /// </summary>
        /// <param name="_name">名字</param>
        public GameObject GetGameObject(string _name)
        {
            try
            {
                // Follows the same rule as GetTransform: a name is resolved only while it has no
                // live instance, and the object returned is the registered template from
                // _AllModel, not a clone.
                if (!_AllLoadedModel.ContainsValue(_name))
                {
                    KeyValuePair<GameObject, string> pair = _AllModel.FirstOrDefault(q => q.Value == _name);
                    GameObject obj = pair.Key.transform.gameObject;
                    Debug.Log(obj == null);
                    return obj;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return null;
            }
        }
        /// <summary>
        /// 显示和隐藏 
        /// </summary>
        public void ShowHidden()
        {
            // Deactivating every instance before reactivating any makes Unity call OnDisable and
            // then OnEnable on their enabled components; the set of registered instances stays the
            // same.
            foreach (var item in _AllLoadedModel)
            {
                item.Key.SetActive(false);
            }
            foreach (var item in _AllLoadedModel)
            {
                item.Key.SetActive(true);
            }
        }
        /// <summary>
        /// 显示远程模型需要的资源
        /// </summary>
        /// <param name="_name"></param> 模型名称
        /// <param name="parents"></param> 父亲节点
        public void OnlyShowModel(string _name,  RenderTexture mat = null,Transform parents= null)
        {
            // The name is stored as the current model even when the check below finds it already
            // loaded and nothing is added.
            Conf.instance.ModelName = _name;
            // Stops a second instance of a name that is already live; ShowModel has no such check
            // and can register several instances under one name.
            if (!_AllLoadedModel.ContainsValue(_name))
            {
                AddModel(_name, parents, mat);
            }
        }
        /// <summary>
        /// 显示内部模型 加载地址
        /// </summary>
        /// <param name="_name">预制体名称</param>
        /// <param name="path">文件夹名称</param>
        /// <param name="parents">父亲节点</param>
        public void ResShowModel(string _name,string path,Transform parents= null)
        {
            Conf.instance.ModelName = _name;
            if (!_AllLoadedModel.ContainsValue(_name))
            {
                // The two strings are joined with no separator, so path needs its trailing slash:
                // "Prefab/ProductPrefab/" plus "Cup" gives "Prefab/ProductPrefab/Cup", which
                // Resources.Load resolves relative to a Resources folder.
                ResAddModel(_name, path + _name, parents, null);
            }
        }
        /// <summary>
        /// 显示内部模型 加载地址
        /// </summary>
        /// <param name="_name">预制体名称</param>
        /// <param name="path">文件夹名称</param>
        /// <param name="parents">父亲节点</param>
        public void ResShowModelMat(string _name, string path, RenderTexture mat = null, Transform parents = null)
        {
            Conf.instance.ModelName = _name;
            if (!_AllLoadedModel.ContainsValue(_name))
            {
                ResAddModel(_name, path + _name, parents, mat);
            }
        }
        /// <summary>
        /// 远程显示模型
        /// </summary>
        /// <param name="_name">名字</param>
        /// <param name="parents">父节点</param>
        public void ShowModel(string _name,Transform parents = null)
        {
            Conf.instance.ModelName = _name;
            // Places the clone at the world origin with no rotation; like the overload below, it
            // skips the already-loaded check.
            AddModel(_name, Vector3.zero, Quaternion.identity, parents);
        }
        /// <summary>
        /// 远程显示模型
        /// </summary>
        /// <param name="_name">名字</param>
        /// <param name="Pos">位置</param>
        /// <param name="rotation">旋转</param>
        /// <param name="parents">父节点</param>
        public void ShowModel(string _name, Vector3 Pos ,Quaternion rotation , Transform parents = null)
        {
            Conf.instance.ModelName = _name;
            AddModel(_name, Pos, rotation, parents);
        }
        #endregion
        /// <summary>
        /// 删除模型
        /// </summary>
        public void DeleteAllObject()
        {
            foreach (var item in _AllLoadedModel)
            {
                // Destroy is deferred to the end of the frame, so every instance still exists
                // while this loop runs.
                UnityEngine.Object.Destroy(item.Key);
                Resources.UnloadUnusedAssets();
            }
            // Clearing happens after the loop rather than inside it, because changing a Dictionary
            // during foreach throws InvalidOperationException.
            _AllLoadedModel.Clear();
        }
        /// <summary>
        /// 删除模型
        /// </summary>
        /// <param name="_name">名称</param>
        public void DeleteObject(string _name)
        {
            if (_AllLoadedModel.ContainsValue(_name))
            {
                // Only the first instance carrying this name is removed; any further instances
                // added under the same name by ShowModel stay registered and live.
                KeyValuePair<GameObject, string> pair = _AllLoadedModel.FirstOrDefault(q => q.Value == _name);
                GameObject obj = pair.Key;
                // The entry is removed, so the name can be shown again.
                _AllLoadedModel.Remove(obj);
                UnityEngine.Object.Destroy(obj);
                Resources.UnloadUnusedAssets();
            }
        }
        #region 
        /// <summary>
        /// 增加远程模型
        /// </summary>
        /// <param name="_name">模型名称</param>
        /// <param name="mat">渲染贴图</param>
        /// <param name="parents">父节点</param>
        private void AddModel(string _name, Transform parents, RenderTexture mat = null)
        {
                if (ModelName.Contains(_name))
                {
                    Conf.instance.ModelName = _name;
                    //读取和调用模型
                    GameObject model = UnityEngine.Object.Instantiate(_AllModel.FirstOrDefault(q => q.Value == _name).Key);
                    // Instantiate appends "(Clone)" to the object name, so the name is reset to
                    // the bare model name.
                    model.name = _name;
                    if (mat != null)
                    {
                    Debug.Log("m_Model");
                    // This line needs a TargetModel component on the template, since GetComponent
                    // is dereferenced directly.
                    model.GetComponent<TargetModel>().m_Model.mainTexture = mat;
                    }
                    if (parents != null)
                    {
                        // Assigning transform.parent keeps the world position, rotation and scale,
                        // and changes the local values to match.
                        model.transform.parent = parents;
                    }
                    // The fresh clone is the key, so Add never collides even when the same name is
                    // added again.
                    _AllLoadedModel.Add(model, _name);
                }

        }
        /// <summary>
        /// 显示远程模型
        /// </summary>
        /// <param name="_name">模型名称</param>
        /// <param name="Pos">位置</param>
        /// <param name="rotation">旋转</param>
        /// <param name="parents">父节点</param>
        private void AddModel(string _name, Vector3 Pos, Quaternion rotation, Transform parents)
        {
                if (ModelName.Contains(_name))
                {
                    Conf.instance.ModelName = _name;
                    //读取和调用模型
                    GameObject model = UnityEngine.Object.Instantiate(_AllModel.FirstOrDefault(q => q.Value == _name).Key);
                    model.name = _name;
                    // Position and rotation are set in world space before parenting; because
                    // parent assignment preserves the world pose, they survive the reparent.
                    model.transform.position = Pos;
                    model.transform.rotation =rotation;
                    if (parents != null)
                    {
                        model.transform.parent = parents;
                    }
                    _AllLoadedModel.Add(model, _name);
                }
        }
        /// <summary>
        /// 显示内部模型
        /// </summary>
        /// <param name="_name">模型名称</param>
        /// <param name="path">路径</param>
        /// <param name="parents">父节点</param>
        private void ResAddModel(string _name, string path, Transform parents, RenderTexture mat=null)
        {
                if (ModelName.Contains(_name))
                {
                    Conf.instance.ModelName = _name;
                    //读取和调用模型
                    GameObject model = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
                   model.name = _name;
                    if (mat != null)
                    {
                    Debug.Log("m_Model");
                    model.GetComponent<TargetModel>().m_Model.mainTexture = mat;
                    }
                    if (parents != null)
                    {
                        model.transform.parent = parents;
                    }
                    
                    _AllLoadedModel.Add(model, _name);
                }

        }
        /// <summary>
        /// 显示内部模型
        /// </summary>
        /// <param name="_name">模型名称</param>
        /// <param name="path">路径</param>
        /// <param name="Pos">位置</param>
        /// <param name="rotation">旋转</param>
        /// <param name="parents">父节点</param>
        private void ResAddModel(string _name, string path, Vector3 Pos, Quaternion rotation, Transform parents)
        {
                // Unlike the other three adders, this one leaves Conf.instance.ModelName
                // unchanged.
                if (ModelName.Contains(_name))
                {
                    //读取和调用模型
                    GameObject model = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
                    model.name = _name;
                    model.transform.position = Pos;
                    model.transform.rotation = rotation;
                    if (parents != null)
                    {
                        model.transform.parent = parents;
                    }
                    _AllLoadedModel.Add(model, _name);
                }

        }
        #endregion
        /// <summary>
        /// 旋转模型
        /// </summary>
        /// <param name="_name">名字</param>
        /// <param name="deltaRotation">角度</param>
        /// <param name="xyz">坐标轴</param>
        /// <param name="camera">相机</param>
        public void RotateObject(string _name, float deltaRotation, string xyz = "z", Camera camera = null)
        {
            // A zero delta skips the call, and a null transform from GetTransform, including the
            // case where the name already has a live instance, leaves everything untouched.
            Transform tran = GetTransform(_name);
            if (tran != null && deltaRotation != 0)
            {
                tran.rotation = RotateObject(tran.rotation, deltaRotation, xyz, camera);
            }
        }
        /// <summary>
        /// Turns about an axis of the camera rather than of the object: AngleAxis(delta, axis) *
        /// worldRotation applies the turn in world space. For example, a delta of 90 with xyz "y"
        /// turns the object 90 degrees about the camera's up direction. Any xyz other than
        /// lowercase "x", "y" or "z", or no camera when Camera.main is also null, returns the
        /// rotation unchanged.
        /// </summary>
        public Quaternion RotateObject(Quaternion worldRotation, float deltaRotation, string xyz = "z", Camera camera = null)
        {
            if (deltaRotation != 0)
            {
                if (camera == null)
                {
                    camera = Camera.main;
                }

                if (camera != null)
                {
                    if ("z" == xyz)
                    {
                        worldRotation = Quaternion.AngleAxis(deltaRotation, camera.transform.forward) * worldRotation;
                    }
                    else if ("y" == xyz)
                    {
                        worldRotation = Quaternion.AngleAxis(deltaRotation, camera.transform.up) * worldRotation;
                    }
                    else if ("x" == xyz)
                    {
                        worldRotation = Quaternion.AngleAxis(deltaRotation, camera.transform.right) * worldRotation;
                    }
                }
            }
            return worldRotation;

        }
        /// <summary>
        /// 控制模型缩放
        /// </summary>
        /// <param name="_name">名字</param>
        /// <param name="scale">缩放</param>
        public void ScaleObject(string _name, float scale)
        {
            Transform tran = GetTransform(_name);
            if (tran != null && scale != 1)
            {
                // Scaling multiplies the current local scale, so calls compound: (2,2,2) scaled by
                // 1.5 becomes (3,3,3), and another 1.5 gives (4.5,4.5,4.5); a factor of exactly 1
                // is skipped.
                tran.localScale = tran.localScale * scale;
            }
        }



    }
}
