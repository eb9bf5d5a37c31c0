/*
 * Stand-in for the OneSignal push-notification plug-in: it keeps and logs the settings it is
 * given; no notification ever arrives.
 */
using UnityEngine;

/// <summary>
/// Settings and calls are only stored in static fields and logged. Unlike the OneSignal SDK,
/// EndInit contacts no service, so the HandleNotificationOpened handler is never called.
/// </summary>
public class OSNotificationOpenedResult
{
}

public static class OneSignal
{
    public enum OSInFocusDisplayOption { None }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public class Builder
    {
        internal string m_AppId;
        internal string m_ProjectNumber;
        internal OSInFocusDisplayOption m_InFocusDisplaying;
        internal NotificationOpened m_NotificationOpened;

        public Builder InFocusDisplaying(OSInFocusDisplayOption option)
        {
            m_InFocusDisplaying = option;
            return this;
        }

        public Builder HandleNotificationOpened(NotificationOpened handler)
        {
            m_NotificationOpened = handler;
            return this;
        }

        public void EndInit()
        {
            s_Settings = this;
            Debug.Log("OneSignal: init " + m_AppId + " / " + m_ProjectNumber + ", in focus " + m_InFocusDisplaying);
        }
    }

    internal static Builder s_Settings;
    internal static bool s_Registered, s_Vibrate, s_Sound;

    public static Builder StartInit(string appId, string googleProjectNumber)
    {
        return new Builder { m_AppId = appId, m_ProjectNumber = googleProjectNumber };
    }

    public static void RegisterForPushNotifications()
    {
        s_Registered = true;
        Debug.Log("OneSignal: registered for push notifications");
    }

    public static void EnableVibrate(bool enable)
    {
        s_Vibrate = enable;
        Debug.Log("OneSignal: vibrate " + enable);
    }

    public static void EnableSound(bool enable)
    {
        s_Sound = enable;
        Debug.Log("OneSignal: sound " + enable);
    }
}
