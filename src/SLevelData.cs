/*
 * Holds tuning data set in the inspector: upgrade prices and amounts, photo money values, coin
 * packs, per-world bird lists and ranges, spawn timing, and per-bird sprites, speed and
 * percentage. It survives scene loads. Its getters read fixed arrays by index, and two of them
 * pick the row from the current world in SPermanentGameVariables.
 */
using UnityEngine;

public class SLevelData : MonoBehaviour 
{
    public int[] m_PowerUpCoins;
    
    public ImproveValues m_ValuesPowerup;


    public int m_GoodPhotoMoney ;
    public int m_BadPhotoMoney ;
    public int m_DoublePhotoMoney ;
    public int m_SubstractMoney;
    public int m_DistanceMoneyDivision;
    
    public IAPMoney[] m_IAPElements;

    public  levelData[] m_LevelData;
    

    public BirdCreate[] m_BirdsCreate;
    public BirdImage[] m_BirdsImage;

    [System.Serializable]
    public struct ImproveValues
    {
        public int velocity;
        public int weight;
        public int burner;
        public int camera;
       
    }

    [System.Serializable]
    public struct IAPMoney
    {
        public float money;
        public int coins;
    }

    [System.Serializable]
    public struct levelData
    {
        public int[] typeBirds;
        public Vector2 numberSubstract;
    }

    [System.Serializable]
    public struct BirdCreate
    {
        public float FirsSec;
        public float SecondSec;
    }

    [System.Serializable]
    public struct BirdImage
    {
        public int percentage;
        public float velocity;
        public int[] asset;
    }

    void Awake( )
    {
        // Keeps this object, and so these settings, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    public ImproveValues getPowerUpValues()
    {
        return m_ValuesPowerup;
    }

    public int getPowerUpCoins(int index )
    {
        // An index at or past the end returns 0 instead of throwing; a negative index still
        // throws.
        if (index < m_PowerUpCoins.Length)
            return m_PowerUpCoins[index];
        return 0;
    }

    /// <summary>
    /// There is no bounds check, so index must lie within m_IAPElements.
    /// </summary>
    public float getIAPPrice( int index )
    {
        return m_IAPElements[index].money;
    }

    public int getIAPCoins(int index)
    {
        return m_IAPElements[index].coins;
    }

    public int getGoodPhotoMoney()
    {
        return m_GoodPhotoMoney;
    }

    public int getBadPhotoMoney()
    {
        return m_BadPhotoMoney;
    }

    public int getDoublePhotoMoney()
    {
        return m_DoublePhotoMoney;
    }

    public int getSubstractMoney()
    {
        return m_SubstractMoney;
    }

    public int getDistanceDivision()
    {
        return m_DistanceMoneyDivision;
    }
    public Vector2 getRangeSubstract()
    {
        int row = 0;
        // Before the game is finished the row is the current world; afterwards the last world's row
        // is used, so m_LevelData needs a row for each of the five worlds.
        if(!SPermanentGameVariables.GetInstance().gameFinish )
        {
            row = (int)SPermanentGameVariables.GetInstance().world;
        }
        else
        {
            row = (int)WorldType.WT_SNOW;
        }
        return m_LevelData[row].numberSubstract;
    }

    public int[] getNumberBirds()
    {
        // Unlike getRangeSubstract, this row follows the world even after the game is finished.
        int world = (int)SPermanentGameVariables.GetInstance().world;
        return m_LevelData[world].typeBirds;
    }

    public Vector2 getRangeLaunchBirds(int index)
    {
        return new Vector2(m_BirdsCreate[index].FirsSec, m_BirdsCreate[index].SecondSec);
    }

    public int[] getSpriteBirdRarity(int index)
    {
        return m_BirdsImage[index].asset;
    }

    public float getVelocityBird(int index)
    {
        return m_BirdsImage[index].velocity;
    }

    public int[] getPercentageBirds()
    {
        // Copies the percentages in the same order as m_BirdsImage, so index i matches the other
        // per-bird getters. An empty array gives an empty result.
        int[] numbers = new int[m_BirdsImage.Length];
        for (int i = 0; i < m_BirdsImage.Length; i++ )
        {
            numbers[i] = m_BirdsImage[i].percentage;
        }
        return numbers;
    }



}
