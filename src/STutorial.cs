/*
 * Runs a step-by-step tutorial overlay. Each call to nextStep advances a shared step counter and
 * stores it in the permanent game variables so a new scene resumes there. It then shows the text
 * for that step and either offers a next button or hides it so the player must use the highlighted
 * control. A target rect set through touchableObject is framed by four boxes that cover the rest
 * of the screen, leaving only the target open. btnNextStep either advances directly for some steps
 * or sends the stored method name to the stored parent, which lets the calling screen decide when
 * to move on.
 */
using UnityEngine;
using UnityEngine.UI;

public class STutorial : MonoBehaviour 
{
    public GameObject m_BoxLeft;
    public GameObject m_BoxUp;
    public GameObject m_BoxRight;
    public GameObject m_BoxDown;
    public GameObject m_Text;
    public GameObject m_Exit;
    public GameObject m_NextStepTouchable;

    /// <summary>
    /// The current step; nextStep increments it as an enum, so the steps advance in declaration
    /// order.
    /// </summary>
    private TutorialStep m_Step;

    /// <summary>
    /// The object and method name given to the latest nextStep call; btnNextStep reuses them.
    /// </summary>
    private GameObject m_Parent; 
    private string m_Method;
    private Rect m_ObjectTouchable;//when we work in a tutorial we click box that is off, so we need to save this position for activate this object
    /// <summary>
    /// Set at TS_START1 or by startTutorialGame and cleared at TS_PHOTO4; other code reads it
    /// through isActivePlayGame.
    /// </summary>
    private bool m_IsActivePlayGame;
    private float m_Width;
    private float m_Height;



    void Awake()
    {
        // The overlay maths uses the screen size in pixels.
        m_Width = Screen.width;
        m_Height = Screen.height;
        // Resumes at the step saved by an earlier nextStep.
        m_Step = (TutorialStep)SPermanentGameVariables.GetInstance().tutorialStep;
    }

    /// <summary>
    /// Hides the whole frame, leaving the screen open to touches.
    /// </summary>
    private void hideBox()
    {
        m_BoxLeft.SetActive(false);
        m_BoxRight.SetActive(false);
        m_BoxUp.SetActive(false);
        m_BoxDown.SetActive(false);
    }
    public void activateChildren(bool enable)
    {
        m_Text.SetActive(enable);
        m_NextStepTouchable.SetActive(enable);
    }

    /// <summary>
    /// A rect with all four values at zero counts as no target, so a real target of zero size at
    /// the centre would also be treated as missing.
    /// </summary>
    private bool checkObjectTouchable()
    {
        if (m_ObjectTouchable.x != 0 || m_ObjectTouchable.y != 0 || 
            m_ObjectTouchable.width != 0 || m_ObjectTouchable.height != 0)
        {
            return true;
        }
        return false;
    }

    public void callBoxClicked()
    {
        boxClicked();
    }

    /// <summary>
    /// Each object must carry a Button component, otherwise the call throws.
    /// </summary>
    public void deactivateButtons(GameObject[] buttons)
    {
        for (int i = 0; i < buttons.Length; ++i)
        {
            buttons[i].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Builds a frame of four boxes around the target, using coordinates whose origin is the screen
    /// centre. The left and right boxes take the full screen height and the top and bottom boxes
    /// only the target's width, so none of them overlap. A box with no room on its side is hidden,
    /// and nothing happens without a target.
    /// </summary>
    private void boxClicked()
    {
        if(checkObjectTouchable())
        {
            m_BoxLeft.SetActive(true);
            m_BoxRight.SetActive(true);
            m_BoxUp.SetActive(true);
            m_BoxDown.SetActive(true);
       
            Rect target = m_ObjectTouchable;
                       
            // The left box spans from the screen's left edge at -width/2 to the target's left
            // edge. Example: a screen width of 800 with target x 200 and width 100 gives left 150,
            // box width 550 and box centre 150 - 275 = -125.
            float left = target.x - target.width / 2;
            float widthLeft = left + m_Width/2;
            if (widthLeft <= 0)
            {
                m_BoxLeft.SetActive(false);
            }
            else
            {
                m_BoxLeft.transform.localPosition = new Vector3(left - widthLeft/2, 0, 0);
                m_BoxLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(widthLeft,m_Height);
            }

            float up = target.y + target.height / 2;
            // The top box fills the space from the target's top edge to the screen's top edge at
            // height/2, centred on the target in x.
            float heightUp = m_Height / 2 - up;
            if (heightUp <= 0)
            {
                m_BoxUp.SetActive(false);
            }
            else
            {
                m_BoxUp.transform.localPosition = new Vector3(target.x, up + heightUp / 2, 0);
                m_BoxUp.GetComponent<RectTransform>().sizeDelta = new Vector2(target.width, heightUp);
            }

            float right = target.x + target.width / 2;
            // The right box fills the space from the target's right edge to the screen's right
            // edge; with the example above it is 400 - 250 = 150 wide, centred at 325.
            float widthRight = m_Width / 2 - (target.x + target.width / 2);
            if (widthRight <= 0)
            {
                m_BoxRight.SetActive(false);
            }
            else
            {
                m_BoxRight.transform.localPosition = new Vector3(right + widthRight / 2,0);
                m_BoxRight.GetComponent<RectTransform>().sizeDelta = new Vector2(widthRight, m_Height);
            }

            float down = target.y - target.height / 2;
            // Bottom box height is the distance from the target's bottom edge to the screen's
            // bottom edge.
            float heightDown = down + m_Height/2;
            if (heightDown <= 0)
            {
                m_BoxDown.SetActive(false);
            }
            else
            {
                // The bottom box is placed half its height below the target's bottom edge, so its
                // lower edge meets the bottom of the screen.
                m_BoxDown.transform.localPosition = new Vector3(target.x , down - heightDown / 2);
                m_BoxDown.GetComponent<RectTransform>().sizeDelta = new Vector2(target.width, heightDown);

            }
        }
    }

    public void startTutorialGame()
    {
        // Only sets the flag; the step itself does not change.
        m_IsActivePlayGame = true;
    }

    public void exit()
    {
        SScenesManager.GetInstance().PushScene(SceneNames.SN_MAINSCREEN);
    }

    public void btnNextStep()
    {
        Debug.Log("next " + m_Step);
        // TS_NONE means no tutorial is running, so the button does nothing.
        if (m_Step == TutorialStep.TS_NONE)
        {
            return;
        }

        //we need to create a new th send because the next step we need the position of the father
        if (m_Step == TutorialStep.TS_SUBSTRACT1 || m_Step == TutorialStep.TS_SUBSTRACT2 ||
            m_Step == TutorialStep.TS_SUBSTRACT3 || m_Step == TutorialStep.TS_SUBSTRACT4 ||
            m_Step == TutorialStep.TS_SUBSTRACT5 || m_Step == TutorialStep.TS_SUBSTRACT6 || 
            m_Step == TutorialStep.TS_PHOTO3 || m_Step == TutorialStep.TS_MENURECOUNT1 || 
            m_Step == TutorialStep.TS_MENURECOUNT2 || m_Step == TutorialStep.TS_WORKSHOP1 || 
            m_Step == TutorialStep.TS_WORKSHOP2 || m_Step == TutorialStep.TS_MAP4 || m_Step == TutorialStep.TS_MAP5)
        {
            // These steps move on at once and pass along the same parent and method, so a later
            // step can still reach them.
            nextStep(m_Parent,m_Method);
        }
        else if (m_Parent != null)
        {
            // Other steps leave the decision to the parent; nothing advances here unless that
            // method does so.
            m_Parent.SendMessage(m_Method);
        }
        else
        {
            Debug.LogError("We don't have parent assign or step isn't attached");
        }
    }

    public TutorialStep getStep()
    {
        return m_Step;
    }

    public void setStep(TutorialStep step)
    {
        m_Step = step;
    }

    public void touchableObject(Rect obj)
    {
        Debug.Log("Position " + obj);
        m_ObjectTouchable = obj;
    }

    public bool isActivePlayGame()
    {
        return m_IsActivePlayGame;
    }

    /// <summary>
    /// Parent and method are replaced on every call, so a call without them clears any earlier
    /// ones, and btnNextStep then logs an error on a step that needs them.
    /// </summary>
    public void nextStep(GameObject parent = null,string method="")
    {
        m_Parent = parent;
        m_Method = method;
        m_Step ++;
        // The step is stored before it is shown, so a scene loaded after this resumes from this
        // step.
        SPermanentGameVariables.GetInstance().tutorialStep = (int)m_Step;
        // Step values with no case here, including any past TS_MAP6, are only stored and change
        // nothing on screen.
        switch(m_Step)
        {
            // Steps that hide the next button wait for the player to use the framed control
            // instead.
            case TutorialStep.TS_PLAYGAME:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("playtutorial");
                // Frames the rect last given to touchableObject; if none has been set, no frame
                // appears.
                boxClicked();
                break;
            case TutorialStep.TS_START1:
                // In this step, as in TS_MENURECOUNT1 and TS_WORKSHOP1, the exit button appears
                // only when tutorial is 2.
                if (SPermanentGameVariables.GetInstance().tutorial == 2)//we cant back
                {
                    m_Exit.SetActive(true);
                }
                else
                {
                    m_Exit.SetActive(false);
                }
                hideBox();
                // From here the game itself may run under the tutorial, until TS_PHOTO4.
                m_IsActivePlayGame = true;
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("start1");
                break;
            case TutorialStep.TS_START2:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("start2");
                break;
            case TutorialStep.TS_SUBSTRACT1:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("substract1");
                break;
            case TutorialStep.TS_SUBSTRACT2:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("substract2");
                break;
            case TutorialStep.TS_SUBSTRACT3:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("substract3");
                break;
            case TutorialStep.TS_SUBSTRACT4:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("substract4");
                break;
            case TutorialStep.TS_SUBSTRACT5:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("substract5");
                break;
            case TutorialStep.TS_SUBSTRACT6:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("substract6");
                break;
            case TutorialStep.TS_SUBSTRACT7:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("substract7");
                break;
            case TutorialStep.TS_PHOTO1:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("photo1");
                break;
            case TutorialStep.TS_PHOTO2:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("photo2");
                break;
            case TutorialStep.TS_PHOTO3:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("photo3");
                break;
            case TutorialStep.TS_PHOTO4:
                m_IsActivePlayGame = false;
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("photo4");
                break;
            case TutorialStep.TS_MENURECOUNT1:
                if (SPermanentGameVariables.GetInstance().tutorial == 2)
                {
                    m_Exit.SetActive(true);
                }
                else
                {
                    m_Exit.SetActive(false);
                }
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("recount1");
                Vector3 position = m_Text.transform.localPosition;
                // Mirrors the text across the centre in y, and entering this step again flips it
                // back. Example: y 200 becomes -200.
                m_Text.transform.localPosition = new Vector3(position.x,-position.y);
                break;
            case TutorialStep.TS_MENURECOUNT2:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("recount2");
                break;
            case TutorialStep.TS_MENURECOUNT3:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("recount3");
                boxClicked();
                break;
            case TutorialStep.TS_WORKSHOP1:
                if (SPermanentGameVariables.GetInstance().tutorial == 2)
                {
                    m_Exit.SetActive(true);
                }
                else
                {
                    m_Exit.SetActive(false);
                }
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("workshop1");
                break;
            case TutorialStep.TS_WORKSHOP2:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("workshop2");
                break;
            case TutorialStep.TS_WORKSHOP3:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("workshop3");
                boxClicked();
                break;
            case TutorialStep.TS_MAP1:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("map1");
                boxClicked();
                break;
            case TutorialStep.TS_MAP2:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("map2");
                boxClicked();
                break;
            case TutorialStep.TS_MAP3:
                m_NextStepTouchable.SetActive(false);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("map3");
                // The frame is removed for this step, so the whole screen takes touches.
                hideBox();
                break;
            case TutorialStep.TS_MAP4:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("map4");
                break;
            case TutorialStep.TS_MAP5:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("map5");
                break;
            case TutorialStep.TS_MAP6:
                m_NextStepTouchable.SetActive(true);
                m_Text.SetActive(true);
                m_Text.GetComponentInChildren<STranslation>().setTranslate("map6");
                break;
        }
    }
}
