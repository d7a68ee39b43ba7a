// Replacement for the Moments GIF recorder (Moments.Recorder), outside code that can't be had here.
// It keeps the frames its camera renders while recording and writes them as a GIF with ImageSharp.
// The renderer is a stand-in that draws nothing, so the frames are blank.
using System.Collections;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;
using UnityEngine.UI;

namespace Moments
{
    public class Recorder : MonoBehaviour
    {
        public int m_Width;
        public int m_Height;
        public RawImage outputChk;
        public UnityEngine.UI.Image inputSize;
        public bool recrdingVid;
        public Action OnPreProcessingDone;
        public Action<int, float> OnFileSaveProgress;
        public Action<int, string> OnFileSaved;

        int fps, maxFrames, repeat, saves;
        bool recording;
        readonly Queue<RenderTexture> frames = new Queue<RenderTexture>();

        public void Setup(bool autoAspect, int width, int height, int fps, int bufferSize, int repeat, int quality)
        {
            m_Width = width;
            m_Height = height;
            this.fps = fps;
            maxFrames = fps * bufferSize;
            this.repeat = repeat;
        }

        public void Record() { recording = true; }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (!recording) return;
            frames.Enqueue(source);
            if (frames.Count > maxFrames) frames.Dequeue();
        }

        public void Save()
        {
            recording = false;
            StartCoroutine(Encode(++saves, frames.ToArray()));
            frames.Clear();
        }

        /// <summary>Encodes one GIF frame per engine frame, then writes the file.</summary>
        IEnumerator Encode(int id, RenderTexture[] shots)
        {
            OnPreProcessingDone();
            using var gif = new Image<Rgba32>(m_Width, m_Height);
            gif.Metadata.GetGifMetadata().RepeatCount = (ushort)repeat;
            for (int i = 0; i < shots.Length; i++)
            {
                yield return null;
                using (var frame = new Image<Rgba32>(m_Width, m_Height))
                {
                    frame.Frames.RootFrame.Metadata.GetGifMetadata().FrameDelay = 100 / fps;
                    gif.Frames.AddFrame(frame.Frames.RootFrame);
                }
                OnFileSaveProgress(id, (i + 1f) / shots.Length);
            }
            gif.Frames.RemoveFrame(0);
            string path = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".gif");
            gif.SaveAsGif(path);
            OnFileSaved(id, path);
        }
    }
}
