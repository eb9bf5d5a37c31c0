/*
 * Counts the distance of a run and shows it both as a number and as a balloon marker on a bar that
 * spans one world, with a second marker for the saved record. initBarMenu must run first, since it
 * fetches the play variables and bar width that setRecord and setDistance use. After
 * startCountDistance is set, Update adds velocity times frame time each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SMenuBarGame : MonoBehaviour {

	//-----------------------------
    //			MEMBERS			   --
    //-----------------------------
	private float m_BarWidth = 660f;
	public	Text							m_Distance;
	public	GameObject						m_Record;
	public	GameObject						m_Balloon;
	private float							m_Velocity;
	private float							m_FDistance;
	private bool							m_IsStart;
	private int 							m_NumPrefabs;
	private float							m_InitialPosition;
	private int								m_SizePrefab;
	private SPlayVariables					m_Variables;

	public void initBarMenu(){
		m_Variables = FindObjectOfType<SPlayVariables>();
		m_SizePrefab = m_Variables.getWidthPrefab ();
		m_Velocity = SPermanentGameVariables.GetInstance().velocityUpgrade;
		m_NumPrefabs = m_Variables.m_NumberPrefabPerWorld;
		m_InitialPosition = m_Balloon.transform.localPosition.x;
		m_Record.SetActive (false);
		// The bar width comes from the bardistance child less 40, replacing the 660 default.
		m_BarWidth = this.transform.Find ("bardistance").GetComponent<RectTransform> ().rect.width - 40f;
		if (SPermanentGameVariables.GetInstance ().tutorial == 0) {
			this.setRecord (SGamePackageSave.GetInstance().record);
		}
	}

	public int getDistance(){
		return (int)this.m_FDistance;
	}
		
	public void setRecord(int distance){
		if(distance > 0){
			int startMeters = m_Variables.getDistanceBalloon();
			int recordWorld = 0;
			// The world index is record / world length, with 900 added for every world except the
			// first, less the five worlds of the first pass once the game is finished. Example:
			// prefab 100, 10 prefabs, record 2500 in the forest gives (2500+900)/1000 = 3.
			if (SPermanentGameVariables.GetInstance ().world == WorldType.WT_POCOYOWORLD && !SPermanentGameVariables.GetInstance ().gameFinish) {
				recordWorld = distance / (m_SizePrefab * m_NumPrefabs);
			} else {
				recordWorld = (distance + 900) / (m_SizePrefab * m_NumPrefabs) - (SPermanentGameVariables.GetInstance ().gameFinish ? 5 : 0);
			}
			int distanceToRecord = distance - startMeters;

			int distanceBar = 0;
			if ((int)SPermanentGameVariables.GetInstance ().world == recordWorld) {
				// Integer division: bar 620, prefab 100, 10 prefabs and 500 meters to the record
				// give 500*620/1000 = 310. A record in another world pins the mark at the bar's
				// end.
				distanceBar = distanceToRecord * (int)m_BarWidth / (m_SizePrefab * m_NumPrefabs);
			} else {
				distanceBar = (int)m_BarWidth;
			}

			m_Record.SetActive (true);
			// The offset is added to the current position, so each call moves the mark further.
			m_Record.transform.localPosition = new Vector3(m_Record.transform.localPosition.x + distanceBar , m_Record.transform.localPosition.y, m_Record.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Replaces the running total; Update keeps adding to this value.
	/// </summary>
	public void setDistanceBetweenWorlds(float distance){
		this.m_FDistance = distance;
	}

	private void setDistance(float distance){
		m_Distance.text = ((int)distance).ToString();
		int startMeters = m_Variables.getDistanceBalloon();
		float distanceInWorld = distance - startMeters;
		// The balloon only moves after the first 10 units of the world. Its x is set from the
		// start position, not added, so with bar 620, prefab 100, 10 prefabs and 250 units in, it
		// sits 155 from the start.
		if (distanceInWorld > 10f) {	
			float distanceBar = distanceInWorld * m_BarWidth / (m_SizePrefab * m_NumPrefabs);
			m_Balloon.transform.localPosition = new Vector3 (m_InitialPosition + distanceBar, m_Balloon.transform.localPosition.y, m_Balloon.transform.localPosition.z);
		}
	}

	public bool startCountDistance{
		set{ this.m_IsStart = value; }
		get{ return this.m_IsStart;  }
	}


	void Update () {
		if (m_IsStart) {
			m_FDistance += Time.deltaTime * m_Velocity;
			this.setDistance(m_FDistance);
		}
	}
}
