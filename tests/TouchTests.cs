using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plays touch, tap and joystick input on the scan page and checks the resulting rotation,
    /// scale, enable order and animator state. Vectors are compared within a small tolerance, since
    /// rotations built from angles carry float error.
    /// </summary>
    public class TouchTests
    {
        static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

        [Fact]
        public void ProductModelTurnsWithDragAndPinchStopsAboveMinimum()
        {
            var run = ScanTests.Scan("product_btn").Do("found dinosaur", "drag 30 0");
            var model = GameObject.Find("Dinosaur").transform;
            // A 30-unit horizontal drag turns the model 30 degrees about the downward axis; a
            // vertical drag then tilts it about world right on top of that turn.
            Near(Quaternion.AngleAxis(30, Vector3.down) * Vector3.forward, model.forward);
            run.Do("drag 0 20");
            Near(Quaternion.AngleAxis(20, Vector3.right) * Quaternion.AngleAxis(30, Vector3.down) * Vector3.forward, model.forward);

            run.Do("pinch 50");
            // Pinching changes the model's scale by one hundredth per unit: 50 gives 1.5, then
            // -100 and -19 give 0.31.
            Near(new Vector3(1.5f, 1.5f, 1.5f), model.localScale);
            run.Do("pinch -100", "pinch -19");
            Near(new Vector3(0.31f, 0.31f, 0.31f), model.localScale);
            // A -2 pinch would reach 0.29, below the minimum, so the whole step is refused instead
            // of clamped.
            run.Do("pinch -2");
            Near(new Vector3(0.31f, 0.31f, 0.31f), model.localScale);
        }

        [Fact]
        public void SimpleRotateScaleTwistsAndPinchesItsObject()
        {
            var run = ScanTests.Scan("product_btn").Do("twist 30");
            var cube = GameObject.Find("RotateScaleCube").transform;
            Near(Quaternion.AngleAxis(30, Vector3.forward) * Vector3.up, cube.up);
            run.Do("pinch 50");
            // This object scales at half that rate: 50 units give 1.25.
            Near(new Vector3(1.25f, 1.25f, 1.25f), cube.localScale);
        }

        [Fact]
        public void SimpleMoveTurnsItselfOnXAndItsModelOnY()
        {
            ScanTests.Scan("product_btn").Do("drag 10 20");
            var rig = GameObject.Find("MoveRig").transform;
            Near(Quaternion.Euler(20, 0, 0) * Vector3.up, rig.up);
            // The rig pitches 20 degrees on X from the vertical drag, while its model yaws -10
            // degrees on Y inside the pitched rig.
            Near(Quaternion.Euler(0, -10, 0) * Quaternion.Euler(20, 0, 0) * Vector3.forward, GameObject.Find("MoveModel").transform.forward);
        }

        /// <summary>
        /// Records enable and disable callbacks in order, so a restart shows as a disable followed
        /// by an enable.
        /// </summary>
        class Probe : MonoBehaviour
        {
            public readonly List<string> calls = new List<string>();
            void OnEnable() => calls.Add("OnEnable");
            void OnDisable() => calls.Add("OnDisable");
        }

        [Fact]
        public void TapOnTapMeRestartsItsObject()
        {
            var run = ScanTests.Scan("product_btn");
            var probe = GameObject.Find("TapTarget").AddComponent<Probe>();
            // AddComponent on an active object already fires OnEnable, so that entry is cleared
            // before the taps.
            probe.calls.Clear();
            run.Do("tap RotateScaleCube");
            Assert.Empty(probe.calls);
            run.Do("tap TapButton");
            Assert.Equal(new[] { "OnDisable", "OnEnable" }, probe.calls);
        }

        [Fact]
        public void CharacterWalksWithJoystickOnlyWhileGrounded()
        {
            var run = ScanTests.Scan("product_btn").Do("found loge", "axis Vertical 1", "wait 0.1");
            var body = GameObject.Find("Loge").GetComponentInChildren<CharacterController>();
            var anim = GameObject.Find("Loge").GetComponentInChildren<Animator>();
            // The zou parameter is 1 while the stick is pushed and 2 once released; when not
            // grounded, new input leaves it at 2.
            Assert.Equal(1, anim.GetInteger("zou"));
            run.Do("axis Vertical 0", "wait 0.1");
            Assert.Equal(2, anim.GetInteger("zou"));
            body.isGrounded = false;
            run.Do("axis Horizontal 1", "wait 0.1");
            Assert.Equal(2, anim.GetInteger("zou"));
        }
    }
}
