/*
 * One upgradable skill slot in the workshop: it shows the icon for its current level and the price
 * of the next one, and a purchase raises the level and writes it into the matching save field
 * before saving.
 */
using UnityEngine;
using UnityEngine.UI;

public class SSkillsGame : MonoBehaviour 
{
    [System.Serializable]
    public enum Skills
    {
        S_NONE = 0,
        S_VELOCITY = 1,
        S_WEIGHT = 2,
        S_BURNER = 3,
        S_CAMERA = 4,
    }

    public Sprite[] m_ArrayImages;
    public Skills m_Skill;

    private Image m_Icon;
    private Text m_Price;
    private int m_Level;
    private SLevelData m_LevelData;

	void Awake () 
    {
        m_Icon = transform.FindChild("Icon").GetComponent<Image>();
        m_Price = transform.Find("PriceBox").Find("Price").GetComponent<Text>();
        m_LevelData = FindObjectOfType<SLevelData>();
    }
	// Use this for initialization
	void Start () 
    {
	
	}

    public void setLevel(int level)
    {
        // m_ArrayImages holds one sprite per level, and its last index is the top level. With four
        // sprites, levels 0 to 2 show a price, level 3 hides the price box, and higher levels
        // change nothing.
        if (level < m_ArrayImages.Length-1)
        {
            m_Level = level;
            setImage();
            setPrice();
        }
        else if(level == m_ArrayImages.Length-1)
        {
            m_Level = level;
            setImage();
            transform.Find("PriceBox").gameObject.SetActive(false);
        }
    }

    public void buyElement()
    {
        m_Level++;
        setLevel(m_Level);
        saveSkill();
    }

    private void setImage()
    {
        m_Icon.sprite = m_ArrayImages[m_Level];
    }

    private void setPrice()
    {
        int price = m_LevelData.getPowerUpCoins(m_Level);
        // A price of zero or less leaves the previous text in place.
        if (price > 0)
        {
            m_Price.text = price.ToString();
        }
    }

    public int getPrice()
    {
        return int.Parse(m_Price.text);
    }

    private void saveSkill()
    {
        SGamePackageSave data = SGamePackageSave.GetInstance();
        // S_NONE matches no case, so only the save runs.
        switch(m_Skill)
        {
            case Skills.S_VELOCITY:
                data.velocity = m_Level;
                break;
            case Skills.S_WEIGHT:
                data.weight = m_Level;
                break;
            case Skills.S_BURNER:
                data.burner = m_Level;
                break;
            case Skills.S_CAMERA:
                data.camera = m_Level;
                break;
        }
        SSaveLoad.save();
    }

}
