/*
 * Plays the loading transition into the current world. It picks the landscape, bar and background
 * sprites and the world name by world index, slides the landscape across, fades the name in,
 * starts the world's music and begins loading the world scene in the background. After
 * m_TimeTransition it polls the load and, once it is far enough along, fades out and activates the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class STransitionScene : MonoBehaviour
{
    public float m_TimeTransition = 2f;//time to finalize transition
    public float m_TimeFadeText = 2f;//time to finalize fade to text

    /// <summary>
    /// Translation keys for the world names, indexed by the integer value of the world type.
    /// </summary>
    private string[] m_NameWorld = new string[] { "pocoyoworld", "islandsworld", "forestworld", "desertworld", "snowworld" };
    public Sprite[] m_SprLandscape;
    public Sprite[] m_SprBar;
    public Sprite[] m_SprBackground;
    public GameObject m_Landscape;
    public GameObject m_Bar;
    public GameObject m_Background;
    public GameObject m_FadeTo;
    public float m_FadeTime;

    private AsyncOperation m_OperationAsync;

    // Use this for initialization
    void Start()
    {
        int world = (int)SPermanentGameVariables.GetInstance().world;
        // The landscape moves from its editor position to its mirror in x: it is set there so the
        // world position of the mirror can be read, then put back, and the tween moves it from there
        // to that mirrored point.
        Vector3 startPosition = m_Landscape.transform.localPosition;
        m_Landscape.transform.localPosition = new Vector3(m_Landscape.transform.localPosition.x * -1, m_Landscape.transform.localPosition.y, m_Landscape.transform.localPosition.z);
        Vector3 mirroredPosition = m_Landscape.transform.position;
        m_Landscape.transform.localPosition = startPosition;
        STweenManager.GetInstance().iTweenMoveTo(m_Landscape, mirroredPosition, m_TimeTransition, 0.0f, "linear");

        m_Landscape.GetComponent<Image>().sprite = m_SprLandscape[world];
        m_Bar.GetComponent<Image>().sprite = m_SprBar[world];
        m_Background.GetComponent<Image>().sprite = m_SprBackground[world];

        Text childText = m_Bar.GetComponentInChildren<Text>();
        childText.GetComponent<STranslation>().setTranslate(getNameWorld(world));

        // Fades the world name from transparent to opaque over m_TimeFadeText.
        STweenManager.GetInstance().iTweenFadeTo(childText.gameObject, 0, 1f, m_TimeFadeText);

        WorldType type = SPermanentGameVariables.GetInstance().world;
        // Loading runs while the landscape slides; fadeTo later checks how far it has got.
        SScenesManager.GetInstance().PushSceneAsync(type);
        playBackgroundMusic(type);
        Invoke("fadeTo",m_TimeTransition  );
    }

    private void playBackgroundMusic(WorldType world)
    {
        SSoundManager manager = SSoundManager.GetInstance();
        // Music is stopped first, so a world type with no case below is left silent.
        manager.stopMusic();
        switch (world)
        {
            case WorldType.WT_POCOYOWORLD:
                manager.playMusic(TypeSound.TS_WORLD);
                break;
            case WorldType.WT_DESERT:
                manager.playMusic(TypeSound.TS_DESERT);
                break;
            case WorldType.WT_FOREST:
                manager.playMusic(TypeSound.TS_FOREST);
                break;
            case WorldType.WT_ISLANDS:
                manager.playMusic(TypeSound.TS_ISLANDS);
                break;
            case WorldType.WT_SNOW:
                manager.playMusic(TypeSound.TS_SNOW);
                break;
        }
    }

    private string getNameWorld(int world)
    {
        return m_NameWorld[world];
    }

    private void activeScene()
    {
        SScenesManager.GetInstance().activeScene();
    }

    private void fadeTo()
    {
        // A progress of 0.9 is treated as ready; below that the check repeats every half
        // transition time, so with 2 seconds it runs at 2, 3, 4 seconds and so on.
        if (SScenesManager.GetInstance().getAsyncProgress() >= 0.9f)
        {
            STweenManager.GetInstance().iTweenFadeTo(m_FadeTo, 0f, 1f, m_FadeTime);
            // The scene is activated only after the fade has had m_FadeTime to finish.
            Invoke("activeScene", m_FadeTime);
        }
        else
        {
            Invoke("fadeTo", m_TimeTransition / 2);
        }
    }


}
