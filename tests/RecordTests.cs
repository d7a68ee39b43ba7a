/*
 * Tests Record on a fresh scene, driving a recording the way the app's state machine does:
 * recordnow, some frames, then the stopRec coroutine. The GIF test checks the view set up for
 * recording, then the file, the progress and the view restored afterwards. The MP4 test checks the
 * order of the native recorder calls in the log.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class RecordTests
{
    [Fact]
    public void Gif_recording_saves_the_frames_rendered_and_puts_the_view_back()
    {
        var record = new Scene().record;
        var tex = new Texture2D(4, 4);
        // The still in the global "tex" is what the end view must show.
        FsmVariables.GlobalVariables.GetFsmTexture("tex").Value = tex;
        var inputSize = record.inputSize.GetComponent<RectTransform>();
        // A non-zero position shows both the reset to zero while recording and the restore
        // afterwards.
        inputSize.anchoredPosition = new Vector2(5, 6);
        var log = Log.Capture();
        record.Wid = 1920;
        record.Hei = 1080;
        record.recordnow();
        Scene.Play();
        Assert.Equal(5, record.cam.depth);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, record.canVas.renderMode);
        // Scaling 1920x1080 to a width of 1080 gives a height of 1080 × 1080 / 1920 = 607.5.
        Assert.Equal(new Vector2(1080, 607.5f), inputSize.sizeDelta);
        Assert.Equal(Vector2.zero, inputSize.anchoredPosition);
        // The frame that started the Recorder was rendered too: four frames in all.
        Scene.Play(3);
        record.StartCoroutine(record.stopRec());
        Scene.Play();

        string path = FsmVariables.GlobalVariables.GetFsmString("endPath").Value;
        using (var gif = SixLabors.ImageSharp.Image.Load(path))
            Assert.Equal((1080, 607, 4), (gif.Width, gif.Height, gif.Frames.Count));
        Assert.Equal(100, record.m_Progress);
        Assert.True(record.endObj.activeSelf);
        Assert.Same(tex, record.uiEndVid.texture);
        Assert.Equal(-1, record.cam.depth);
        Assert.Equal(RenderMode.ScreenSpaceCamera, record.canVas.renderMode);
        Assert.Same(record.cam, record.canVas.worldCamera);
        Assert.Equal(new Vector2(5, 6), inputSize.anchoredPosition);
        Assert.Null(record.cam.targetTexture);
        Assert.Contains("Main Camera FSM event gif", log.ToString());
    }

    [Fact]
    public void Mp4_recording_drives_the_native_recorder_once_the_size_is_set()
    {
        var record = new Scene().record;
        var log = Log.Capture();
        record.isVideo = true;
        record.Wid = 1280;
        record.recordnow();
        // Hei is not set yet, so no native recording may begin in these three frames.
        Scene.Play(3);
        Assert.DoesNotContain("RenderFlareVideo", log.ToString());
        record.Hei = 720;
        Scene.Play();
        Scene.Play(3);
        record.StartCoroutine(record.stopRec());
        Scene.Play();

        string path = FsmVariables.GlobalVariables.GetFsmString("endPath").Value;
        string text = log.ToString();
        int init = text.IndexOf($"RenderFlareVideo.init(1280, 720, {path})");
        int stop = text.IndexOf("RenderFlareVideo.stopRender()");
        Assert.StartsWith(Application.persistentDataPath, path);
        Assert.EndsWith(".mp4", path);
        // init must come first, carrying the size and the saved path, with the draw calls after
        // it.
        Assert.True(init >= 0 && init < text.IndexOf("RenderFlareVideo.draw(") && stop > init);
        Assert.DoesNotContain("RenderFlareVideo.draw(", text.Substring(stop));
        // The gif event is sent after stopping even for a video.
        Assert.Contains("Main Camera FSM event gif", text.Substring(stop));
        Assert.True(record.endObj.activeSelf);
    }
}
