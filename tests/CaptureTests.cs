/*
 * Drives the scan screen's capture features through driver commands, with each test starting from
 * ScanTests.Scan. One test takes a photo, checks the saved file and its preview, and then shares
 * it by path. Another records a video until its ten-second limit. A third uses the pull-out
 * shensuo panel to swap the photo and video buttons and to flip the camera.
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
    public class CaptureTests
    {
        [Fact]
        public void PhotoIsSavedShownAndSharedByPath()
        {
            // After 0.1 s the photo has been saved, but the share buttons are not shown yet.
            var run = ScanTests.Scan("product_btn").Do("click picture_btn", "wait 0.1");
            Assert.Null(AppRun.Ui("wechat_btn"));
            Assert.True(File.Exists(ScreenshotManager._GPath));
            Assert.Equal(Path.Combine(run.data, "AR"), Path.GetDirectoryName(ScreenshotManager._GPath));
            var saved = new Texture2D(2, 2);
            saved.LoadImage(File.ReadAllBytes(ScreenshotManager._GPath));
            // LoadImage resizes the 2x2 texture to the file's size, so this shows that the whole
            // screen was captured.
            Assert.Equal((Screen.width, Screen.height), (saved.width, saved.height));

            // At 0.25 s in total the preview appears, and its image uses the very texture object
            // that was saved, drawn at 695x341.
            run.Do("wait 0.15");
            var image = (FairyGUI.Image)((GGraph)AppRun.Ui("n5")).nativeObject;
            Assert.Same(ScreenshotManager._texture2D, image.texture.nativeTexture);
            Assert.Equal((695f, 341f), (image.width, image.height));

            run.Do("click wechat_btn", "click webo_btn", "click friend_btn", "click close_btn");
            // Each share button passes a platform name and the saved file path, recorded in click
            // order; close_btn then removes the share panel.
            Assert.Equal(new[] { "WeChat", "SinaWeibo", "WeChatMoment" }.Select(p => p + " " + ScreenshotManager._GPath), ShareHelper.ShareHelper.instance.shared);
            Assert.Null(AppRun.Ui("wechat_btn"));
        }

        [Fact]
        public void VideoRecordsForTenSecondsThenReturnsToScan()
        {
            var run = ScanTests.Scan("graffiti_btn").Do("click up_btn", "click video_btn");
            Assert.Null(AppRun.Ui("picture_btn"));
            // n36 is the record button that replaces picture_btn once video_btn has been clicked.
            run.Do("click n36");
            var rec = ShareRecHelper.ShareRecHelper.instance;
            Assert.True(rec.recording);
            var bar = (GProgressBar)AppRun.Ui("Progressbar_ispro");
            // The progress bar counts elapsed seconds. At 5 s it reads about 5; at 10.1 s the
            // limit has passed, recording stops, the video centre is shown once and the plain scan
            // screen returns.
            run.Do("wait 5");
            Assert.InRange(bar.value, 4.9, 5.1);
            run.Do("wait 5.1");
            Assert.False(rec.recording);
            Assert.Equal(1, rec.viewCenterShown);
            Assert.NotNull(AppRun.Top<UI_Scan_Component>());
            Assert.Null(AppRun.Ui("n21"));
        }

        [Fact]
        public void ShensuoPanelShowsHidesSwapsButtonsAndFlipsCamera()
        {
            var run = ScanTests.Scan("product_btn").Do("click up_btn");
            var scan = AppRun.Top<UI_Scan_Component>();
            Assert.True(scan.m_shensuo.visible);
            // Opening the panel plays m_t8 on the scan component and m_t0 on the panel, once each;
            // closing it at the end plays m_t9 and m_t1.
            Assert.Equal((1, 1), (scan.m_t8.playCount, scan.m_shensuo.m_t0.playCount));
            run.Do("click video_btn");
            Assert.NotNull(AppRun.Ui("n36"));
            Assert.Null(AppRun.Ui("picture_btn"));
            // video_btn toggles: the first click shows n36 in place of picture_btn, and the second
            // click restores picture_btn.
            run.Do("click video_btn");
            Assert.Null(AppRun.Ui("n36"));
            Assert.NotNull(AppRun.Ui("picture_btn"));

            run.Do("click fanzhuan_btn");
            Assert.Equal(CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.Instance.Direction);
            Assert.True(CameraDevice.Instance.IsStarted);
            // The camera is turned before flipping back, to show that returning to the back camera
            // resets its rotation to identity.
            run.scene.arCam.rotation = Quaternion.Euler(0, 90, 0);
            run.Do("click fanzhuan_btn");
            Assert.Equal(CameraDevice.CameraDirection.CAMERA_BACK, CameraDevice.Instance.Direction);
            Assert.Equal(Quaternion.identity, run.scene.arCam.rotation);

            run.Do("click play_btn");
            Assert.Equal(1, ShareRecHelper.ShareRecHelper.instance.viewCenterShown);
            run.Do("click info_btn");
            Assert.NotNull(AppRun.Ui("n2"));
            // n4 closes the help list that info_btn opened, so up_btn can then hide the panel.
            run.Do("click n4", "click up_btn");
            Assert.False(scan.m_shensuo.visible);
            Assert.Equal((1, 1), (scan.m_t9.playCount, scan.m_shensuo.m_t1.playCount));
        }
    }
}
