/*
 * Checks the graffiti mode, where the page's position decides whether the on-screen frame shows
 * Sp_Red or Sp_Green. A page that stays inside the frame long enough has the capture camera's
 * texture put onto its model. The "found"/"lost" commands place or drop a named page at x y z, and
 * "wait" advances time. The helpers read the frame material, a live model and a registered page by
 * name.
 */
using System.Linq;
using IxsaLin;
using UnityEngine;
using Vuforia;
using Xunit;

namespace Tests
{
    public class GraffitiTests
    {
        /// <summary>
        /// Gives the frame's material name, or "hidden" when the frame object is not active in the
        /// hierarchy.
        /// </summary>
        static string Frame(AppRun run) => run.scene.getTexture._targetObj.activeInHierarchy ? run.scene.getTexture._targetObj.GetComponent<Renderer>().material.name : "hidden";
        /// <summary>
        /// The k check skips keys whose objects were destroyed, since a destroyed object tests
        /// false; SingleOrDefault throws if two live models share the name.
        /// </summary>
        static GameObject Model(string name) => ModelManager.instance._AllLoadedModel.Keys.SingleOrDefault(k => k && k.name == name);
        /// <summary>
        /// Single throws unless exactly one registered page has this name.
        /// </summary>
        static GameObject Page(string name) => Conf.instance.IdentifyList.Keys.Single(k => k.name == name);

        [Fact]
        public void PageInsideFrameIsCapturedOntoItsModel()
        {
            var run = ScanTests.Scan("graffiti_btn");
            Assert.True(Page("fish").activeSelf && Page("fish").GetComponent<ImageTargetBehaviour>().enabled);
            // In graffiti mode the fish page is active and tracked, while the panda page is
            // neither.
            Assert.False(Page("panda").activeSelf || Page("panda").GetComponent<ImageTargetBehaviour>().enabled);

            // At x 500 the page is outside the frame, so the frame stays red and no model appears
            // even after 1.5 s; the page still becomes colAR's parent and its sound is chosen.
            run.Do("found fish 500 0 0", "wait 1.5");
            Assert.Equal("Sp_Red", Frame(run));
            Assert.Null(Model("Fish"));
            Assert.Same(Page("fish").transform, run.scene.colAR.parent);
            Assert.Equal("fish", Conf.instance.currentSound);

            // Going inside for 0.3 s and then back outside for 1 s still makes no model, so the
            // time inside is not kept across exits.
            run.Do("found fish 0 0 0", "wait 0.3", "found fish 500 0 0", "wait 1.0");
            Assert.Null(Model("Fish"));
            Assert.Equal("Sp_Red", Frame(run));
            run.Do("found fish 0 0 0", "wait 0.1");
            Assert.Equal("Sp_Green", Frame(run));
            // Losing the page hides the frame and still creates no model.
            run.Do("lost fish", "wait 1.5");
            Assert.Null(Model("Fish"));
            Assert.Equal("hidden", Frame(run));

            // 1.2 s inside is enough. The capture camera's render texture becomes the Fish model's
            // main texture, the camera is turned off, the frame hides, focus goes to continuous
            // auto, and n31 appears.
            run.Do("found fish 0 0 0", "wait 1.2");
            var capture = run.scene.getTexture.GetComponentInChildren<Camera>();
            Assert.Same(capture.targetTexture, Model("Fish").GetComponent<TargetModel>().m_Model.mainTexture);
            Assert.False(capture.enabled);
            Assert.Equal("hidden", Frame(run));
            Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.Focus);
            Assert.NotNull(AppRun.Ui("n31"));

            // While one model is captured, holding another page inside makes no Butterfly model.
            run.Do("lost fish", "found butterfly 0 0 0", "wait 1.2");
            Assert.Null(Model("Butterfly"));

            // sound_btn toggles the current page's sound: the first click stops it and the second
            // plays it again.
            run.Do("click sound_btn");
            var sound = AudioManager.Instance.GetComponentsInChildren<AudioSource>().Single(s => s.name == "fish");
            Assert.False(sound.isPlaying);
            run.Do("click sound_btn");
            Assert.True(sound.isPlaying);

            // n31 resets the capture: the model goes, the capture camera is turned on again, and
            // the AR camera sits at (0, 45, -655).
            run.Do("click n31");
            Assert.Null(Model("Fish"));
            Assert.True(capture.enabled);
            Assert.Equal("(0.0, 45.0, -655.0)", run.scene.arCam.position.ToString());
        }

        /// <summary>
        /// With the camera at (0,94,-655) and the 200x150 page flat at the origin, the page's near
        /// right corner reaches the frame's right edge (x 990 px) at page x 56.97, and its near
        /// corners reach the frame's bottom edge (y 510 px) at page y -62.97.
        /// </summary>
        [Fact]
        public void FrameEdgesCountAsOutside()
        {
            // x 58 is just past the 56.97 right-edge limit and 56 is just inside it; y -64 and -62
            // test the -62.97 bottom limit the same way.
            var run = ScanTests.Scan("graffiti_btn").Do("found fish 58 0 0", "wait 0.1");
            Assert.Equal("Sp_Red", Frame(run));
            run.Do("found fish 56 0 0", "wait 0.1");
            Assert.Equal("Sp_Green", Frame(run));

            run = ScanTests.Scan("graffiti_btn").Do("found fish 0 -64 0", "wait 0.1");
            Assert.Equal("Sp_Red", Frame(run));
            run.Do("found fish 0 -62 0", "wait 0.1");
            Assert.Equal("Sp_Green", Frame(run));
        }
    }
}
