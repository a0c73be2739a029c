/*
 * Tests the main menu through driver commands: its buttons that open web pages, the about, more
 * and help pop-ups, quitting, and the help overlay shown on a first launch. Menu() makes two
 * starts on one data folder, so the second start comes up as a repeat launch.
 */
using System.Linq;
using dbUI.db;
using FairyGUI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>A second start, at the main menu without the first-launch overlay.</summary>
        static AppRun Menu()
        {
            // The first start only serves to mark its data folder as launched; the second start
            // reuses that folder with the same wait and skip.
            var first = new AppRun(null, "wait 4.1", "click db_skip");
            return new AppRun(first.data, "wait 4.1", "click db_skip");
        }

        [Fact]
        public void MenuButtonsOpenUrlsPopUpsAndQuit()
        {
            var run = Menu().Do("click mall_btn", "click n61");
            // Application.openedUrls records each opened page in order, one each from mall_btn and
            // n61.
            Assert.Equal(new[] { "https://shop.example/", "http://ar.example/promo/" }, Application.openedUrls);

            run.Do("click about_btn");
            // The about pop-up is added as the main component's last child.
            var about = AppRun.Top<UI_Mian_Component>().GetChildAt(AppRun.Top<UI_Mian_Component>().numChildren - 1);
            Assert.IsType<UI_about_Component>(about);
            // Resizing the root afterwards resizes the pop-up to match, so it keeps filling the
            // screen.
            GRoot.inst.SetSize(1200, 2000);
            Assert.Equal(1200, about.width);
            Assert.Equal(2000, about.height);
            run.Do("click close_btn");
            Assert.True(about.isDisposed);

            run.Do("click more_btn");
            Assert.NotNull(AppRun.Ui("more_update_btn"));
            run.Do("click close_btn");
            Assert.Null(AppRun.Ui("more_update_btn"));

            run.Do("click help_btn");
            Assert.NotNull(AppRun.Ui("n2"));

            // Execute gives true for a command that leaves the app running and false for the
            // exit_btn click.
            Assert.True(run.driver.Execute("wait 0.1"));
            Assert.False(run.driver.Execute("click exit_btn"));
        }

        [Fact]
        public void HelpOverlayStepsThroughItsPagesThenCloses()
        {
            // A first launch with no Menu(): after 8.1 s the overlay shows Help_preview_btn, each
            // step's button replaces itself with the next one, and the last click ends the
            // overlay.
            var run = new AppRun(null, "wait 8.1");
            Assert.Null(AppRun.Ui("Help_product_btn"));
            run.Do("click Help_preview_btn");
            Assert.Null(AppRun.Ui("Help_preview_btn"));
            Assert.NotNull(AppRun.Ui("Help_product_btn"));
            run.Do("click Help_product_btn");
            Assert.Null(AppRun.Ui("Help_product_btn"));
            var last = AppRun.Ui("Help_graffiti_btn");
            run.Do("click Help_graffiti_btn");
            // A null parent shows that the last page was taken off the display list, not only
            // hidden.
            Assert.True(last.parent == null);
            Assert.Null(AppRun.Ui("Help_graffiti_btn"));
        }

        [Fact]
        public void HelpPagesScrollWithinFourPagesAndClose()
        {
            // n6 steps the list back and n7 steps it forward; n6 at index 0 stays at 0.
            var run = Menu().Do("click help_btn", "click n6");
            var list = (GList)AppRun.Ui("n2");
            Assert.Equal(0, list.scrollIndex);
            // Five forward clicks stop at index 3, the last of four pages.
            run.Do("click n7", "click n7", "click n7", "click n7", "click n7");
            Assert.Equal(3, list.scrollIndex);
            run.Do("click n6");
            Assert.Equal(2, list.scrollIndex);
            run.Do("click n4");
            Assert.Null(AppRun.Ui("n2"));
        }

        [Fact]
        public void MorePagesLeadToUpdateCacheHelpAndVideoCentre()
        {
            // move_video_btn opens the video centre once and leaves the more page open.
            var run = Menu().Do("click more_btn", "click move_video_btn");
            Assert.Equal(1, ShareRecHelper.ShareRecHelper.instance.viewCenterShown);
            Assert.NotNull(AppRun.Ui("more_update_btn"));

            run.Do("click more_update_btn");
            // Each more-page button opens its own page on top, and that page's buttons lead back
            // to the more page.
            Assert.IsType<UI_more_Component>(AppRun.Top<GComponent>());
            run.Do("click update_btn");
            // update_btn opens the download page but keeps the update page open; don_update_btn
            // closes it.
            Assert.Equal("http://downloads.example/ar/app", Application.openedUrls.Single());
            Assert.NotNull(AppRun.Ui("update_btn"));
            run.Do("click don_update_btn");
            Assert.Null(AppRun.Ui("update_btn"));
            Assert.NotNull(AppRun.Ui("more_cache_btn"));

            run.Do("click more_cache_btn");
            Assert.IsType<UI_empty_Component>(AppRun.Top<GComponent>());
            // empty_btn and don_empty_btn both close the cache page and return to the more page.
            run.Do("click empty_btn");
            Assert.Null(AppRun.Ui("empty_btn"));
            Assert.NotNull(AppRun.Ui("more_cache_btn"));
            run.Do("click more_cache_btn", "click don_empty_btn");
            Assert.Null(AppRun.Ui("don_empty_btn"));

            // more_help_btn replaces the more page with the help list.
            run.Do("click more_help_btn");
            Assert.Null(AppRun.Ui("more_help_btn"));
            Assert.NotNull(AppRun.Ui("n2"));
        }
    }
}
