// Replacements for the touch assets (Lean.LeanTouch, HedgehogTeam.EasyTouch, ETCInput), computing
// from the Unity stand-in's Input touches: only the members the app's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean
{
    public static class LeanTouch
    {
        static Vector2 Previous(Touch t) => t.position - t.deltaPosition;

        /// <summary>The fingers' mean movement this frame.</summary>
        public static Vector2 DragDelta => Input.touchCount == 0 ? Vector2.zero
            : new Vector2(Input.touches.Average(t => t.deltaPosition.x), Input.touches.Average(t => t.deltaPosition.y));

        /// <summary>Degrees the first two fingers turned this frame, clockwise positive.</summary>
        public static float TwistDegrees
        {
            get
            {
                if (Input.touchCount < 2) return 0;
                Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
                Vector2 before = Previous(b) - Previous(a), now = b.position - a.position;
                double d = (Math.Atan2(before.y, before.x) - Math.Atan2(now.y, now.x)) * 180 / Math.PI;
                return (float)(d > 180 ? d - 360 : d < -180 ? d + 360 : d);
            }
        }

        /// <summary>The first two fingers' distance now over their distance before this frame.</summary>
        public static float PinchScale
        {
            get
            {
                if (Input.touchCount < 2) return 1;
                Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
                float before = Vector2.Distance(Previous(a), Previous(b));
                return before > 0 ? Vector2.Distance(a.position, b.position) / before : 1;
            }
        }

        /// <summary>Turns about the camera's view axis.</summary>
        public static void RotateObject(Transform transform, float deltaRotation, Camera camera = null)
        {
            camera = camera ?? Camera.main;
            if (transform == null || deltaRotation == 0 || camera == null) return;
            transform.rotation = Quaternion.AngleAxis(deltaRotation, camera.transform.forward) * transform.rotation;
        }

        public static void ScaleObject(Transform transform, float scale)
        {
            if (transform != null && scale != 1) transform.localScale = transform.localScale * scale;
        }

        /// <summary>Turns about the world axis named: x by the vertical drag, y and z by the horizontal drag.</summary>
        public static void SingleMeansObjectRotate(Transform transform, Vector2 delta, string axis)
        {
            if (transform == null) return;
            if (axis == "x") transform.Rotate(new Vector3(delta.y, 0, 0), Space.World);
            else if (axis == "y") transform.Rotate(new Vector3(0, -delta.x, 0), Space.World);
            else if (axis == "z") transform.Rotate(new Vector3(0, 0, delta.x), Space.World);
        }
    }
}

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
        public GameObject pickedObject;
    }

    /// <summary>A finger lifted this frame taps what lies under it.</summary>
    public class EasyTouch : MonoBehaviour
    {
        public delegate void SimpleTapHandler(Gesture gesture);
        public static event SimpleTapHandler On_SimpleTap;

        /// <summary>The raycast from a screen point into the scene, which the host provides.</summary>
        public static Func<Vector2, GameObject> pick = p => null;

        void Update()
        {
            foreach (var t in Input.touches.Where(t => t.phase == TouchPhase.Ended).ToList())
                On_SimpleTap?.Invoke(new Gesture { position = t.position, pickedObject = pick(t.position) });
        }
    }
}

/// <summary>The joystick's axes, which the host's joystick input sets.</summary>
public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
}
