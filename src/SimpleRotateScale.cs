/*
 * Each late update, LeanTouch's twist rotates and pinch scales this transform.
 */
using UnityEngine;
using Lean;

public class SimpleRotateScale : MonoBehaviour {
    protected virtual void LateUpdate() {
        LeanTouch.RotateObject(transform, LeanTouch.TwistDegrees);

        LeanTouch.ScaleObject(transform, LeanTouch.PinchScale);
    }

}
