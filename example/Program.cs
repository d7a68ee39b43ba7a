// Plays each job of the app once on its scene, printing what happens.
// dotnet run --project example [-- UPDATE_URL]
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;

// Building the scene clears the engine's lists and plays one frame, which sends Start to each
// behaviour.
var scene = new Scene();
// This is one shared set of globals, each made on first use; the scene has already set "height" to
// 607.
var globals = FsmVariables.GlobalVariables;

Console.WriteLine("== AnimatorLoop state");
var loop = new AnimatorLoop();
loop.OnEnter();
Console.WriteLine("AnimatorLoop finished on entry: " + loop.Finished);

Console.WriteLine("== Update check");
var check = Scene.UpdateCheck(args.Length > 0 ? args[0] : "http://127.0.0.1:9/", "com.example.app");
check.OnEnter();
// With no condition Play runs frames until no coroutine remains, at most 3000 of them with a 1 ms
// pause each, which gives the HTTP request time to answer.
Scene.Play();
Console.WriteLine("versionNew: " + check.versionNew.Value);

Console.WriteLine("== Camera still");
// The second device gives changeCam one to switch to.
WebCamTexture.devices = new[] { new WebCamDevice { name = "back" }, new WebCamDevice { name = "front" } };
var capture = scene.capture;
capture.reStart();
Console.WriteLine("playing " + capture.webcamText.deviceName);
capture.changeCam();
Console.WriteLine("playing " + capture.webcamText.deviceName + " after changeCam");
Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
capture.captureCam();
Scene.Play(() => capture.myTex != null);
// The recording later shows this global "tex" in uiEndVid, as RecordTests checks.
globals.GetFsmTexture("tex").Value = capture.myTex;
Console.WriteLine($"still {capture.myTex.width}x{capture.myTex.height} in texImg; previews turned " +
    $"{capture.outputRT.transform.rotation.eulerAngles.z} and {capture.outputRT2.transform.rotation.eulerAngles.z}");
capture.closeNow();
Scene.Play();
Console.WriteLine("closed; capture camera active: " + capture.gameObject.activeSelf);

Console.WriteLine("== GIF recording");
var recording = scene.record;
// With the scene's height of 607, this size gives a 1080x607 GIF, as RecordTests checks.
recording.Wid = 1920;
recording.Hei = 1080;
// The frame that starts the recorder is kept too, so one frame more than the count is recorded.
RecordFor(10);
string gifPath = globals.GetFsmString("endPath").Value;
using (var gif = SixLabors.ImageSharp.Image.Load(gifPath))
    Console.WriteLine($"endPath {gifPath}: GIF {gif.Width}x{gif.Height}, {gif.Frames.Count} frames; progress {recording.m_Progress}");
var viewer = new playGif { myPath = new FsmString { Value = gifPath } };
viewer.OnEnter();

Console.WriteLine("== MP4 recording");
recording.endObj.SetActive(false);
// isVideo drives the native recorder, whose calls are written out as RenderFlareVideo lines.
recording.isVideo = true;
recording.Wid = 1280;
recording.Hei = 720;
RecordFor(3);
Console.WriteLine("endPath " + globals.GetFsmString("endPath").Value);

Console.WriteLine("== Drag");
var drag = scene.drag;
drag.transform.position = new Vector3(100, 50, 0);
drag.OnBeginDrag(new PointerEventData { position = new Vector2(90, 40) });
drag.OnDrag(new PointerEventData { position = new Vector2(200, 120) });
drag.OnEndDrag(new PointerEventData { position = new Vector2(200, 120) });
var p = drag.transform.position;
Console.WriteLine($"element at ({p.x},{p.y},{p.z})");

Console.WriteLine("== Ads");
// These sizes also set the render size of any camera with no target texture.
Screen.width = 1080;
Screen.height = 1920;
Screen.dpi = 480;
var ads = scene.ads;
ads.topPos = true;
ads.bannerID = "banner-unit";
ads.inIt();
ads.createBanner();
ads.createPopup();
Scene.Play();
ads.gameObject.SetActive(false);

// Records until some frames past the start, then stops as the app's state machine does.
void RecordFor(int frames)
{
    recording.recordnow();
    Scene.Play();
    Scene.Play(frames);
    // stopRec's first step runs at once, and the Play after it waits until no coroutine remains,
    // so encoding has ended.
    recording.StartCoroutine(recording.stopRec());
    Scene.Play();
}
