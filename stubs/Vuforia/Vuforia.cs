// Stand-in for the Vuforia AR SDK and the camera device: the object tracker with its datasets
// (read from Vuforia's dataset XML, one ImageTarget object per target), the state manager, the
// trackable behaviours whose status changes the host reports, and the camera device. Only the
// members the app's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
    public static class VuforiaUnity
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        public string TrackableName { get; internal set; }
        public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;
        internal DataSet dataSet;
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>Only an active, enabled target of an active dataset with the tracker running is seen.</summary>
        public bool IsTrackable => isActiveAndEnabled && dataSet != null && dataSet.active
            && TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive;

        /// <summary>The camera sees (or stops seeing) this target; false when it cannot be tracked.</summary>
        public bool ReportStatus(Status status)
        {
            if (!IsTrackable) return false;
            var previous = CurrentStatus;
            CurrentStatus = status;
            foreach (var h in handlers.ToList())
            {
                try { h.OnTrackableStateChanged(previous, status); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return true;
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour { }

    /// <summary>Hides the target's own placeholder mesh, as Vuforia's does at run time.</summary>
    public class TurnOffBehaviour : MonoBehaviour
    {
        void Awake()
        {
            var r = GetComponent<Renderer>();
            if (r != null) r.enabled = false;
        }
    }

    public class DataSet
    {
        internal bool active;
        internal readonly List<TrackableBehaviour> trackables = new List<TrackableBehaviour>();

        /// <summary>Reads a dataset XML at an absolute path and makes an ImageTarget object for each target in it.</summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            if (!File.Exists(path)) { Debug.LogError("dataset not found: " + path); return false; }
            foreach (var target in XElement.Load(path).Descendants("ImageTarget"))
            {
                var go = new GameObject("ImageTarget");
                var tb = go.AddComponent<ImageTargetBehaviour>();
                tb.TrackableName = (string)target.Attribute("name");
                tb.dataSet = this;
                trackables.Add(tb);
            }
            return true;
        }
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; }
        public bool Start() { IsActive = true; return true; }
        public void Stop() { IsActive = false; }
    }

    public class ObjectTracker : Tracker
    {
        readonly List<DataSet> activeDataSets = new List<DataSet>();
        readonly List<DataSet> dataSets = new List<DataSet>();

        public DataSet CreateDataSet() { var ds = new DataSet(); dataSets.Add(ds); return ds; }

        /// <summary>Releases a dataset this tracker made, keeping its page objects; refused while the tracker runs or the dataset is active, as in Vuforia.</summary>
        public bool DestroyDataSet(DataSet ds, bool destroyTrackables) => !IsActive && !ds.active && dataSets.Remove(ds);

        public IEnumerable<DataSet> GetActiveDataSets() => activeDataSets;

        /// <summary>Refused while the tracker runs, as in Vuforia.</summary>
        public bool ActivateDataSet(DataSet ds)
        {
            if (IsActive || ds.active) return false;
            ds.active = true;
            activeDataSets.Add(ds);
            return true;
        }

        public bool DeactivateDataSet(DataSet ds)
        {
            if (IsActive || !ds.active) return false;
            ds.active = false;
            activeDataSets.Remove(ds);
            return true;
        }
    }

    public class StateManager
    {
        /// <summary>The trackable behaviours in the scene.</summary>
        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours() =>
            TrackerManager.all.Where(t => t).ToList();
    }

    public class TrackerManager
    {
        static TrackerManager _instance;
        public static TrackerManager Instance => _instance ?? (_instance = new TrackerManager());
        readonly ObjectTracker objectTracker = new ObjectTracker();
        readonly StateManager stateManager = new StateManager();

        internal static IEnumerable<TrackableBehaviour> all => Resources.FindObjectsOfTypeAll<TrackableBehaviour>();

        public T GetTracker<T>() where T : Tracker => objectTracker as T;
        public StateManager GetStateManager() => stateManager;

        /// <summary>A fresh SDK, for a new start of the player.</summary>
        public static void Reset() { _instance = null; CameraDevice.Reset(); }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }

        static CameraDevice _instance;
        public static CameraDevice Instance => _instance ?? (_instance = new CameraDevice());
        internal static void Reset() => _instance = null;

        public CameraDirection Direction { get; private set; } = CameraDirection.CAMERA_BACK;
        public FocusMode Focus { get; private set; } = FocusMode.FOCUS_MODE_NORMAL;
        public bool IsStarted { get; private set; } = true;
        bool initialised = true;

        /// <summary>The device supports continuous and trigger autofocus.</summary>
        public bool SetFocusMode(FocusMode mode)
        {
            if (mode != FocusMode.FOCUS_MODE_CONTINUOUSAUTO && mode != FocusMode.FOCUS_MODE_TRIGGERAUTO && mode != FocusMode.FOCUS_MODE_NORMAL) return false;
            Focus = mode;
            return true;
        }

        public bool Init(CameraDirection direction)
        {
            if (initialised) return false;
            Direction = direction == CameraDirection.CAMERA_DEFAULT ? CameraDirection.CAMERA_BACK : direction;
            initialised = true;
            return true;
        }

        public bool Deinit() { if (IsStarted) return false; initialised = false; return true; }
        public bool Start() { if (!initialised) return false; IsStarted = true; return true; }
        public bool Stop() { IsStarted = false; return true; }
    }
}
