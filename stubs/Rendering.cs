// Stand-in for Unity's cameras, textures and the phone's camera (UnityEngine). No renderer is
// rebuilt: textures hold their sizes only, and a camera's Render draws nothing but sends
// OnRenderImage to the behaviours of its object.
namespace UnityEngine
{
    public class Camera : Component
    {
        public float depth;
        public RenderTexture targetTexture;

        internal static IEnumerable<Camera> all =>
            Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).Where(c => c);

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub returns the first
        /// camera on any active object, in creation order.
        /// </summary>
        public static Camera main => all.FirstOrDefault();

        public void Render()
        {
            var source = new RenderTexture(targetTexture?.width ?? Screen.width, targetTexture?.height ?? Screen.height, 24);
            Engine.Send(gameObject, "OnRenderImage", source, targetTexture);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public class Canvas : Component
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class Texture : Object
    {
        static int count;
        readonly int id = ++count;
        public int width, height;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The pointer here is a counter unique to each texture, not a native handle as in Unity.
        /// </summary>
        public IntPtr GetNativeTexturePtr() => id;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }
        /// <summary>Reads from RenderTexture.active, or the screen when none is set.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            if (source.x + source.width > (from?.width ?? Screen.width) || source.y + source.height > (from?.height ?? Screen.height))
                Debug.Log("Trying to read pixel out of bounds");
        }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
    }

    public static class Graphics
    {
        /// <summary>
        /// Unity copies the source into the destination, but this stub's Blit copies nothing.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public struct WebCamDevice
    {
        public string name;
    }

    /// <summary>The phone's camera: the host sets the devices.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices = new WebCamDevice[0];
        public int requestedWidth, requestedHeight, videoRotationAngle;
        public string deviceName;
        public bool isPlaying;

        public WebCamTexture() : base(0, 0) { }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
