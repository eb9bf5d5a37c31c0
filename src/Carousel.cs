using UnityEngine;
using System.Collections;

enum CarouselSide{ CS_RIGHT = -1, CS_LEFT = 1 };

public class Carousel : MonoBehaviour 
{
	private const float m_DistanceBetweenElements = 0.5f;


	public GameObject[] m_Ballons;
	
	public float m_TimeTransition;

	public bool m_StartFirstElement;

	public bool m_OnlyOneElement;

	private Vector3[] m_ScaleCarousel;
	
	private Vector3[] m_PositionCarousel;
	
	private int[] m_IdCarousel;

	private int m_CenterElement;

	
	// Use this for initialization
	void Start () 
	{
		//We create a dictionary with the scale of each element
		m_ScaleCarousel = new Vector3[m_Ballons.Length];
		
		//We create a dictionary with the position of each element
		m_PositionCarousel = new Vector3[m_Ballons.Length];
		
		//We create a dictionary with the id position inside the carousel
		m_IdCarousel = new int[m_Ballons.Length];
		
		initialize();

	}


	void initialize()
	{
		//We get the number of elements
		int elems = m_Ballons.Length;

		int centerElem = elems/2;

		m_CenterElement = centerElem + (elems%2 > 0 ? 1 : 0);

		//We get a apporx width of element
		float width = m_Ballons[0].GetComponent<Renderer>().bounds.size.x;
		
		//For each element
		for(int i = 0; i < m_Ballons.Length; i++)
		{
			//We take the actual size of the element and multiply with the scale
			Vector3 size = m_Ballons[i].transform.localScale;
			
			//We calculate the position of the element in proportion with the index. 
			float prop = (float)(centerElem - Mathf.Abs(centerElem-i)) / centerElem;
			
			//We change the scale of the element
			m_Ballons[i].transform.localScale = new Vector3(size.x * prop, 
			                                                size.y * prop, 
			                                                size.z * prop);
			
			//We change the position of the element
			float xPos = (width*(centerElem - i) + m_DistanceBetweenElements*(centerElem - i));
			m_Ballons[i].transform.position = new Vector3(-1*xPos, 0f, 0f);
			
			//Save the scale and position
			m_ScaleCarousel[i] = m_Ballons[i].transform.localScale;
			m_PositionCarousel[i] = m_Ballons[i].transform.position;
			m_IdCarousel[i] = i;
		}
		
		if(m_OnlyOneElement)
		{
			for(int i = 0; i < m_Ballons.Length; i++)
			{
				Vector3 originalscale = m_Ballons[i].transform.localScale;
				
				float prop = ((centerElem-i) == 0 ? 1 : 0);
				m_ScaleCarousel[i] = new Vector3(originalscale.x * prop,
				                                 originalscale.y * prop, 
				                                 originalscale.z * prop);
				
				m_Ballons[i].transform.localScale = m_ScaleCarousel[i];
			}
		}

		if(m_StartFirstElement)
		{
			for(int i = 0; i < m_Ballons.Length; i++)
			{
				m_IdCarousel[i] = m_IdCarousel[i] + (m_CenterElement-1);
				int index = Mathf.Min(m_IdCarousel[i], m_Ballons.Length-1);
				index = Mathf.Max(index, 0);
				
				//We change the scale and the position of the object
				m_Ballons[i].transform.localScale = m_ScaleCarousel[index];
				m_Ballons[i].transform.position = m_PositionCarousel[index];
			}
			m_CenterElement = 1;
		}
	}

	private void moveCarousel(CarouselSide side)
	{
		if(((side == CarouselSide.CS_RIGHT && m_CenterElement > 1) || 
		    (side == CarouselSide.CS_LEFT && m_CenterElement < m_Ballons.Length)))
		{
		m_CenterElement = m_CenterElement + (int)side;

		for(int i = 0; i < m_Ballons.Length; i++)
		{
			//Change the position index in the dictionary
			m_IdCarousel[i] = m_IdCarousel[i] - (int)side;
			
			int index = Mathf.Min(m_IdCarousel[i], m_Ballons.Length-1);
			index = Mathf.Max(index, 0);
			
			//We add the animation to the object "x"
			Hashtable posTable = new Hashtable();
			posTable.Add("x", m_PositionCarousel[index].x);
			posTable.Add("time", m_TimeTransition);
			
			//We add the animation to the object scale
			Hashtable scaleTable = new Hashtable();
			scaleTable.Add("scale", m_ScaleCarousel[index]);
			scaleTable.Add("time", m_TimeTransition);
			iTween.MoveTo(m_Ballons[i], posTable);
			iTween.ScaleTo(m_Ballons[i], scaleTable);
		}
		}
	}

	public void left()
	{
		moveCarousel(CarouselSide.CS_LEFT);
	}

	public void right()
	{
		moveCarousel(CarouselSide.CS_RIGHT);
	}

}
