/*
 * Boots the game from its first scene: Start loads saved progress, calls each manager's
 * GetInstance, starts analytics and push notifications, then schedules the switch to the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SIntro : MonoBehaviour
{
    private const float m_TimeToChangeScreen = 0.0f;

    public Image m_ImgNextBackground;

    void Awake()
    {
        // A value of 2 makes Unity present every second vertical blank, which halves the display's
        // refresh rate.
        QualitySettings.vSyncCount = 2;
    }

    // Use this for initialization
    void Start()
    {
        initManagers();
        InitializeFirebaseAnalytics();
        InitializeOneSignal();
        SetMainMenu();
    }

    void initManagers()
    {
        // Saved progress loads before any manager's GetInstance runs.
        SSaveLoad.load();
        SAdsManager.GetInstance();
        SNativeMethods.GetInstance();
        iTween.Init(gameObject);
        STweenManager.GetInstance();
        SAnimationManager.GetInstance();
        SScenesManager.GetInstance();
        SSoundManager.GetInstance();
        SUtils.GetInstance();
        SInvokeManager.GetInstance();
    }

    void InitializeOneSignal()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID","YOUR_GOOGLE_PROJECT_NUMBER")
            .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();

        OneSignal.RegisterForPushNotifications();

        OneSignal.EnableVibrate(true);
        OneSignal.EnableSound(true);
    }



    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
       

    }

    void InitializeFirebaseAnalytics()
    {
        SNativeMethods.GetInstance().initFirebaseAnalytics();
    }

    void SetMainMenu()
    {
        // Invoke looks up changeScene by its string name, so renaming that method breaks this call
        // without a compile error.
        Invoke("changeScene", m_TimeToChangeScreen);
    }

    void changeScene()
    {
        SScenesManager.GetInstance().PushScene(SceneNames.SN_MAINSCREEN);
    }
}
