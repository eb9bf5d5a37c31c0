using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End-of-run right panel: photo counts, and a coin counter that runs up to the run's coins.
/// </summary>
public class SMenuRightRecount : MonoBehaviour {

	public	Text		m_Good;
	public	Text		m_Great;
	public	Text		m_Double;
	public	Text		m_Substracts;
	public	Text		m_Money;
	private bool		m_InitCount;
	private int			m_Count;
	private int			m_TotalCoins;

	void Awake() {
		this.initValues();
	}

	private void initValues(){
		this.m_TotalCoins = SPermanentGameVariables.GetInstance().money;
		this.m_Good.text = SPermanentGameVariables.GetInstance().regularPhoto.ToString();
		this.m_Great.text = SPermanentGameVariables.GetInstance().goodPhoto.ToString();
		this.m_Double.text = SPermanentGameVariables.GetInstance().doublePhoto.ToString();
		this.m_Substracts.text = SPermanentGameVariables.GetInstance().substracts.ToString();
		// The run's coins are added to the saved total once, when this object wakes.
		SGamePackageSave.GetInstance().money += SPermanentGameVariables.GetInstance().money;
		this.Invoke("initCount", 0.5f);
	}

	private void initCount(){
		this.m_InitCount = true;
		SSoundManager.GetInstance ().playMusic (TypeSound.TS_RECOUNT1);
	}

	/// <summary>
	/// The counter goes up by one per frame up to the run's coins, so the count time depends on
	/// frame rate. With 0 coins it shows 0.
	/// </summary>
	void Update () {
		if (this.m_InitCount) {
			if (this.m_Count < this.m_TotalCoins)
				this.m_Count++;
			this.m_Money.text = this.m_Count.ToString ();
			if (this.m_Count >= this.m_TotalCoins) {
				this.m_InitCount = false;
				SSoundManager.GetInstance ().stopMusic ();
			}
		}
	}
}
