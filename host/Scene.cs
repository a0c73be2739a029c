// The example's scene: the GameObjects and serialized values that the app's Unity scene holds,
// then the Vuforia configuration's database loaded, activated and tracked.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FairyGUI;
using HedgehogTeam.EasyTouch;
using IxsaLin;
using UnityEngine;
using Vuforia;

namespace Host
{
    /// <summary>
    /// Builds a fresh copy of the app's scene each time Load is called. It first clears static and
    /// singleton state left by an earlier run (engine, UI root, packages, trackers, the scan lock,
    /// screenshot fields, touch hooks and axes), then sets the persistent data path, creates the
    /// GameObjects and wires their serialized references, and finally loads and starts the Vuforia
    /// dataset. The reset has to come first, or objects from a previous start would linger next to
    /// the new ones. Page finds a tracked page by its trackable name and is used by Driver's found
    /// and lost commands.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// These fields are filled in by Load; Driver reads arCam, getTexture and joystick when it
        /// prints its state.
        /// </summary>
        public UIRoot uiRoot;
        public Transform arCam, colAR, targets;
        public GetTexture getTexture;
        public GameObject joystick;

        /// <summary>A fresh start of the player with this scene; dataPath is the persistent data folder.</summary>
        public static Scene Load(string dataPath, string adUrl)
        {
            Engine.Reset();
            GRoot.Reset();
            UIPackage.RemoveAllPackages();
            TrackerManager.Reset();
            // The scan lock is cleared because TargetConnection ignores newly found pages while it
            // is true.
            dbUI.db.UI_Scan_Component.m_isTrackable = false;
            ScreenshotManager._camera = null;
            ScreenshotManager._texture2D = null;
            ScreenshotManager._GPath = null;
            // The path is set before any component is created, because Conf.appDBPath and the
            // screenshot album are built from it; CreateDirectory does nothing if the folder
            // already exists.
            Application.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            EasyTouch.pick = p => null;
            ETCInput.SetAxis("Horizontal", 0);
            ETCInput.SetAxis("Vertical", 0);

            var s = new Scene();
            var cam = new GameObject("ARCamera", typeof(Camera)) { tag = "MainCamera" };
            s.arCam = cam.transform;
            // The AR camera starts at this position as the scene holds it.
            s.arCam.position = new Vector3(0, 94, -655);

            s.targets = new GameObject("ImageTargets").transform;
            // AtlasController gets the ImageTargets transform as its m_parent.
            new GameObject("AtlasController").AddComponent<AtlasController>().m_parent = s.targets;

            var models = new GameObject("ModelManager").AddComponent<ModelManager>();
            models.ModelName = new List<string> { "Dinosaur", "Panda", "Loge", "Fish", "Butterfly" };

            // The colouring rig: the GetTexture plane with its frame and its render camera.
            s.colAR = new GameObject("ColAR").transform;
            var plane = new GameObject("Plane");
            plane.transform.parent = s.colAR;
            // The plane's mesh bounds are 200 by 150 on the ground plane and flat in height.
            plane.AddComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, new Vector3(200, 0, 150));
            var frame = new GameObject("Frame", typeof(MeshRenderer));
            frame.transform.parent = plane.transform;
            var render = new GameObject("RenderCamera");
            render.transform.parent = plane.transform;
            // The render camera draws into a 256x256 texture named PageCapture.
            render.AddComponent<Camera>().targetTexture = new RenderTexture(256, 256, 24) { name = "PageCapture" };
            s.getTexture = plane.AddComponent<GetTexture>();
            // The frame object is what Show reports as the graffiti frame; the materials are given
            // names so that Show can print which one is on the frame.
            s.getTexture._targetObj = frame;
            s.getTexture.Sp_Green = new Material { name = "Sp_Green" };
            s.getTexture.Sp_Red = new Material { name = "Sp_Red" };
            s.getTexture.myMat = new Material { name = "myMat" };
            s.getTexture.X = 720; s.getTexture.Y = 1280; s.getTexture.S_X = 600; s.getTexture.S_Y = 600;

            s.joystick = new GameObject("Joystick");
            new GameObject("EasyTouch", typeof(EasyTouch));

            // Touch scripts as the scene holds them.
            new GameObject("RotateScaleCube", typeof(SimpleRotateScale));
            var move = new GameObject("MoveRig").AddComponent<SimpleMove>();
            move.model = new GameObject("MoveModel").transform;
            move.model.parent = move.transform;
            var tap = new GameObject("TapButton").AddComponent<TapMe>();
            tap.obj = new GameObject("TapTarget");

            var ui = new GameObject("UIRoot", typeof(UIPanel));
            // The UIPanel is already on the object when UIRoot is added, and UIRoot gets the same
            // camera, rig and joystick that Scene keeps.
            s.uiRoot = ui.AddComponent<UIRoot>();
            s.uiRoot.ArCam = s.arCam;
            s.uiRoot.ColAR = s.colAR;
            s.uiRoot.m_Joystick = s.joystick;
            Conf.instance.m_adUrl = adUrl;

            // Vuforia's configuration: the database loaded, activated and tracked at start.
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            // The dataset is loaded from an absolute path under streamingAssets/Vuforia, then
            // activated before the tracker starts.
            var ds = tracker.CreateDataSet();
            ds.Load(Path.Combine(Application.streamingAssetsPath, "Vuforia", "ARBook.xml"), VuforiaUnity.StorageType.STORAGE_ABSOLUTE);
            tracker.ActivateDataSet(ds);
            tracker.Start();
            return s;
        }

        /// <summary>
        /// FindObjectsOfTypeAll includes inactive trackables; the first one whose name matches is
        /// returned, or null if none matches.
        /// </summary>
        public static TrackableBehaviour Page(string name) =>
            Resources.FindObjectsOfTypeAll<TrackableBehaviour>().FirstOrDefault(t => t.TrackableName == name);
    }
}
