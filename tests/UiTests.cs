/*
 * Tests a draggable UI element and an ads component taken from a fresh Scene, checking the
 * resulting positions and the log lines that Log.Capture records.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class UiTests
{
    [Fact]
    public void Drag_moves_the_element_keeping_the_grab_offset()
    {
        // dragOBJ is left unset in the scene, so the element moves itself.
        var drag = new Scene().drag;
        drag.transform.position = new Vector3(100, 50, 5);
        var log = Log.Capture();
        drag.OnBeginDrag(new PointerEventData { position = new Vector2(90, 40) });
        drag.OnDrag(new PointerEventData { position = new Vector2(200, 120) });
        drag.OnEndDrag(new PointerEventData());
        // The grab offset is (100,50) minus (90,40), which is (10,10). Dropping at (200,120)
        // therefore gives (210,130). Z becomes 0 rather than 5 because the pointer position has no
        // depth.
        Assert.Equal(new Vector3(210, 130, 0), drag.transform.position);
        // The expected log holds one "y" event each for begin-drag and drag, and an "n" event for
        // end-drag.
        Assert.Equal(new[] { "dragged FSM event y", "dragged FSM event y", "dragged FSM event n" }, Log.Lines(log));
    }

    [Theory]
    [InlineData(true, "TOP_CENTER")]
    [InlineData(false, "BOTTOM_CENTER")]
    public void Banner_is_half_the_screen_high_at_the_chosen_edge(bool topPos, string position)
    {
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 480;
        var ads = new Scene().ads;
        var log = Log.Capture();
        ads.topPos = topPos;
        ads.bannerID = "banner-unit";
        ads.inIt();
        ads.createBanner();
        // At 480 dpi the scale is 480/160 = 3. The width 1080/3 gives 360, and half of 1920 is
        // 960, which divided by 3 gives 320.
        Assert.Contains($"showNativeBannerRelative 360x320 {position} 0 banner-unit", log.ToString());
        Assert.Contains("onAdmobNativeBannerEvent---onAdLoaded", log.ToString());
    }

    [Fact]
    public void Popup_shows_once_loaded_and_banners_go_when_disabled()
    {
        var ads = new Scene().ads;
        var log = Log.Capture();
        ads.createPopup();
        Scene.Play();
        ads.gameObject.SetActive(false);
        // The interstitial is only loaded by createPopup and is shown after Scene.Play.
        // Deactivating the ads object leads to removing all banners.
        Assert.Equal(new[] { "admob loadInterstitial", "admob showInterstitial", "admob removeAllBanner" }, Log.Lines(log));
    }
}
