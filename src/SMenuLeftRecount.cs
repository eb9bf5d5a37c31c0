/*
 * Shows the run's distance and the best record on the results screen. When the run beats the
 * record, it raises a hidden mark back to its place with a spring tween, spins its stars on
 * completion, and writes the new record to the save package.
 */
using UnityEngine;
using UnityEngine.UI;

public class SMenuLeftRecount : MonoBehaviour {

	public	Text		m_Distance;
	public	Text		m_Record;
	public	GameObject	m_MarkRecord;
	private Vector3		m_PositionMarkRecord;

	void Start () {
		m_PositionMarkRecord = m_MarkRecord.transform.position;
		// Moves the mark 5 units below the saved position that the record tween later returns it
		// to.
		m_MarkRecord.transform.position = new Vector3(m_PositionMarkRecord.x, m_PositionMarkRecord.y - 5, m_PositionMarkRecord.z);
		m_MarkRecord.SetActive(false);
		checkRecordAndSet();
	}

	public void starsRotation(){
		GameObject starLeft = m_MarkRecord.transform.FindChild ("starLeft").gameObject;
		GameObject starRight = m_MarkRecord.transform.FindChild ("starRight").gameObject;
		iTween.RotateAdd (starLeft, new Vector3(0,0, 360.0f), 5);
		iTween.RotateAdd (starRight, new Vector3(0,0, 360.0f), 5);
	}

	private void checkRecordAndSet(){
		int record = SGamePackageSave.GetInstance().record;
		int distance = SPermanentGameVariables.GetInstance().distance;
		// An equal distance is not a new record.
		if(distance > record){
			m_MarkRecord.SetActive(true);
			STweenManager.GetInstance().iTweenMoveTo(m_MarkRecord, m_PositionMarkRecord, 1.0f, 0.0f, "spring", this.gameObject, "starsRotation", null, null);
			SGamePackageSave.GetInstance().record = distance;
		}
		m_Distance.text = distance.ToString();
		m_Record.text = SGamePackageSave.GetInstance().record.ToString();
	}
}
