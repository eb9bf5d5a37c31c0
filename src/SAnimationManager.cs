/*
 * Starts, pauses and resumes animations through the object's AnimationAsset. A state plays the
 * clip named after it (AnimationState.AS_BALLOON_UP plays clip "AS_BALLOON_UP").
 */
using UnityEngine;

public class SAnimationManager : MonoBehaviour
{
    private static SAnimationManager instance = null;

    public static SAnimationManager GetInstance()
    {
        if (instance == null)
        {
            GameObject Me = new GameObject("SAnimationManager");
            DontDestroyOnLoad(Me);
            instance = Me.AddComponent<SAnimationManager>();
        }
        return instance;
    }

    /// <summary>
    /// With complete set, the clip's end calls method on parent with the state.
    /// </summary>
    public void startAnimation(AnimationState state, GameObject target, float delay, bool complete, GameObject parent = null, string method = "")
    {
        target.GetComponent<AnimationAsset>().startAnimation(state.ToString(), delay, state, complete, parent, method);
    }

    public void pauseAnimation(GameObject target)
    {
        target.GetComponent<AnimationAsset>().pauseAnimation();
    }

    public void resumeAnimation(GameObject target)
    {
        target.GetComponent<AnimationAsset>().resumeAnimation();
    }
}
