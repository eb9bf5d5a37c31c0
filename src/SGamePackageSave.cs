/*
 * Holds the player's profile in one lazily created shared instance: money, record, upgrade levels,
 * tutorial and purchase flags, language and collected bird names. Callers read and write it
 * through GetInstance, and a loaded profile replaces the shared one through setSave.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;

[System.Serializable]
public class SGamePackageSave
{
    private int m_Money = 0;
    private int m_Record = 0;
    private List<string> m_ListBirds = new List<string>();
    private int m_VelocityImprove = 0;
    private int m_WeightImprove = 0;
    private int m_BurnerImprove = 0;
    private int m_CameraImprove = 0;
    private bool m_ProgressTutorial = false;
    private bool m_IsGameBought = false;
    private int m_Language = 0;
      
    private static SGamePackageSave current  =null;


    public static SGamePackageSave GetInstance  ()
    {
        if(current == null)
        {
            current = new SGamePackageSave();
        }
        return current;   
    }

    /// <summary>
    /// Swaps the static instance, so any instance can replace the profile that every later
    /// GetInstance call returns.
    /// </summary>
    public void setSave ( SGamePackageSave save )
    {
        current = save;
    }

    public bool gameBought
    {
        get { return m_IsGameBought; }
        set { m_IsGameBought = value; }
    }

    public int language
    {
        get { return m_Language; }
        set { m_Language = value; }
    }

    public int money
    {
        get { return m_Money; }
        set { m_Money = value; }
    }

    public bool tutorial
    {
        get { return m_ProgressTutorial; }
        set { m_ProgressTutorial = value; }

    }

    public int record
    {
        get { return m_Record; }
        set { m_Record = value; }
    }

    public int velocity
    {
        get { return m_VelocityImprove; }
        set { m_VelocityImprove = value; }
    }

    public int weight
    {
        get { return m_WeightImprove; }
        set { m_WeightImprove = value; }
    }

    public int burner
    {
        get { return m_BurnerImprove; }
        set { m_BurnerImprove = value; }
    }

    public int camera
    {
        get { return m_CameraImprove; }
        set { m_CameraImprove = value; }
    }


    /// <summary>
    /// Returns the live list, so changes made by the caller alter the profile directly.
    /// </summary>
    public List<string> getBirds()
    {
        return m_ListBirds;
    }

    /// <summary>
    /// Merges without duplicates, including repeats inside birds: [A] plus [A, B, B] yields [A, B].
    /// A null list throws on birds.Count.
    /// </summary>
    public void setBirds( List<string> birds)
    {
        for (int i = 0; i < birds.Count; i++)
        {
            if (!m_ListBirds.Contains( birds[i] ) )
            {
                m_ListBirds.Add(birds[i]);
            }
        }
    }
    
    
}
