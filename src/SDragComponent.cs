/*
 * Turns m_ObjectToDrag into a two-position slider along x. Start measures its travel range around
 * m_BackgroundToDrag, then adds an EventTrigger with drag and end-drag handlers to the object.
 * While dragging, the object follows the pointer's x inside that range. On release it snaps to the
 * left or right end, depending on which side of the background's centre the pointer is.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SDragComponent : MonoBehaviour 
{
    public GameObject m_ObjectToDrag;
    public GameObject m_BackgroundToDrag;


    private float[] m_LimitDraggableObject;
    private float[] m_LimitAutoPositioning;

    // Use this for initialization
    void Start()
    {
        initializeObjectDraggable();

        EventTrigger trigger = m_ObjectToDrag.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callback = new UnityEngine.Events.UnityAction<BaseEventData>(drag);
        entry.callback.AddListener(callback);

        EventTrigger.Entry entryEnd = new EventTrigger.Entry();
        entryEnd.eventID = EventTriggerType.EndDrag;
        entryEnd.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callbackEnd = new UnityEngine.Events.UnityAction<BaseEventData>(endDrag);
        entryEnd.callback.AddListener(callbackEnd);
        trigger.triggers.Add(entry);
        trigger.triggers.Add(entryEnd);
    }

    void initializeObjectDraggable()
    {
        m_LimitDraggableObject = new float[2];
        // The half-width of the travel is the starting distance from the background's centre, so
        // the limits are symmetric: background x 400 and object x 250 give 250 to 550. They are
        // computed once and don't follow later moves.
        float halfRange  = Mathf.Abs(m_BackgroundToDrag.transform.position.x - m_ObjectToDrag.transform.position.x)  ;
        float limitLeft = m_BackgroundToDrag.transform.position.x - halfRange;
        float limitRight = m_BackgroundToDrag.transform.position.x + halfRange;
        m_LimitDraggableObject[0] = limitLeft;
        m_LimitDraggableObject[1] = limitRight;

        m_LimitAutoPositioning = new float[2];

        
        // Both auto-positioning limits equal the background's centre x, so endDrag's two branches
        // cover every pointer position and a release always snaps to an end.
        float limitLeftAuto = m_BackgroundToDrag.transform.position.x ;
        float limitRightAuto = m_BackgroundToDrag.transform.position.x ;
        m_LimitAutoPositioning[0] = limitLeftAuto;
        m_LimitAutoPositioning[1] = limitRightAuto;
    }


    public void endDrag(BaseEventData baseEvent)
    {
        // Pointer x is in screen pixels and is compared directly with the stored x limits.
        Vector3 pointerPosition  =Input.mousePosition;
	    //Object moved on the left side
        if( pointerPosition.x <   m_LimitAutoPositioning[0] )
        {
            m_ObjectToDrag.transform.position = new Vector3(m_LimitDraggableObject[0], m_ObjectToDrag.transform.position.y, m_ObjectToDrag.transform.position.z);
        }
        //Object move on the right side
        else if ( pointerPosition.x >=  m_LimitAutoPositioning[1] )
        {
            m_ObjectToDrag.transform.position = new Vector3(m_LimitDraggableObject[1], m_ObjectToDrag.transform.position.y, m_ObjectToDrag.transform.position.z);
        }
    }
    public void drag(BaseEventData baseEvent)
    {
        Vector3 pointerPosition = Input.mousePosition;
        // Outside the range (left, right] the object stays where it last was instead of moving to
        // the limit.
        if ( pointerPosition.x > m_LimitDraggableObject[0] && pointerPosition.x <= m_LimitDraggableObject[1])
        {
            m_ObjectToDrag.transform.position = new Vector3(pointerPosition.x, m_ObjectToDrag.transform.position.y, m_ObjectToDrag.transform.position.z);
        }
    }
}
