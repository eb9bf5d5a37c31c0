/*
 * Loads the game's scenes by name: a scene's name is its SceneNames or WorldType member's name.
 * One load at a time can be started ahead with its activation held until activeScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SScenesManager : MonoBehaviour
{
    private AsyncOperation m_AsyncOperation;

    private static SScenesManager instance = null;

    public static SScenesManager GetInstance()
    {
        if (instance == null)
        {
            GameObject Me = new GameObject("SScenesManager");
            DontDestroyOnLoad(Me);
            instance = Me.AddComponent<SScenesManager>();
        }
        return instance;
    }

    public void PushScene(SceneNames scene)
    {
        m_AsyncOperation = null;
        SceneManager.LoadScene(scene.ToString());
    }

    public void PushSceneAsync(SceneNames scene)
    {
        loadAsync(scene.ToString());
    }

    public void PushSceneAsync(WorldType world)
    {
        loadAsync(world.ToString());
    }

    private void loadAsync(string name)
    {
        m_AsyncOperation = SceneManager.LoadSceneAsync(name);
        m_AsyncOperation.allowSceneActivation = false;
    }

    /// <summary>
    /// Progress of the held load; 0 while there is none. A held load stops at 0.9.
    /// </summary>
    public float getAsyncProgress()
    {
        if (m_AsyncOperation == null)
            return 0f;
        return m_AsyncOperation.progress;
    }

    /// <summary>
    /// Lets the held load switch to its scene; the load is then no longer held.
    /// </summary>
    public void activeScene()
    {
        if (m_AsyncOperation == null)
            return;
        m_AsyncOperation.allowSceneActivation = true;
        m_AsyncOperation = null;
    }

    /// <summary>
    /// Ends the tutorial: no step is kept, and the main menu opens.
    /// </summary>
    public void finishTutorial()
    {
        SPermanentGameVariables.GetInstance().tutorial = 0;
        SPermanentGameVariables.GetInstance().tutorialStep = (int)TutorialStep.TS_NONE;
        PushScene(SceneNames.SN_MAINSCREEN);
    }
}
