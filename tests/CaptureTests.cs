/*
 * Tests cameraTextureCapture, each time on a fresh scene whose webcam devices are set first and
 * whose preview is restarted before the checks. The capture test plays frames until the still
 * appears, then checks its size, the preview rotation for the device orientation, and the events
 * and log lines written meanwhile.
 */
using UnityEngine;
using Xunit;

public class CaptureTests
{
    static readonly WebCamDevice back = new WebCamDevice { name = "back" };
    static readonly WebCamDevice front = new WebCamDevice { name = "front" };

    static cameraTextureCapture Started(params WebCamDevice[] devices)
    {
        WebCamTexture.devices = devices;
        var capture = new Scene().capture;
        capture.reStart();
        return capture;
    }

    [Theory]
    [InlineData(DeviceOrientation.LandscapeRight, 1920, 1080, 180f)]
    [InlineData(DeviceOrientation.Portrait, 1080, 1920, -90f)]
    public void Capture_gives_a_still_sized_and_turned_by_the_orientation(DeviceOrientation orientation, int width, int height, float angle)
    {
        var capture = Started(back);
        // The log is taken after setup, so it holds only what the capture writes.
        var log = Log.Capture();
        Input.deviceOrientation = orientation;
        capture.captureCam();
        Scene.Play(() => capture.myTex != null);
        Assert.Same(capture.myTex, capture.texImg.texture);
        Assert.Equal((width, height), (capture.myTex.width, capture.myTex.height));
        Assert.True(capture.texImg.gameObject.activeSelf);
        Assert.False(capture.bt01.activeSelf);
        // LandscapeRight turns both previews by 180 degrees and keeps the still at 1920x1080;
        // Portrait turns them by -90 and swaps the still to 1080x1920.
        Assert.Equal(new Vector3(0, 0, angle), capture.outputRT.transform.rotation.eulerAngles);
        Assert.Equal(capture.outputRT.transform.rotation, capture.outputRT2.transform.rotation);
        Assert.Contains("outputRT FSM event y", log.ToString());
        Assert.DoesNotContain("out of bounds", log.ToString());

        // A second capture destroys the first still and its render target.
        var first = capture.myTex;
        var target = capture.cam.targetTexture;
        capture.captureCam();
        // The test waits for a different texture, since myTex is still set from the first capture.
        Scene.Play(() => capture.myTex != first);
        // With this engine a destroyed object tests false at once.
        Assert.False(first || target);
        Assert.True(capture.myTex && capture.cam.targetTexture);
    }

    [Fact]
    public void ChangeCam_switches_between_the_first_two_devices()
    {
        var capture = Started(back, front);
        Assert.Same(capture.webcamText, capture.outputRT2.texture);
        capture.changeCam();
        Assert.Equal("front", capture.webcamText.deviceName);
        capture.changeCam();
        Assert.Equal("back", capture.webcamText.deviceName);
        Assert.True(capture.webcamText.isPlaying);
    }

    [Fact]
    public void CloseNow_shows_the_buttons_and_deactivates_the_object()
    {
        var capture = Started(back);
        // bt01 is hidden first so that closeNow showing it again can be seen.
        capture.bt01.SetActive(false);
        capture.closeNow();
        Scene.Play();
        Assert.False(capture.webcamText.isPlaying);
        Assert.False(capture.camUI.activeSelf);
        Assert.True(capture.bt01.activeSelf && capture.bt02.activeSelf && capture.bt03.activeSelf);
        Assert.False(capture.gameObject.activeSelf);
    }
}
