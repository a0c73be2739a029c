/*
 * Drives the app through its first start, then a second start into the scan page, and checks what
 * each scan mode shows, which models are loaded and how the close, collection, sound and size
 * buttons act on them. Every test starts with Scan, and its helpers read live scene state, so
 * assertions see the app as the scripted steps left it. The tests run in sequence on one run, so
 * each step builds on the state the earlier steps left.
 */
using System.Linq;
using dbUI.db;
using FairyGUI;
using IxsaLin;
using UnityEngine;
using Vuforia;
using Xunit;

namespace Tests
{
    public class ScanTests
    {
        /// <summary>A second start, past the menu into the scan page by that button.</summary>
        public static AppRun Scan(string button)
        {
            var first = new AppRun(null, "wait 4.1", "click db_skip");
            return new AppRun(first.data, "wait 4.1", "click db_skip", "click " + button, "wait 0.1");
        }

        /// <summary>
        /// The bare k filter uses Unity's object bool conversion to drop destroyed models whose
        /// keys linger in the dictionary.
        /// </summary>
        static string[] Models() => ModelManager.instance._AllLoadedModel.Keys.Where(k => k).Select(k => k.name).ToArray();
        /// <summary>
        /// Single throws when no page or more than one page has the name, so a misnamed page fails
        /// the test loudly.
        /// </summary>
        static GameObject Page(string name) => Conf.instance.IdentifyList.Keys.Single(k => k.name == name);
        /// <summary>
        /// SingleOrDefault gives null for a missing source, so a later isPlaying check fails with a
        /// null reference rather than a false.
        /// </summary>
        static AudioSource Sound(string name) => AudioManager.Instance.GetComponentsInChildren<AudioSource>().SingleOrDefault(s => s.name == name);

        [Fact]
        public void ProductModeShowsOneClassOneModelUntilClosed()
        {
            var run = Scan("product_btn");
            Assert.True(Page("panda").activeSelf && Page("panda").GetComponent<ImageTargetBehaviour>().enabled);
            // In product mode panda is trackable, but fish is both inactive and not tracking, so
            // finding it must load nothing.
            Assert.False(Page("fish").activeSelf || Page("fish").GetComponent<ImageTargetBehaviour>().enabled);

            run.Do("found fish");
            Assert.Empty(Models());
            // Dinosaur, found first, stays as the only model: the later panda find is ignored and
            // losing dinosaur does not remove it.
            run.Do("found dinosaur", "found panda", "lost dinosaur");
            Assert.Equal(new[] { "Dinosaur" }, Models());
            Assert.NotNull(GameObject.Find("Dinosaur").GetComponent<ScaleAndRotate>());
            Assert.True(Sound("texiao").isPlaying);
            Assert.Null(AppRun.Ui("back_btn"));

            // The camera is moved away first so the exact position after closing proves the close
            // resets it.
            run.scene.arCam.position = new Vector3(5, 5, 5);
            run.Do("click n31");
            Assert.Empty(Models());
            Assert.Equal("(0.0, 94.0, -655.0)", run.scene.arCam.position.ToString());
            Assert.NotNull(AppRun.Ui("n35"));
            Assert.NotNull(AppRun.Ui("back_btn"));
            Assert.Null(AppRun.Ui("n31"));
            // After closing, a fresh find is needed to show a model again.
            run.Do("lost panda", "found panda");
            Assert.Equal(new[] { "Panda" }, Models());
        }

        [Fact]
        public void PreviewModeStepsThroughPreviewModelsAndBackLeavesNone()
        {
            var run = Scan("preview_btn");
            Assert.Equal(new[] { "Dinosaur" }, Models());
            // Preview mode disables every page, so tracking cannot add models beside the previewed
            // one.
            Assert.All(Conf.instance.IdentifyList.Keys, p => Assert.False(p.activeSelf));
            Assert.Null(AppRun.Ui("n35"));
            // Stepping clamps at both ends: back at Dinosaur stays Dinosaur, two forward steps
            // stop at Panda, and one back returns to Dinosaur, which holds only with two preview
            // models.
            run.Do("click n29");
            Assert.Equal(new[] { "Dinosaur" }, Models());
            run.Do("click n30", "click n30");
            Assert.Equal(new[] { "Panda" }, Models());
            run.Do("click n29");
            Assert.Equal(new[] { "Dinosaur" }, Models());

            run.Do("click back_btn");
            Assert.NotNull(AppRun.Top<UI_Mian_Component>());
            Assert.Empty(Models());
        }

        [Fact]
        public void CollectionListsPreviewPagesAndShowsTheTappedModel()
        {
            var run = Scan("product_btn").Do("click n21");
            var list = (GList)AppRun.Ui("n23");
            // Items are listed in preview order, each showing a texture named after its page.
            Assert.Equal(new[] { "dinosaur", "panda" }, Enumerable.Range(0, list.numChildren)
                .Select(i => ((FairyGUI.Image)list.GetChildAt(i).asCom.GetChild("n25").asGraph.nativeObject).texture.nativeTexture.name));
            run.Do("click n23[1]");
            Assert.Equal(new[] { "Panda" }, Models());
            Assert.Null(AppRun.Ui("n23"));
            // Reopening the list and pressing n26 closes it without choosing a model.
            run.Do("click n21", "click n26");
            Assert.Null(AppRun.Ui("n23"));
        }

        [Fact]
        public void SoundButtonMutesAndRestoresMusic()
        {
            var run = Scan("product_btn").Do("click sound_btn");
            Assert.Equal(0, GRoot.inst.soundVolume);
            Assert.False(Sound("chanping").isPlaying);
            run.Do("click sound_btn");
            Assert.Equal(0.5f, GRoot.inst.soundVolume);
            Assert.True(Sound("chanping").isPlaying);
        }

        [Fact]
        public void SizeButtonsChangeParticleScaleOfShownModel()
        {
            // The first max click comes before any model is shown and has no effect; with one
            // effective click at 120 and two min clicks at 80, each click moves the scale by 20
            // from 100.
            var run = Scan("product_btn").Do("click max_btn", "found dinosaur", "click max_btn");
            var scaler = GameObject.Find("Dinosaur").GetComponentInChildren<ParticleScaler>();
            Assert.Equal(120, scaler.particleScale);
            run.Do("click min_btn", "click min_btn");
            Assert.Equal(80, scaler.particleScale);
        }

        [Fact]
        public void LogePageShowsJoystickAndCloseHidesIt()
        {
            var run = Scan("product_btn").Do("found loge");
            Assert.True(run.scene.joystick.activeSelf);
            run.Do("click n31");
            Assert.False(run.scene.joystick.activeSelf);
        }

        [Fact]
        public void TrackableHandlerSwitchesContentOnFoundStatusesOnly()
        {
            Scan("product_btn");
            var page = Page("panda").GetComponent<ImageTargetBehaviour>();
            // The child carries a renderer and collider so the handler's toggling of both can be
            // read back.
            var content = new GameObject("content", typeof(MeshRenderer), typeof(BoxCollider));
            content.transform.parent = page.transform;
            content.SetActive(false);
            // Found-like statuses (detected, extended tracked, tracked) enable the content and the
            // others disable it; alternating them checks each switch both ways.
            foreach (var (status, on) in new[] { (TrackableBehaviour.Status.DETECTED, true), (TrackableBehaviour.Status.NOT_FOUND, false),
                (TrackableBehaviour.Status.EXTENDED_TRACKED, true), (TrackableBehaviour.Status.UNKNOWN, false), (TrackableBehaviour.Status.TRACKED, true) })
            {
                Assert.True(page.ReportStatus(status));
                Assert.Equal(on, content.GetComponent<Renderer>().enabled);
                Assert.Equal(on, content.GetComponent<Collider>().enabled);
            }
            Assert.Equal(new[] { "Panda" }, Models());
        }
    }
}
