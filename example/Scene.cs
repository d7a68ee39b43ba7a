// The host's part: the scene that Unity would load (the app's objects and how they are wired) and
// the frames the player plays. The tests build their objects through it too.
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public Record record;
    public cameraTextureCapture capture;
    public dragUI drag;
    public initAds ads;

    /// <summary>Loads the scene and plays its first frame, which starts its behaviours.</summary>
    public Scene()
    {
        Engine.objects.Clear();
        Engine.coroutines.Clear();
        FsmVariables.GlobalVariables.GetFsmInt("height").Value = 607;

        record = Make<Camera>("Main Camera").gameObject.AddComponent<Record>();
        record.behavior = record.gameObject.AddComponent<PlayMakerFSM>();
        record.canVas = Make<Canvas>("Canvas");
        record.inputSize = Make<Image>("inputSize");
        record.uiEndVid = Make<RawImage>("uiEndVid");
        record.previewImg = Make<RawImage>("previewImg");
        record.endObj = new GameObject("endObj");
        record.endObj.SetActive(false);

        capture = Make<Camera>("Capture Camera").gameObject.AddComponent<cameraTextureCapture>();
        capture.outputRT = Make<RawImage>("outputRT");
        capture.outputRT.gameObject.AddComponent<PlayMakerFSM>();
        capture.outputRT2 = Make<RawImage>("outputRT2");
        capture.texImg = Make<RawImage>("texImg");
        capture.camUI = new GameObject("camUI");
        capture.bt01 = new GameObject("bt01");
        capture.bt02 = new GameObject("bt02");
        capture.bt03 = new GameObject("bt03");

        drag = Make<RectTransform>("dragged").gameObject.AddComponent<dragUI>();
        drag.behavior = drag.gameObject.AddComponent<PlayMakerFSM>();

        ads = Make<initAds>("ads");
        Engine.Frame();
    }

    static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>The update check state as the app's state machine holds it.</summary>
    public static checkUpdate UpdateCheck(string url, string packageID) => new checkUpdate
    {
        urlPost = new FsmString { Value = url },
        packID = new FsmString { Value = packageID },
        versionOld = new FsmInt { Value = 1 },
        versionNew = new FsmInt(),
        updateNow = new FsmEvent("updateNow"),
        noUpdate = new FsmEvent("noUpdate"),
        failed = new FsmEvent("failed"),
    };

    /// <summary>Plays frames until done (by default, until no coroutine runs), for a few seconds at most.</summary>
    public static void Play(Func<bool> done = null)
    {
        done ??= () => Engine.coroutines.Count == 0;
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
    }

    public static void Play(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }
}
