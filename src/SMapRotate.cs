/*
 * Animates a progress map. startMovement spins m_Map around z by an angle derived from the
 * distance and loops the clouds endlessly, and from then on Update drops a dot every
 * m_CreatePoints degrees of map turn. stopMovement halts both tweens, restores the saved rotations
 * and destroys the dots, so the map can run again. Call setDistanceGame before startMovement so
 * the spin uses the current distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SMapRotate : MonoBehaviour
{
    private const int m_DegreesPerZone = 72;

    public GameObject m_Map;
    public GameObject m_Clouds;
    public GameObject m_Points;

    public int m_DistancePerZone = 1000;
    public int m_DistanceGame;
    public float m_SpeedMap;
    public float m_SpeedClouds;
    public float m_CreatePoints = 7f;

    private float m_DegreesTotal;
    private float m_LastPointAngle;
    private bool m_IsActive;
    private List<GameObject> m_ListPoints;

    private Quaternion m_MapRotationInit;
    private Quaternion m_CloudsRotationInit;

    // Use this for initialization
    void Start()
    {
        m_ListPoints = new List<GameObject>();

        m_MapRotationInit = m_Map.transform.rotation;
        m_CloudsRotationInit = m_Clouds.transform.rotation;

        // The integer arithmetic truncates before the result is stored: distance 1100 gives 2000 *
        // 72 / 1000 = 144 degrees, and distance 0 gives 64800 / 1000 = 64.
        m_DegreesTotal = (m_DistanceGame + 900) * m_DegreesPerZone / m_DistancePerZone;
    }

    public void setDistanceGame(int distance)
    {
        Debug.Log("Distance Record " + distance);
        m_DistanceGame = distance ;
        m_DegreesTotal = (m_DistanceGame + 900) * m_DegreesPerZone / m_DistancePerZone;
    }

    public void startMovement()
    {
        Debug.Log("start map");
        Hashtable hash = new Hashtable();
        hash.Add("z", m_DegreesTotal);
        hash.Add("speed", m_SpeedMap );
        hash.Add("easetype", iTween.EaseType.easeOutSine);
        iTween.RotateAdd(m_Map, hash);

        cloudsMovement();

        m_IsActive = true;
    }

    void cloudsMovement()
    {
        Hashtable hash = new Hashtable();
        hash.Add("z", 1000f);
        hash.Add("time", 60f);
        hash.Add("easetype", iTween.EaseType.linear);
        // Each finished 60-second turn calls onCompleteClouds, which starts another one, so the
        // clouds keep turning until stopMovement.
        hash.Add("oncomplete", "onCompleteClouds");
        hash.Add("oncompletetarget", this.gameObject);
        iTween.RotateAdd(m_Clouds, hash);
    }
    public void onCompleteClouds()
    {
        cloudsMovement();
        
    }

    public void stopMovement()
    {
        Debug.Log("stop map");
        iTween.Stop(m_Map);
        iTween.Stop(m_Clouds);
        m_Map.transform.rotation = m_MapRotationInit;

        m_Clouds.transform.rotation = m_CloudsRotationInit;


        // Resetting the last mark lets dots restart from the restored angle on the next run.
        m_LastPointAngle = 0;


        if (m_ListPoints != null)
        {
            for (int i = 0; i < m_ListPoints.Count; i++)
            {
                Destroy(m_ListPoints[i]);
            }
            m_ListPoints.Clear();
        }
    }

    void paintPoints()
    {
        GameObject point = GameObject.Instantiate(m_Points);
        // Each dot is parented to the map, so it turns with it and the dots trace the path
        // covered.
        point.transform.SetParent(m_Map.transform);
        point.transform.position = m_Points.transform.position;
        point.transform.localScale = m_Points.transform.localScale;
        point.GetComponent<Image>().enabled = true;
        m_ListPoints.Add(point);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IsActive )
        {
           
            // Compares the map's current euler z with the angle at the last dot, across the wrap
            // at 360: with m_CreatePoints 7, dots appear at about 7, 14 and 21 degrees.
            if ((m_Map.transform.rotation.eulerAngles.z - m_LastPointAngle + 360f) % 360f >= m_CreatePoints)
            {
                m_LastPointAngle = m_Map.transform.rotation.eulerAngles.z;
                paintPoints();
            }
        }
        
    }
}
