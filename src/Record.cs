/*
 * Captures the app's output in one of two modes: a frame mode driven by the required Recorder
 * component, which saves through callbacks, and a video mode that hands the camera's render
 * texture to an Android Java object on every rendered frame. recordnow starts the coroutine for
 * the chosen mode, and each one waits until Wid and Hei are positive. stopRec must later be
 * started as a coroutine to finish. The m_IsSaving and recVideo flags let the coroutines, the
 * Recorder callbacks and OnRenderImage coordinate. Both stop paths publish the result path to the
 * PlayMaker global "endPath", show endObj, and restore the canvas and camera.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using HutongGames.PlayMaker;
using Moments;
using Debug = UnityEngine.Debug;

[RequireComponent(typeof(Recorder))]
[AddComponentMenu("")]
public class Record : MonoBehaviour
{
    private Recorder m_Recorder;

    public float m_Progress = 0.0f;
    /// <summary>
    /// Set true by OnProcessingDone and false by OnFileSaved; stopRec waits for true and then for
    /// false, in that order.
    /// </summary>
    private bool m_IsSaving = false;
    public bool isVideo;
    public RawImage uiEndVid;
    public GameObject resizeDownObj;
    public float Wid;
    public float Hei;
    public Image inputSize;
    public Texture2D endTex;
    Texture2D colorBuffer = null;
    public Camera cam;
    public Canvas canVas;
    public PlayMakerFSM behavior;
    public PlayMakerFSM behaviorSize;
    string path;
    /// <summary>
    /// Gates the per-frame draw call in OnRenderImage.
    /// </summary>
    bool recVideo;
    public GameObject endObj;
    /// <summary>
    /// Cached by GetJavaObject; the catch leaves it null when construction throws, so the next call
    /// tries to construct it again.
    /// </summary>
    AndroidJavaObject javaObj;
    Vector2 oldpos;
    public RawImage previewImg;

    private string m_LastFile = string.Empty;

    void Start()
    {
        m_Recorder = GetComponent<Recorder>();
        m_Recorder.outputChk = previewImg;
        if (!cam)
        {
            cam = GetComponent<Camera>();
        }
        m_Recorder.m_Width = 1080;
        // Width is fixed at 1080, while height comes from the PlayMaker global int "height".
        m_Recorder.m_Height = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmInt("height").Value;
        m_Recorder.Setup(false, m_Recorder.m_Width, m_Recorder.m_Height, 15, 2, 0, 80);
        m_Recorder.OnPreProcessingDone = OnProcessingDone;
        m_Recorder.OnFileSaveProgress = OnFileSaveProgress;
        m_Recorder.OnFileSaved = OnFileSaved;
    }

    void OnProcessingDone()
    {
        m_IsSaving = true;
    }


    void OnFileSaveProgress(int id, float percent)
    {
        // Scales the fraction to a percentage, e.g. 0.25 becomes 25.
        m_Progress = percent * 100;
    }

    void OnFileSaved(int id, string filepath)
    {
        m_LastFile = filepath;
        m_IsSaving = false;
        // Recording restarts right after each save completes.
        m_Recorder.Record();
    }
    /// <summary>
    /// Reverses recNow: puts the canvas back in camera space on the main camera, restores the
    /// position saved in oldpos and clears the active render texture.
    /// </summary>
    void resetCanvas()
    {
        canVas.renderMode = RenderMode.ScreenSpaceCamera;

        canVas.worldCamera = Camera.main;
        inputSize.GetComponent<RectTransform>().anchoredPosition = oldpos;
        RenderTexture.active = null;
    }
    private void OnDestroy()
    {
    }

    public void recordnow()
    {
        if (isVideo == false)
        {
            m_Recorder.inputSize = inputSize;
            StartCoroutine(recNow());
        }
        else
        {
            StartCoroutine(videoRecord());
        }

    }

    string GeneratePath()
    {
        return "MP4Capture-" + DateTime.Now.ToString("yyyyMMddHHmmssffff");
    }

    IEnumerator videoRecord()
    {
        recVideo = false;
        // Each wait polls once per frame until something else sets a positive size.
        yield return new WaitUntil(() => Wid > 0);
        yield return new WaitUntil(() => Hei > 0);
        Debug.Log(Wid + "+" + Hei);
        // The temporary texture's size is truncated to int, e.g. Wid 720.6 gives 720.
        GetComponent<Camera>().targetTexture = RenderTexture.GetTemporary((int)Wid, (int)Hei);
        GetComponent<Camera>().Render();
        previewImg.texture = GetComponent<Camera>().targetTexture;
        {
            string rp = "Android/data/video.magic.text.animation.maker.legend/files";
            // Swaps the app-specific segment rp of the persistent data path for a "TextDuo"
            // folder, which is created if it is missing.
            var androidPath = Application.persistentDataPath.Replace(rp, "TextDuo");
            if (Directory.Exists(androidPath) == false)
            {
                Directory.CreateDirectory(androidPath);
                Debug.Log("created");
            }
            // The timestamp runs down to ten-thousandths of a second, so clips started in
            // different instants get distinct names.
            path = androidPath + "/" + GeneratePath() + ".mp4";
        }
        GetJavaObject().Call("init", (int)Wid, (int)Hei, path);
        m_Recorder.recrdingVid = true;
        Debug.Log("Path is: " + path);
        yield return new WaitForEndOfFrame();
        // recVideo is set only after a frame has ended, so the first draw happens on a later frame
        // than init.
        recVideo = true;
    }
    AndroidJavaObject GetJavaObject()
    {
        if (javaObj == null)
        {
            try
            {
                javaObj = new AndroidJavaObject("com.sonth.renderflare.RenderFlareVideo");
            }
            catch
            {
            }
        }
        return javaObj;
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The source is blitted first, so the screen output does not depend on whether the
        // recording call succeeds.
        Graphics.Blit(source, destination);
        if (recVideo == true)
        {
            try
            {
                // Passes the camera's native texture pointer, cast to int, for the Java side to
                // encode.
                GetJavaObject().Call("draw", (int)cam.targetTexture.GetNativeTexturePtr());
            }
            catch
            {
                Debug.Log("error");
            }
        }
    }
    IEnumerator recNow()
    {
        canVas.renderMode = RenderMode.ScreenSpaceOverlay;

        cam.depth = 5;
        yield return new WaitForEndOfFrame();

        Application.runInBackground = true;
        yield return new WaitUntil(() => Wid > 0 && Hei > 0);
        // Height follows the aspect ratio at a fixed width of 1080: Wid 1920 and Hei 1080 give
        // 1080 / 1.777… = 607.5, truncated to 607.
        colorBuffer = new Texture2D(1080, (int)(1080f / (Wid / Hei)), TextureFormat.RGB24, false);
        if (inputSize != null)
        {
            inputSize.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1080f / (Wid / Hei));

            // Stored so resetCanvas can put the image back after it is centred for capture.
            oldpos = inputSize.GetComponent<RectTransform>().anchoredPosition;
            inputSize.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
        RenderTexture.active = cam.targetTexture;
        yield return new WaitForEndOfFrame();
        m_Recorder.Record();
        m_Progress = 0;

    }
    /// <summary>
    /// Public coroutine that callers must run through StartCoroutine, since nothing here starts it.
    /// </summary>
    public IEnumerator stopRec()
    {
        if (isVideo == false)
        {
            // Save leads to OnProcessingDone and then OnFileSaved, which are the two flag changes
            // awaited below.
            m_Recorder.Save();

            yield return new WaitUntil(() => m_IsSaving == true);
            yield return new WaitUntil(() => m_IsSaving == false);
            yield return new WaitForEndOfFrame();
            endObj.SetActive(true);
            HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmString("endPath").Value = m_LastFile;
            uiEndVid.texture = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmTexture("tex").Value;

            // Unity treats a yielded object that is not a yield instruction as a one-frame wait.
            yield return uiEndVid.texture;
        }
        else
        {
            // Stops OnRenderImage from drawing before the Java side is told to stop.
            recVideo = false;
            yield return new WaitForEndOfFrame();
            GetJavaObject().Call("stopRender");
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // Asks Android's MediaScannerConnection to index the finished file so other apps can
            // see it; this is skipped if no file exists.
            if (File.Exists(path))
            {

                using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext"))
                        {
                            using (var classMediaScanner = new AndroidJavaClass(
                                 "android.media.MediaScannerConnection"))
                            {
                                using (var environment = new AndroidJavaClass(
                                    "android.os.Environment"))
                                {


                                    using (var f = environment.CallStatic<AndroidJavaObject>(
                                        "getExternalStorageDirectory"))
                                    {
                                        classMediaScanner.CallStatic(
                                            "scanFile", context, new string[]
                                            {path}, null, null);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            endObj.SetActive(true);


            HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmString("endPath").Value = path;

            uiEndVid.texture = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmTexture("tex").Value;

            yield return uiEndVid.texture;


        }
        // Shared cleanup for both modes: lowers the camera's depth, restores the canvas, fires the
        // "gif" event and detaches the target texture.
        cam.depth = -1;
        resetCanvas();
        behavior.SendEvent("gif");
        GetComponent<Camera>().targetTexture = null;
    }


}
