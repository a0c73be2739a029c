/*
 * Covers the app from launch to main menu: the launch page, ad fetch and saving, page
 * registration, network notice, ad countdown and skip, and the help overlay. Each test starts a
 * fresh run, and some start a second run on the first run's data to check what a later start does
 * with files the first one saved. Waits are chosen just before or after timing edges, such as the
 * launch page giving way at four seconds.
 */
using System.IO;
using System.Linq;
using dbUI.db;
using FairyGUI;
using UnityEngine;
using Vuforia;
using Xunit;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartShowsLaunchPageFetchesAdsAndRegistersPages()
        {
            var run = new AppRun(null, "wait 0.1");
            Assert.NotNull(AppRun.Top<UI_LaunchPage_Comp>());
            // The ad list is filled within the first 0.1 seconds, before any page is registered.
            Assert.Equal(new[] { "http://127.0.0.1:8765/ad0.png", "http://127.0.0.1:8765/ad1.png" }, Conf.instance.m_abModel.Select(m => m.pic));
            var saved = new Texture2D(2, 2);
            // LoadImage replaces the 2x2 size with the file's own, so the width proves the
            // downloaded image was saved whole.
            Assert.True(saved.LoadImage(File.ReadAllBytes(Path.Combine(run.data, "Image1.jpg"))));
            Assert.Equal(48, saved.width);
            Assert.Empty(Conf.instance.IdentifyList);

            // Pages register only some seconds after start, so the list is still empty at 0.1
            // seconds and holds five entries at 3.3.
            run.Do("wait 3.2");
            Assert.Equal(5, Conf.instance.IdentifyList.Count);
            var fish = Conf.instance.IdentifyList.Keys.Single(k => k.name == "fish");
            Assert.Equal(2, Conf.instance.IdentifyList[fish]);
            // Registered pages sit under the scene's targets object and start inactive with
            // tracking off; scan modes turn them on.
            Assert.Same(run.scene.targets, fish.transform.parent);
            Assert.False(fish.activeSelf);
            Assert.False(fish.GetComponent<ImageTargetBehaviour>().enabled);
            Assert.NotNull(fish.GetComponent<DefaultTrackableEventHandler>());
            Assert.Same(run.scene.arCam.GetComponent<Camera>(), ScreenshotManager._camera);
            Assert.NotNull(UI_progress_Component.CreateInstance().m_loding_slider);
            Assert.NotNull(UI_network_status_Component.CreateInstance().m_t0);
        }

        [Fact]
        public void NetworkNoticeSaysTheConnectionThenHides()
        {
            // With no network the ads are never fetched; each following run states a different
            // connection in the same label.
            new AppRun(null, "network none", "wait 0.1");
            Assert.Equal("亲！没有联网哦！", AppRun.Ui("N_Label").asTextField.text);
            Assert.Null(Conf.instance.m_abModel);
            new AppRun().Do("wait 0.1");
            Assert.Equal("当前使用Wi-Fi哦！", AppRun.Ui("N_Label").asTextField.text);
            new AppRun(null, "network mobile", "wait 0.1");
            Assert.Equal("亲！当前使用移动网络哦！", AppRun.Ui("N_Label").asTextField.text);
            Assert.Equal(2, Conf.instance.m_abModel.Length);
            // The notice closes on its own between 0.1 and 1.2 seconds after start.
            new AppRun().Do("wait 1.1");
            Assert.Null(AppRun.Ui("N_Label"));
        }

        [Fact]
        public void LaunchPageGivesWayToAdPageAfterFourSeconds()
        {
            // 3.9 and then 4.1 seconds bracket the four-second hand-off from launch page to ad
            // page.
            var run = new AppRun(null, "wait 3.9");
            Assert.NotNull(AppRun.Top<UI_LaunchPage_Comp>());
            run.Do("wait 0.2");
            Assert.Null(AppRun.Top<UI_LaunchPage_Comp>());
            Assert.NotNull(AppRun.Top<UI_db_Comp>());
        }

        /// <summary>
        /// Gives null when the first item's graph does not hold an image or its texture has no
        /// native texture.
        /// </summary>
        static string AdImage() => AppRun.Ui("db_list").asCom.GetChildAt(0).asCom.GetChild("n5").asGraph.nativeObject is FairyGUI.Image i ? i.texture.nativeTexture?.name : null;

        [Fact]
        public void AdPageCountsDownThenOpensMenuAndUsesDownloadOnLaterStarts()
        {
            var run = new AppRun(null, "wait 4.1");
            // The first start shows the texture under its bare name; the later start loads the
            // saved file, so the name keeps its extension.
            Assert.Equal("Image0", AdImage());
            run.Do("wait 1");
            // The ad page opens at about 4 seconds: one second later it shows 3S, three seconds
            // later 1S, and after four seconds the menu replaces it.
            Assert.Equal("3S", AppRun.Ui("n4").asTextField.text);
            run.Do("wait 2");
            Assert.Equal("1S", AppRun.Ui("n4").asTextField.text);
            run.Do("wait 1");
            Assert.NotNull(AppRun.Top<UI_Mian_Component>());
            Assert.Null(AppRun.Top<UI_db_Comp>());

            new AppRun(run.data, "wait 4.1");
            Assert.Equal("Image0.jpg", AdImage());
        }

        [Fact]
        public void SkipOpensMenuAtOnceAndOnlyOnce()
        {
            var run = new AppRun(null, "wait 4.5", "click db_skip");
            var menu = AppRun.Top<UI_Mian_Component>();
            Assert.NotNull(menu);
            // A second skip and the countdown's end must neither open another menu nor dispose the
            // current one.
            run.Do("click db_skip", "wait 4");
            Assert.Same(menu, AppRun.Top<UI_Mian_Component>());
            Assert.False(menu.isDisposed);
        }

        [Fact]
        public void MenuShowsHelpOverlayOnFirstStartOnlyAndLoopsMusic()
        {
            // 8.1 seconds covers four seconds of launch page and four of countdown, so the menu is
            // up without skipping.
            var run = new AppRun(null, "wait 8.1");
            Assert.NotNull(AppRun.Ui("Help_preview_btn"));
            var music = IxsaLin.AudioManager.Instance.GetComponentsInChildren<AudioSource>().Single(s => s.name == "chanping");
            run.Do("wait 5");
            Assert.True(music.isPlaying && music.loop);

            new AppRun(run.data, "wait 8.1");
            Assert.NotNull(AppRun.Top<UI_Mian_Component>());
            Assert.Null(AppRun.Ui("Help_preview_btn"));
        }
    }
}
