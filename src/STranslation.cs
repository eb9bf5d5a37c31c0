/*
 * Fills the Text on this GameObject with the translated string for a key through
 * SUtils.getStringFromXml. At Start and on resetTranslate the key is m_NameProperty; setTranslate
 * uses another key until the next reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class STranslation : MonoBehaviour  
{
    [System.Serializable]
    public enum Scene
    {
        N_NONE =0,
        N_INTRO =1,
        N_MAIN=2,
        N_WORKSHOP=3,
        N_PLAY=4
    }

    [System.Serializable]
    public enum Nodes
    {
        N_SKILL = 0
    }

    [System.Serializable]
    public struct SceneValue
    {
        public Scene scene;
        public  string value;
    }

    [System.Serializable]
    public struct NodesValue
    {
        public Nodes node;
        public string value;
    }

    public string m_NameProperty; //value to translate in properties..

    public SceneValue m_Scene;
    public NodesValue[] m_Node;
  

	// Use this for initialization
	void Start ()
    {
        initTranslate();
	}

    void initTranslate()
    {
        
        Text ValueText = this.GetComponent<Text>();
        // The key is lowercased before the lookup, here and in setTranslate.
        SUtils.GetInstance().getStringFromXml(ValueText, m_NameProperty.ToLower());

    }

    public void resetTranslate()
    {
        initTranslate();
    }


    public void setTranslate( string name)
    {
        Text ValueText = this.GetComponent<Text>();
        SUtils.GetInstance().getStringFromXml(ValueText, name.ToLower());
    }
    

}
