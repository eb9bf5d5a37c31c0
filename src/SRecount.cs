/*
 * Drives the end-of-run score screen. It shows the saved coin total, saves after half a second and
 * only then unlocks the three buttons, starts the map animation after one second, and may offer a
 * rewarded video. Leaving for the workshop or for a retry either goes straight to the next scene
 * or, outside the tutorial and with an interstitial ready, shows the ad first and lets Update push
 * the stored scene once the ad is no longer reported as loaded. A tutorial value above zero
 * instead points the tutorial overlay at the workshop button.
 */
using UnityEngine;
using UnityEngine.UI;



public class SRecount : MonoBehaviour
{
    public Button m_Close;
    public Button m_Retry;
    public Button m_Workshop;
    public Text m_Money;
    public GameObject m_MapRotate;
    public Canvas m_Canvas;//we need this for tutorial
    public GameObject m_Tutorial;
    public GameObject m_PopupVideoReward;

    /// <summary>
    /// Set only while an interstitial requested by this screen is showing; Update polls it so it
    /// can push m_SceneName afterwards.
    /// </summary>
    private bool m_IsInterstitialShow;
    /// <summary>
    /// Assigned only when tutorial is 0; every later use sits behind that same check or behind
    /// m_IsInterstitialShow, which is only set on that path.
    /// </summary>
    private SAdsManager m_Manager;
    private SceneNames m_SceneName;
    /// <summary>
    /// True while the video reward popup is open, so Escape closes the popup instead of leaving the
    /// screen.
    /// </summary>
    private bool m_IsPopupActive;

    // Use this for initialization
    void Start()
    {

        if (SPermanentGameVariables.GetInstance().tutorial == 0)
        {
            m_Manager = SAdsManager.GetInstance();
            m_Manager.HideBanner();

        }
        // The buttons stay locked until saveGame runs, so no scene change can happen before the
        // save.
        activeButtons(false);
        SGamePackageSave.GetInstance().setBirds(SPermanentGameVariables.GetInstance().getNamesPhotos());
        m_Money.text = SGamePackageSave.GetInstance().money.ToString();
        Invoke("startMapRotate", 1.0f);
        Invoke("saveGame",0.5f);
        startTutorial();
    }

    public void startTutorial()
    {
        if(SPermanentGameVariables.GetInstance().tutorial > 0)
        {
            m_Workshop.interactable = true;
            m_Tutorial.SetActive(true);
            Vector3 position = m_Workshop.transform.position;

            Vector2 size = m_Workshop.GetComponent<RectTransform>().rect.size;

            RectTransform rectCanvas = m_Canvas.GetComponent<RectTransform>();

            Vector2 viewportPosition = Camera.main.WorldToViewportPoint(position);

            // Viewport coordinates run from 0 to 1 starting at the bottom left; scaling by the
            // canvas size and subtracting half gives a position relative to the canvas centre,
            // which is the frame STutorial works in. Example: viewport x 0.75 on an 800 wide
            // canvas gives 600 - 400 = 200.
            Vector2 canvasPosition = new Vector2(((viewportPosition.x * rectCanvas.sizeDelta.x) - (rectCanvas.sizeDelta.x * 0.5f)),
                                                ((viewportPosition.y * rectCanvas.sizeDelta.y) - (rectCanvas.sizeDelta.y * 0.5f)));

            // The rect's x and y are the button's centre, not a corner; STutorial subtracts half
            // the width and half the height to find its edges.
            m_Tutorial.GetComponent<STutorial>().touchableObject(new Rect(canvasPosition.x,canvasPosition.y,size.x,size.y));
            m_Tutorial.GetComponent<STutorial>().nextStep();
        }
        else
        {
            m_Tutorial.SetActive(false);
        }
    }

    private void saveGame()
    {
        // Saving and the reward offer are skipped when tutorial is 2 or more, but the buttons are
        // unlocked in every case.
        if (SPermanentGameVariables.GetInstance().tutorial < 2)
        {
            SSaveLoad.save();
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                Invoke("showPopupVideoReward", 1.5f);
            }
        }
        activeButtons(true);
    }

    private void startMapRotate()
    {
        m_MapRotate.GetComponent<SMapRotate>().setDistanceGame(SPermanentGameVariables.GetInstance().distance);
        m_MapRotate.GetComponent<SMapRotate>().startMovement();
    }

    public void workshop()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
        if (SPermanentGameVariables.GetInstance().tutorial == 0)
        {
            // With an ad ready the scene change is deferred: the target scene is stored here and
            // Update pushes it after the ad closes.
            if (m_Manager.IsInterstitialLoad())
            {
                SPermanentGameVariables.GetInstance().world = WorldType.WT_POCOYOWORLD;
                m_IsInterstitialShow = true;
                activeButtons(false);
                m_Manager.ShowInterstitial();
                m_SceneName = SceneNames.SN_WORKSHOP;
            }
            else
            {
                SPermanentGameVariables.GetInstance().resetVariables();
                SScenesManager.GetInstance().PushScene(SceneNames.SN_WORKSHOP);
            }
        }
        else//dont show the Ad in the first tutorial
        {
            SPermanentGameVariables.GetInstance().resetVariables();
            SScenesManager.GetInstance().PushScene(SceneNames.SN_WORKSHOP);
        }
    }

    private void showPopupVideoReward()
    {
        // The popup is offered only outside the tutorial, and only if a rewarded video is ready at
        // that moment.
        if (SAdsManager.GetInstance().IsVideoRewardLoaded() && SPermanentGameVariables.GetInstance().tutorial == 0)
        {
            m_IsPopupActive = true;
            // The popup reports back by calling onCompletePopup by name on this object.
            m_PopupVideoReward.GetComponent<SPopups>().showPopup(gameObject,"onCompletePopup");
        }
    }

    public void onCompletePopup(AnswerPopup answer)
    {
        Debug.Log("Answer " + answer);
        m_IsPopupActive = false;
        if (answer == AnswerPopup.AP_YES)
        {
            SAdsManager.GetInstance().ShowRewardBasedVideo(gameObject, "setVideoRewardCoins");
        }
    }

    public void setVideoRewardCoins(object[] param)
    {
        // The callback packs the reward as a string followed by an int; any other types here would
        // throw on the cast.
        string videoType = (string)param[0];
        int amount = (int)param[1];
        SGamePackageSave.GetInstance().money += amount;
        m_Money.text = SGamePackageSave.GetInstance().money.ToString();
        // The game is saved right away, so the reward is kept even if the player leaves at once.
        SSaveLoad.save();
    }

    public void retry()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
        if (SPermanentGameVariables.GetInstance().tutorial == 0)
        {
            if (m_Manager.IsInterstitialLoad())
            {
                SPermanentGameVariables.GetInstance().world = WorldType.WT_POCOYOWORLD;
                m_IsInterstitialShow = true;
                activeButtons(false);
                m_Manager.ShowInterstitial();
                m_SceneName = SceneNames.SN_TRANSITION;
            }
            else
            {
                SPermanentGameVariables.GetInstance().resetVariables();
                SPermanentGameVariables.GetInstance().world = WorldType.WT_POCOYOWORLD;
                SScenesManager.GetInstance().PushScene(SceneNames.SN_TRANSITION);
            }
        }
        else//In the first time we replay the same level
        {
            SPermanentGameVariables.GetInstance().resetVariables();
            SPermanentGameVariables.GetInstance().world = WorldType.WT_POCOYOWORLD;
            SScenesManager.GetInstance().PushScene(SceneNames.SN_TRANSITION);
        }
    }

    public void back()
    {
        workshop();
    }

    private void activeButtons(bool active)
    {
        m_Workshop.interactable = active;
        m_Retry.interactable = active;
        m_Close.interactable = active;
    }

    // Update is called once per frame
    void Update()
    {
        // One press acts once; like the close button, back() waits while the buttons are locked
        // (before the save, and while an interstitial shows).
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // An open popup takes the Escape press first.
            if (m_IsPopupActive)
            {
                m_IsPopupActive = false;
                m_PopupVideoReward.GetComponent<SPopups>().exitPopup(0);
            }
            else if (m_Close.interactable)
            {
                back();
            }
        }

        // The ad counts as finished once the manager no longer reports an interstitial as loaded;
        // variables are reset only then, just before the stored scene is pushed.
        if (m_IsInterstitialShow && !m_Manager.IsInterstitialLoad())
        {
            m_IsInterstitialShow = false;
            SPermanentGameVariables.GetInstance().resetVariables();
            SScenesManager.GetInstance().PushScene(m_SceneName);
        }
    }
}
