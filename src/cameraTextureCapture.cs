/*
 * Shows a device camera feed on two RawImages and captures a still. The still is made by rendering
 * a Camera into a RenderTexture sized for the device orientation and copying it into a Texture2D.
 * reStart must run first, because it sets cam, devices and webcamText, which changeCam, the
 * capture and closeNow all use. After a capture the still goes into texImg and the PlayMaker FSM
 * on outputRT gets "y". closeNow stops the feed, shows the three buttons again, hides camUI and
 * deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using UnityEngine.Networking;


public class cameraTextureCapture : MonoBehaviour
{
    public RawImage outputRT;
    public RawImage outputRT2;
    public WebCamTexture webcamText;
    public Texture myTex;
    private int idWc;
    public Camera cam;
    private WebCamDevice[] devices;
    private Texture2D outTex;
    public RawImage texImg;
    public GameObject camUI;
    public GameObject bt01;
    public GameObject bt02;
    public GameObject bt03;

    /// <summary>
    /// The render target is kept so the next capture can destroy it before making a new one.
    /// </summary>
    RenderTexture rt;
    bool captured = false;
    void Start()
    {
        
    }
    public void reStart()
    {
        cam = GetComponent<Camera>();
        camUI.SetActive(true);
        if (outputRT == null)
        {
            outputRT = GetComponent<RawImage>();
        }
        // Both previews get the same WebCamTexture, so they show one feed. The 1920x1080 size is
        // only requested, and the device may deliver another.
        webcamText = new WebCamTexture();
        webcamText.requestedHeight = 1080;
        webcamText.requestedWidth = 1920;
        devices = WebCamTexture.devices;

        for (int i = 0; i < devices.Length; i++)
        {
            Debug.Log(devices[i].name);
        }
        // The first listed device starts the feed, and changeCam switches between the first two.
        webcamText.deviceName = devices[0].name;

        idWc = 0;

        outputRT.texture = webcamText;
        outputRT2.texture = webcamText;

        webcamText.Play();

        // debugAngle starts itself again after each end of frame while the feed plays, logging the
        // rotation angle and the device orientation. The chain ends once the feed is not playing.
        StartCoroutine(debugAngle());

    }

    public void changeCam()
    {

        // With two or more devices, being on device 0 switches to device 1. Any other case goes to
        // device 0. The feed is stopped and played again so that the new device name is used.
        if(webcamText.deviceName== devices[0].name && devices.Length > 1)
        {
            webcamText.deviceName = devices[1].name;
        }
        else
        {
            webcamText.deviceName = devices[0].name;
        }
        
        webcamText.Stop();
        while (webcamText.isPlaying)
        {

        }
        webcamText.Play();
    }

    IEnumerator debugAngle()
    {
        if (webcamText.isPlaying)
        {
            yield return new WaitForEndOfFrame();
            Debug.Log(webcamText.videoRotationAngle + " " + Input.deviceOrientation);

            StartCoroutine(debugAngle());

        }
    }

    public void captureCam()
    {    
         StartCoroutine(capRender());
    }
    

    IEnumerator capRender()
    {
        // Portrait size is the default. Both landscape orientations swap it to 1920x1080.
        // LandscapeLeft sets the previews to 0 degrees and LandscapeRight to 180. Portrait and
        // every other orientation, such as face up or unknown, use -90.
        int wid=1080;
        int hei=1920;
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            outputRT.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            outputRT2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            wid = 1920;
            hei = 1080;
        }
        else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            outputRT.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
            outputRT2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
            wid = 1920;
            hei = 1080;
        }
        else   if (Input.deviceOrientation == DeviceOrientation.Portrait)
        {
            outputRT.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            outputRT2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            wid = 1080;
            hei = 1920;
        }
        else
        {
            outputRT.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            outputRT2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            wid = 1080;
            hei = 1920;
        }
        // A new 24-bit-depth target is made on every capture; the previous one is destroyed.
        Destroy(rt);
        rt = new RenderTexture(wid, hei, 24);
        cam.targetTexture = rt;


        yield return new WaitForEndOfFrame();
        // texImg and the buttons are switched off before cam.Render. texImg comes back only after
        // the pixels are read.
        texImg.gameObject.SetActive(false);
        bt01.SetActive(false);
        bt02.SetActive(false);
        bt03.SetActive(false);
        cam.Render();
        yield return new WaitForEndOfFrame();
        // ReadPixels reads from RenderTexture.active, so it must point at the target before the
        // read. The end of the frame resets it, so it is set after the wait.
        RenderTexture.active = cam.targetTexture;
        // Same wid and hei as the render texture, so the Rect covers it exactly. The previous still
        // is destroyed.
        Destroy(outTex);
        outTex = new Texture2D(wid, hei);
        outTex.ReadPixels(new Rect(0, 0, wid, hei), 0, 0);
        outTex.Apply();
        yield return outTex;
        texImg.gameObject.SetActive(true);
        texImg.texture = outTex;
        myTex = outTex;

         outputRT.GetComponent<PlayMakerFSM>().SendEvent("y");
        
    }
    public void closeNow()
    {
        StartCoroutine(startClose());
    }
    IEnumerator startClose()
    {
      
            if (webcamText.isPlaying)
            {
                webcamText.Stop();
            }
        // The UI is torn down only after the feed reports it has stopped.
        yield return new WaitUntil(() => webcamText.isPlaying == false);

        yield return new WaitForEndOfFrame();
        camUI.SetActive(false);
        bt01.SetActive(true);
        bt02.SetActive(true);
        bt03.SetActive(true);
        transform.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
  
}
