/*
 * Keeps game-wide state in one lazily created object that survives scene loads: run statistics,
 * photographed bird names, world, camera and balloon pose, upgrades and tutorial progress.
 * GetInstance builds the object on first use, and other scripts read and write through its
 * properties. resetVariables clears the per-run values, while the upgrades, burner levels,
 * tutorial values and the camera and balloon poses carry over.
 */
using UnityEngine;

using System.Collections.Generic;

public class SPermanentGameVariables : MonoBehaviour
{
    private int m_Distance;

    private int m_GoodPhoto;
    private int m_RegularPhoto;
    private int m_DoublePhoto;
    private int m_TriplePhoto;
    private int m_NumberSubstracts;
    private int m_Money;

    /// <summary>
    /// Names of photographed birds, kept free of duplicates by setNamePhoto.
    /// </summary>
    private List<string> m_ListBirdsPhotographer;

    private WorldType     m_World;

    private Vector3 m_CameraPosition;
    private Quaternion m_CameraRotation;
    private Vector3 m_BalloonPosition;

    private float m_TimeToPlay;

    private int m_WeightUpgrade;
    private float m_VelocityUpgrade;
    private int m_CameraUpgrade;
    private int m_BurnerUpgrade;
    private bool m_IsBurnerUsed;

    private int  m_IsTutorialActive;
    private int  m_TutorialStep;

    private bool m_GameFinish;

    private static SPermanentGameVariables instance = null;

    /// <summary>
    /// The first call creates a GameObject marked DontDestroyOnLoad, so the component persists
    /// across scene changes; later calls return that same component.
    /// </summary>
    public static SPermanentGameVariables GetInstance()
    {
        if (instance == null)
        {
            GameObject Me = new GameObject("SPermanentGameVariables");
            DontDestroyOnLoad(Me);
            instance = Me.AddComponent<SPermanentGameVariables>();
            // Creates the photo list so setNamePhoto works before any resetVariables call.
            instance.startClass();
        }
        return instance;
    }

    private void startClass()
    {
        m_ListBirdsPhotographer = new List<string>();
    }

    public void resetVariables()
    {
        m_Distance = 0;

        m_GoodPhoto = 0;
        m_RegularPhoto = 0;
        m_DoublePhoto = 0;
        m_TriplePhoto = 0;
        m_NumberSubstracts = 0;
        m_Money = 0;

        // A new list is assigned rather than the old one being cleared, so a list already returned
        // by getNamesPhotos keeps its old names.
        m_ListBirdsPhotographer = new List<string>();

        m_World = WorldType.WT_POCOYOWORLD;

        m_TimeToPlay = 0.0f;

        m_GameFinish = false;

        m_IsBurnerUsed = false;
    }

    public int weightUpgrade
    {
        get { return m_WeightUpgrade; }
        set { m_WeightUpgrade = value; }
    }

    public float velocityUpgrade
    {
        get { return m_VelocityUpgrade; }
        set { m_VelocityUpgrade = value; }
    }

    public int cameraUpgrade
    {
        get { return m_CameraUpgrade; }
        set { m_CameraUpgrade = value; }
    }

    public int burnerUpgrade
    {
        get { return m_BurnerUpgrade; }
        set { m_BurnerUpgrade = value; }
    }

    public bool isBurnerUsed
    {
        get { return m_IsBurnerUsed; }
        set { m_IsBurnerUsed = value; }
    }

    public bool gameFinish
    {
        get { return m_GameFinish; }
        set { m_GameFinish = value; }
    }

    public int distance
    {
        get { return m_Distance; }
        set { m_Distance = value; }
    }

    public Vector3 cameraPosition
    {
        get { return m_CameraPosition; }
        set { m_CameraPosition = value; }
    }

    public Quaternion cameraRotation
    {
        get { return m_CameraRotation; }
        set { m_CameraRotation = value; }
    }

    public Vector3 balloonPosition
    {
        get { return m_BalloonPosition; }
        set { m_BalloonPosition = value; }
    }

    /// <summary>
    /// Adds a name only if absent; adding the same name twice leaves one entry.
    /// </summary>
    public void setNamePhoto(string photo)
    {
        if (!m_ListBirdsPhotographer.Contains(photo))
            m_ListBirdsPhotographer.Add(photo);
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by callers alter the saved names until the
    /// next resetVariables.
    /// </summary>
    public List<string> getNamesPhotos()
    {
        return m_ListBirdsPhotographer;
    }

    public float timeToPlay
    {
        get { return m_TimeToPlay; }
        set { m_TimeToPlay = value; }
    }

    public int goodPhoto
    {
        get { return m_GoodPhoto; }
        set { m_GoodPhoto = value; }
    }

    public int regularPhoto
    {
        get { return m_RegularPhoto; }
        set { m_RegularPhoto = value; }
    }

    public int doublePhoto
    {
        get { return m_DoublePhoto; }
        set { m_DoublePhoto = value; }
    }

    public int triplePhoto
    {
        get { return m_TriplePhoto; }
        set { m_TriplePhoto = value; }
    }

    public int substracts
    {
        get { return m_NumberSubstracts; }
        set { m_NumberSubstracts = value; }
    }

    public int money
    {
        get { return m_Money; }
        set { m_Money = value; }
    }

    public WorldType world
    {
        get { return m_World; }
        set
        {
            // Values of 5 or above fall back to WT_POCOYOWORLD; lower values, including negative
            // ones cast to the enum, are stored as given.
            if ((int)value >= 5)
                m_World = WorldType.WT_POCOYOWORLD;
            else
                m_World = value;
        }
    }

    /// <summary>
    /// Stored as an int; SMenuSubstractGame treats any value above zero as tutorial mode.
    /// </summary>
    public int tutorial
    {
        get { return m_IsTutorialActive; }
        set { m_IsTutorialActive = value; }
    }

    public int tutorialStep
    {
        get { return m_TutorialStep; }
        set { m_TutorialStep = value; }
    }
}
