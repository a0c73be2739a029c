/*
 * Loads a Vuforia image-target database from an absolute path into the shared ObjectTracker and
 * registers its trackables one per frame. GetDataSet loads once; RemoveDataSet and AddDataSet only
 * stop and start the tracker without touching datasets. DestroyDataSet deactivates and destroys
 * every active dataset and clears m_ds, so the next GetDataSet loads again. SetAtlasOn names,
 * equips, reparents and records each trackable in Conf's IdentifyList, leaving it disabled.
 */
using System.Collections;
using System.Collections.Generic;
using Vuforia;
using UnityEngine;
using UnityEngine.UI;

public class AtlasController : MonoSingleton<AtlasController> {

    /// <summary>
    /// Non-null only while a loaded dataset is held; GetDataSet checks it to choose between loading
    /// and restarting the tracker.
    /// </summary>
    private DataSet m_ds;
    public Transform m_parent;

    /// <summary>
    /// First call loads and activates the database; later calls ignore path and only restart the
    /// tracker until DestroyDataSet clears m_ds. A failed load clears m_ds, so the next call tries
    /// again.
    /// </summary>
    public void GetDataSet(string path)
    {
        if (m_ds == null)
        {
            if (path.StartsWith("file://"))
            {
                path = path.Substring(7);
            }

            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            m_ds = tracker.CreateDataSet();
            bool ok = m_ds.Load(path, VuforiaUnity.StorageType.STORAGE_ABSOLUTE);
            if (ok)
            {
                // The tracker must be stopped before activating a dataset, and is started again
                // so the dataset's pages can be found.
                tracker.Stop();
                tracker.ActivateDataSet(m_ds);
                tracker.Start();
            }
            else
            {
                tracker.DestroyDataSet(m_ds, false);
                m_ds = null;
            }
            // Runs even after a failed load, rebuilding IdentifyList from whatever trackables the
            // state manager reports.
            StartCoroutine(SetAtlasOn());
        }
        else {
            AddDataSet();
        }
    }

    public void RemoveDataSet() {
        Debug.Log("deactive maps......");

        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        tracker.Stop();
    }

    public void AddDataSet() {
        Debug.Log("active maps........");
        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        tracker.Start();
    }

    public void DestroyDataSet() {
        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        tracker.Stop();
        // Active datasets are copied into a list first, and the loop then deactivates and destroys
        // them from the copy.
        var datasets = tracker.GetActiveDataSets();
        List<DataSet> list = new List<DataSet>();
        foreach (var item in datasets)
        {
            list.Add(item);
        }
        Debug.Log(list.Count+"......");
        for (int i=0;i< list.Count; i++)
        {
            tracker.DeactivateDataSet(list[i]);
            tracker.DestroyDataSet(list[i], false);
        }
        list.Clear();
        m_ds = null;
    }

    public IEnumerator SetAtlasOn() {
        // Cleared first so entries from an earlier run are not kept.
        MonoSingleton<Conf>.instance.IdentifyList.Clear();

        var trackables = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();
        foreach (var tb in trackables)
        {
            tb.gameObject.name = tb.TrackableName;
            tb.gameObject.AddComponent<DefaultTrackableEventHandler>();
            tb.gameObject.AddComponent<TurnOffBehaviour>();
            tb.gameObject.transform.parent = m_parent;

            int value = MonoSingleton<ScanConnection>.instance.GetClassifValue(tb.TrackableName);
            MonoSingleton<Conf>.instance.IdentifyList.Add(tb.gameObject, value);
            // Each target is stored disabled, with its object inactive and its
            // ImageTargetBehaviour off.
            tb.gameObject.SetActive(false);
            tb.GetComponent<ImageTargetBehaviour>().enabled = false;

            // Handles one trackable per frame, so N trackables take N frames.
            yield return new WaitForEndOfFrame();
        }
    }
}
