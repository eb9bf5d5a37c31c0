/*
 * Previews an iTween easing family. Start spawns spheres and moves each one 50 units along x over
 * m_TimeToFinish, using the chosen loop type and its own ease curve, so the variants can be
 * compared side by side.
 */
using UnityEngine;
using System.Collections;

public class SItweenEasy : MonoBehaviour 
{
    /// <summary>
    /// Values are start indexes into NamesEase. Most families keep their in, out and in-out names
    /// in three consecutive slots, which is why the values step by three.
    /// </summary>
    public enum EaseType
    {
        ET_QUAD =0,
        ET_CUBIC = 3,
        ET_QUART =6,
        ET_QUINT=9,
        ET_SINE=12,
        ET_EXPO =15,
        ET_CIRC =18,
        ET_LINEAR=21,
        ET_SPRING=22,
        ET_BOUNCE=23,
        ET_BACK=26,
        ET_ELASTIC=29,
        ET_PUNCH=32
    }


    public enum LoopType
    {
        LT_NONE =0,
        LT_LOOP=1,
        LT_PINGPONG=2
    }


    
    public EaseType m_EaseType;
    public LoopType m_LoopType;
    public float m_TimeToFinish;


    GameObject[] m_ArrayGameObject;
    string[] NamesEase = {
	"easeInQuad","easeOutQuad", "easeInOutQuad", "easeInCubic","easeOutCubic","easeInOutCubic","easeInQuart","easeOutQuart","easeInOutQuart",
	"easeInQuint","easeOutQuint","easeInOutQuint","easeInSine","easeOutSine","easeInOutSine","easeInExpo","easeOutExpo","easeInOutExpo",
	"easeInCirc","easeOutCirc","easeInOutCirc","linear","spring","easeInBounce","easeOutBounce","easeInOutBounce",
	"easeInBack","easeOutBack","easeInOutBack","easeInElastic","easeOutElastic","easeInOutElastic","punch"
		
    };


    string[] NameLoop = { "none", "loop", "pingPong" };

	// Use this for initialization
	void Start () {
        int number = 0;
        // These three types get one sphere; every other type gets three, one per variant.
        if(m_EaseType ==EaseType.ET_LINEAR || m_EaseType== EaseType.ET_SPRING || m_EaseType ==EaseType.ET_PUNCH)
        {
            number = 1;
        }else
        {
            number = 3;
        }

        m_ArrayGameObject = new GameObject[ number ];
        for( int i =0;i< number;i++)
        {
            m_ArrayGameObject[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            // Rows sit 2 units apart starting at x -25, and MoveBy is relative, so each sphere
            // ends near x 25.
            m_ArrayGameObject[i].transform.position = new Vector3(-25f, i*2,10f);
            Hashtable hash = new Hashtable();
            hash.Add("x", 50f); hash.Add("time", m_TimeToFinish);hash.Add("looptype", NameLoop[(int)m_LoopType]);
            // The type value plus the row picks the curve: ET_CUBIC (3) gives easeInCubic,
            // easeOutCubic and easeInOutCubic for rows 0 to 2.
            hash.Add("easetype", NamesEase[(int)m_EaseType+i]);
            iTween.MoveBy(m_ArrayGameObject[i], hash);


            Debug.Log("Ease Type " + NamesEase[(int)m_EaseType +i] );
        }
	}

}
