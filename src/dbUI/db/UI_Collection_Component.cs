/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using System;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using IxsaLin;

namespace dbUI.db
{
    /// <summary>
    /// Lists a preview thumbnail for each entry of ScanConnection.instance.objpreview and, on a
    /// tap, replaces the loaded models with the chosen product.
    /// </summary>
    public class UI_Collection_Component : GComponent
    {
        public const string URL = "ui://r9driiz0j83id8";

        public GButton m_back_btn;
        public GList m_list;

        public static UI_Collection_Component CreateInstance()
        {
            return (UI_Collection_Component)UIPackage.CreateObject("db", "Collection_Component");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_back_btn = (GButton)GetChild("n26");
            m_list = (GList)GetChild("n23");
            m_back_btn.onClick.Add(BackOnClick);
            // A virtual list builds only the visible items and reuses them while scrolling,
            // calling RenderListItem for each index it shows; itemRenderer is assigned before
            // numItems so the renderer is in place when items are built.
            m_list.SetVirtual();
            m_list.itemRenderer = RenderListItem;
            // The count is read once here, so entries added to objpreview later are not shown
            // until the component is rebuilt.
            m_list.numItems = ScanConnection.instance.objpreview.Count;
            Debug.Log(ScanConnection.instance.objpreview.Count);
        }
        void RenderListItem(int index, GObject item)
        {
            try
            {
                Debug.Log(ScanConnection.instance.objpreview[index].I_Name);
                GButton btn = (GButton)item;
                GGraph graph = btn.GetChild("n25").asGraph;
                Image image = new Image();
                // Thumbnails load synchronously from Resources under "yulan/"; for example, an
                // I_Name of "Cup" gives "yulan/Cup".
                string path = "yulan/" + ScanConnection.instance.objpreview[index].I_Name;
                Debug.Log(path);
                image.texture = new NTexture(Resources.Load<Texture2D>(path));
                image.SetSize(160, 160);
                graph.SetNativeObject(image);
                // Set replaces any earlier handler, so a recycled button opens only the index it
                // currently shows.
                btn.onClick.Set(() =>
                {
                    ItemOnClick(index);
                });
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
        public void ItemOnClick(int button)
        {
            AudioManager.Instance.StopAudio("texiao");
            AudioManager.Instance.PlayMusic("texiao", "Audio", false);
            // Clearing first leaves the chosen product as the only model loaded through
            // ModelManager.
            ModelManager.instance.DeleteAllObject();
            ModelManager.instance.ResShowModel(ScanConnection.instance.objpreview[button].M_Name.Trim(),
                "Prefab/ProductPrefab/");
            UI_Scan_Component.TrackableEventHandler(true);
            Dispose();
        }
        void BackOnClick(EventContext context)
        {
            Dispose();
        }
    }
}
