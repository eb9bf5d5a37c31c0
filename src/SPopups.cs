/*
 * Shows and hides one modal popup together with a dimming image. initPopUp stores the popup's
 * placed position and scale and parks both objects out of view. showPopup brings them back, fades
 * the image in and scales the popup up. exitPopup hides them at once and can report the yes/no
 * answer to a caller through SendMessage.
 */
using UnityEngine;

public class SPopups : MonoBehaviour
{
   public float m_AlphaPopUp = 0.5f;
    public float m_TimeScale = 0.5f;

    //image to fade of the popup
    public GameObject m_ImgFade;
    public GameObject m_Popup;
    private bool m_IsPopupActive;

    private Vector3 m_ScalePopupOriginal;

    private Vector3 m_PopupPositionBackground;
    private Vector3 m_PopupPositionForeground;

    private AnswerPopup m_Answer;

    private GameObject m_ParentObj;
    private string m_MethodName;

    private bool m_IsPopupTouchable;

    // Use this for initialization
    void Start()
    {
        initPopUp();
    }

    /// <summary>
    /// parent and method name the callback that exitPopup later invokes with the AnswerPopup value.
    /// </summary>
    public void showPopup(GameObject parent,string method)
    {
        m_ParentObj = parent;
        m_MethodName = method;
        // Input is ignored until showPopupComplete, named here as the fade's completion callback,
        // marks the popup touchable.
        m_IsPopupTouchable = false;

        m_Popup.transform.position = m_PopupPositionForeground;
        m_ImgFade.transform.position = m_PopupPositionForeground;

        STweenManager.GetInstance().iTweenFadeTo(m_ImgFade, 0f, m_AlphaPopUp, m_TimeScale, this.gameObject, "showPopupComplete", null);
        iTween.ScaleTo(m_Popup, iTween.Hash("scale", m_ScalePopupOriginal, "time", m_TimeScale, "easeType", iTween.EaseType.easeInOutCubic));
        m_IsPopupActive = true;
    }

    //method for near object only.
    public void showPopup()
    {
        Debug.Log("showPopup");
        // With no parent, exitPopup closes the popup without sending an answer.
        m_ParentObj = null;
        m_IsPopupTouchable = false;

        m_Popup.transform.position = m_PopupPositionForeground;
        m_ImgFade.transform.position = m_PopupPositionForeground;

        STweenManager.GetInstance().iTweenFadeTo(m_ImgFade, 0f, m_AlphaPopUp, m_TimeScale, this.gameObject, "showPopupComplete", null);
        iTween.ScaleTo(m_Popup, iTween.Hash("scale", m_ScalePopupOriginal, "time", m_TimeScale, "easeType", iTween.EaseType.easeInOutCubic));
        m_IsPopupActive = true;
    }

    public void showPopupComplete()
    {
        m_IsPopupTouchable = true;
    }

    public void exitPopup(int answer =0)
    {
        // The click sound plays even when the press is ignored during the opening animation.
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
        if (m_IsPopupTouchable)
        {
            // Only 0 and 1 change the answer; other values leave m_Answer as it was.
            if (answer == 0)
            {
                m_Answer = AnswerPopup.AP_NO;
            }
            else if (answer == 1)
            {
                m_Answer = AnswerPopup.AP_YES;
            }

            Color auxColor = m_ImgFade.GetComponent<UnityEngine.UI.Image>().color;
            auxColor.a = 0f;
            m_ImgFade.GetComponent<UnityEngine.UI.Image>().color = auxColor;
            // Hiding is immediate: alpha 0 and zero scale, then both objects return to the parked
            // position.
            m_Popup.transform.localScale = Vector3.zero;

            m_Popup.transform.position = m_PopupPositionBackground;
            m_ImgFade.transform.position = m_PopupPositionBackground;

            if (m_ParentObj != null)
            {
                onComplete();
            }
            
        }
    }

    /// <summary>
    /// showPopup sets this flag and exitPopup never clears it, so callers reset it here.
    /// </summary>
    public bool popupActive
    {
        get { return m_IsPopupActive; }
        set { m_IsPopupActive = value; }
    }

    void initPopUp()
    {
        Color auxColor = m_ImgFade.GetComponent<UnityEngine.UI.Image>().color;
        auxColor.a = 0f;
        m_ImgFade.GetComponent<UnityEngine.UI.Image>().color = auxColor;

        m_ScalePopupOriginal = m_Popup.transform.localScale;
        m_Popup.transform.localScale = Vector3.zero;

        m_PopupPositionForeground = m_Popup.transform.position;

        // Parks both objects 2000 units below the fade image so they stay out of view until shown.
        Vector3 popupPositionBehind = new Vector3(m_ImgFade.transform.position.x, m_ImgFade.transform.position.y -2000, m_ImgFade.transform.position.z );
        m_PopupPositionBackground = popupPositionBehind;
        m_Popup.transform.position = popupPositionBehind;
        m_ImgFade.transform.position = popupPositionBehind;


    }

    private void onComplete()
    {
        // SendMessage calls m_MethodName on every script of m_ParentObj and passes the answer as
        // its single argument.
        m_ParentObj.SendMessage(m_MethodName,m_Answer);
    }
}
