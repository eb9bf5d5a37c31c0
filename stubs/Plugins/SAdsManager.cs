/*
 * Stand-in for the ad service the scripts call (banner, interstitial, reward video). Loads
 * succeed at once and every ad shown is only logged. A shown interstitial stays loaded until it
 * closes m_InterstitialTime later; a shown video grants its reward at once. Either must then be
 * loaded again.
 */
using UnityEngine;

public enum AdsPosition
{
    Top
}

public class SAdsManager : MonoBehaviour
{
    // The ad network's reward setting, handed to the reward method as { type, amount }.
    public string m_RewardType = "coins";
    public int m_RewardAmount = 50;
    public float m_InterstitialTime = 1.0f;

    private bool m_IsInterstitialLoaded;
    private bool m_IsVideoRewardLoaded;

    private static SAdsManager instance;

    public static SAdsManager GetInstance()
    {
        if (instance == null)
        {
            GameObject Me = new GameObject("SAdsManager");
            DontDestroyOnLoad(Me);
            instance = Me.AddComponent<SAdsManager>();
        }
        return instance;
    }

    public void LoadBanner(AdsPosition position)
    {
        Debug.Log("Ads: banner shown at " + position);
    }

    public void HideBanner()
    {
        Debug.Log("Ads: banner hidden");
    }

    public void LoadInterstitial()
    {
        m_IsInterstitialLoaded = true;
    }

    public bool IsInterstitialLoad()
    {
        return m_IsInterstitialLoaded;
    }

    public void ShowInterstitial()
    {
        if (m_IsInterstitialLoaded)
        {
            Debug.Log("Ads: interstitial shown");
            Invoke("closeInterstitial", m_InterstitialTime);
        }
    }

    private void closeInterstitial()
    {
        m_IsInterstitialLoaded = false;
        Debug.Log("Ads: interstitial closed");
    }

    public void LoadVideoReward()
    {
        m_IsVideoRewardLoaded = true;
    }

    public bool IsVideoRewardLoaded()
    {
        return m_IsVideoRewardLoaded;
    }

    public void ShowRewardBasedVideo(GameObject target, string method)
    {
        if (m_IsVideoRewardLoaded)
        {
            m_IsVideoRewardLoaded = false;
            Debug.Log("Ads: reward video shown, reward " + m_RewardAmount + " " + m_RewardType);
            target.SendMessage(method, new object[] { m_RewardType, m_RewardAmount });
        }
    }
}
