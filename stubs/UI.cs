// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the
// components and drag handlers the scripts use. Calling the handlers is the host's part.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class RawImage : Component
    {
        public Texture texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Image : Component { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>As for an overlay canvas with no camera: the screen point on the rect's plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
