/*
 * Each late update, LeanTouch's drag delta rotates this transform on "x" and model on "y".
 */
using UnityEngine;
using Lean;

public class SimpleMove : MonoBehaviour {
    protected virtual void LateUpdate() {
        LeanTouch.SingleMeansObjectRotate(transform, LeanTouch.DragDelta, "x");
        LeanTouch.SingleMeansObjectRotate(model, LeanTouch.DragDelta, "y");
    }

    public Transform model;
}
