/*
 * Moves a target object with the pointer while it is dragged over this RectTransform. The
 * pointer-to-object offset from the start of the drag is kept throughout. The start and each move
 * send "y" to the linked FSM, and the end sends "n".
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using UnityEngine.EventSystems;

public class dragUI : MonoBehaviour ,  IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private RectTransform m_DraggingPlane;
    private Vector3 globalMousePos;
    public GameObject dragOBJ;
    public bool onlyX = false;
    private Vector3 grabOffset;
    private Vector3 startMousePos;
    public Camera cam;
    private Vector3 startClick;

    public PlayMakerFSM behavior;

    Vector2 v;
    void Start()
    {
        m_DraggingPlane = GetComponent<RectTransform>();
        // An unassigned Unity object compares as false, so dragOBJ defaults to this object and cam
        // to the main camera.
        if (dragOBJ ==false)
        {
            dragOBJ = gameObject;
        }
        if (cam == false)
        {
            cam = Camera.main;
        }
    }
 
    public void OnDrag(PointerEventData data)
    {

        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
        {

            // For example, with the object at (5,2) and the pointer starting at (3,1), the offset
            // is (2,1). If the pointer moves to (4,4), the object goes to (6,5). Z is always set
            // to 0.
            dragOBJ.transform.position = new Vector3(globalMousePos.x+grabOffset.x, globalMousePos.y+grabOffset.y, 0);
            behavior.SendEvent("y");
        }
    }
    public void OnBeginDrag(PointerEventData data)
    {
        // Exceptions are discarded, so on failure grabOffset keeps the previous drag's offset.
        try
        {
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out startMousePos))
            {
                grabOffset = new Vector3(dragOBJ.transform.position.x - startMousePos.x, dragOBJ.transform.position.y - startMousePos.y, 0);
                behavior.SendEvent("y");
            }
        }
        catch
        {


        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        behavior.SendEvent("n");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
