/*
 * Runs the workshop screen. Start shows the saved money, sets four skill widgets to their saved
 * levels, builds a 40-slot bird picture grid and starts the tutorial if it is active. buyImprove
 * records the element and popup type, and onCompletePopup either charges the price or opens the
 * shop tab. The money Text also serves as the working balance: prices are checked against its
 * parsed value and subtracted from it before the result is written to the save. Tutorial steps
 * pass back into finishTutorialWorkshop, and each step highlights a rectangle in canvas
 * coordinates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SWorkShop : MonoBehaviour
{
	enum MoneyPack {MP_500 = 0, MP_1000, MP_3000, MP_10000}

	/// <summary>
	/// TP_NONE holds until buyImprove opens a popup. onCompletePopup and the Escape handler branch
	/// on the last type set.
	/// </summary>
	enum TypePopup {TP_NONE = 0, TP_IMPROVEMENT, TP_NOTCOINS, TP_BUYMONEY}

	public GameObject m_SpeedSkill;

	public GameObject m_WeigthSkill;

	public GameObject m_BurnerSkill;

	public GameObject m_CameraSkill;

	public Text m_Money;

	public GameObject m_ContentBirdPictures;

	public GameObject m_BirdPicture;

	public GameObject m_MenuPhoto;

	public GameObject m_MenuPhotoBack;

	public GameObject m_PopupBuyImprovement;

	public GameObject m_PopupFailCoins;

	public Toggle m_ToggleShop;

	public Canvas m_Canvas;

	public GameObject m_Tutorial;

	public GameObject m_BtnMap;

	private SGamePackageSave m_Save;

	/// <summary>
	/// True from buyImprove until an answer or an Escape press. While it is true, Escape closes the
	/// popup instead of leaving the screen.
	/// </summary>
	private bool m_IsPopupActive;

	private GameObject m_CurrentElement;

	private TypePopup m_TypePopup;

	private SSoundManager m_SoundManager;

	private SLevelData m_LevelData;

	/// <summary>
	/// Sets the grid in loadBirds: 1 for one column, 2 for two. Any other value leaves the sizes at
	/// zero.
	/// </summary>
	public int m_TypePicture = 2;

	private void Awake()
	{
		m_LevelData = FindObjectOfType<SLevelData>();
	}

	// Use this for initialization
	void Start ()
	{
		m_SoundManager = SSoundManager.GetInstance();
		m_Save = SGamePackageSave.GetInstance();
		// Seeded from the save here; buyImprove and onCompletePopup later parse this Text as the
		// current balance.
		m_Money.text = m_Save.money.ToString();
		initializeSkillsMenu();
		loadBirds();
		startTutorial();
	}

	public void cheatAddCoins()
	{
		// Changes only the displayed Text. The next confirmed upgrade writes the Text's value,
		// these 1000 included, into m_Save.money.
		m_Money.text = (int.Parse(m_Money.text) + 1000).ToString();
	}

	public void startTutorial()
	{
		// A tutorial value above zero means the tutorial is running; zero hides the overlay.
		if(SPermanentGameVariables.GetInstance().tutorial > 0)
		{
			m_Tutorial.SetActive(true);

			//touchable object
			var position = m_BtnMap.transform.position;
			var size = m_BtnMap.GetComponent<RectTransform>().rect.size;
			var rectCanvas = m_Canvas.GetComponent<RectTransform>( );

			// The world position goes to viewport coordinates (0..1) and is then shifted so the
			// canvas centre is the origin. With a canvas 1000 wide, viewport x 0.75 gives 750 -
			// 500 = 250. The same conversion is repeated for each highlighted element.
			Vector2 target = Camera.main.WorldToViewportPoint (position);
			Vector2 pos = new Vector2(((target.x * rectCanvas.sizeDelta.x) - (rectCanvas.sizeDelta.x * 0.5f)),
				((target.y * rectCanvas.sizeDelta.y) - (rectCanvas.sizeDelta.y * 0.5f)));

			m_Tutorial.GetComponent<STutorial>().touchableObject(new Rect(pos.x, pos.y, size.x, size.y));
			m_Tutorial.GetComponent<STutorial>().nextStep(gameObject,"finishTutorialWorkshop");	
		}
		else
			m_Tutorial.SetActive(false);
	}

	public void finishTutorialWorkshop()
	{
		if(SPermanentGameVariables.GetInstance().tutorial > 0)
		{
			STutorial tut = m_Tutorial.GetComponent<STutorial>();
			Debug.Log("entra finish "+tut.getStep().ToString());
			// Each branch handles one step. A step not listed here leaves the overlay unchanged.
			if(tut.getStep() == TutorialStep.TS_WORKSHOP3)
			{
				//touchable object
				var position = m_ContentBirdPictures.transform.parent.parent.position;
				var size = m_ContentBirdPictures.transform.parent.parent.GetComponent<RectTransform>().rect.size;
				var rectCanvas = m_Canvas.GetComponent<RectTransform>( );
				
				Vector2 target = Camera.main.WorldToViewportPoint (position);
				Vector2 pos = new Vector2(((target.x * rectCanvas.sizeDelta.x) - (rectCanvas.sizeDelta.x * 0.5f)),
				                          ((target.y * rectCanvas.sizeDelta.y) - (rectCanvas.sizeDelta.y * 0.5f)));
				tut.touchableObject(new Rect(pos.x, pos.y, size.x, size.y));
				tut.nextStep(gameObject,"finishTutorialWorkshop");	
			}
			else if(tut.getStep() == TutorialStep.TS_MAP1)
			{
				// Scrolling stays off while the first picture is highlighted, so the rectangle
				// stays over it; TS_MAP6 turns it back on.
				m_ContentBirdPictures.transform.parent.GetComponent<ScrollRect>().enabled = false;

				var size = m_ContentBirdPictures.transform.GetChild(0).GetComponent<RectTransform>().rect.size;
				var localPos = m_ContentBirdPictures.transform.GetChild(0).localPosition;
				// The first picture is moved half its size right and down to read its world
				// position, then put back. With a top-left pivot, that position is its centre.
				var localPos2 = new Vector3(localPos.x + size.x/2, localPos.y - size.y/2);
				m_ContentBirdPictures.transform.GetChild(0).localPosition = localPos2;
				var position = m_ContentBirdPictures.transform.GetChild(0).position;
				m_ContentBirdPictures.transform.GetChild(0).localPosition = localPos;

				//touchable object
				var rectCanvas = m_Canvas.GetComponent<RectTransform>( );
				
				Vector2 target = Camera.main.WorldToViewportPoint (position);
				Vector2 pos = new Vector2(((target.x * rectCanvas.sizeDelta.x) - (rectCanvas.sizeDelta.x * 0.5f)),
				                          ((target.y * rectCanvas.sizeDelta.y) - (rectCanvas.sizeDelta.y * 0.5f)));

				tut.touchableObject(new Rect(pos.x, pos.y, size.x, size.y));
				tut.nextStep(gameObject,"finishTutorialWorkshop");	
			}
			else if(tut.getStep() == TutorialStep.TS_MAP2)
			{
				//touchable object
				var position = m_MenuPhoto.transform.position;
				var size = m_MenuPhoto.GetComponent<RectTransform>().rect.size;
				var rectCanvas = m_Canvas.GetComponent<RectTransform>( );
				
				Vector2 target = Camera.main.WorldToViewportPoint (position);
				Vector2 pos = new Vector2(((target.x * rectCanvas.sizeDelta.x) - (rectCanvas.sizeDelta.x * 0.5f)),
				                          ((target.y * rectCanvas.sizeDelta.y) - (rectCanvas.sizeDelta.y * 0.5f)));
				tut.touchableObject(new Rect(pos.x, pos.y, size.x, size.y));
				// No callback is passed for this step. Later steps come from showBird and from
				// hideBird's delayed continueTutorial.
				tut.nextStep(null,string.Empty);	
			}
			else if(tut.getStep() == TutorialStep.TS_MAP6)
			{
				m_ContentBirdPictures.transform.parent.GetComponent<ScrollRect>().enabled = true;
				m_Tutorial.SetActive(false);
				// Zeroing the counter stops Escape, showBird and hideBird from driving tutorial
				// steps. The save flag is set and stored before the scene manager is told.
				SPermanentGameVariables.GetInstance().tutorial = 0;
				m_Save.tutorial = true;
				SSaveLoad.save();
				SScenesManager.GetInstance().finishTutorial();
			}
		}
	}

	private bool checkBirdPicture(int picture, List<string> list)
	{
		foreach(string element in list)
		{
			// Owned birds are stored as their 1-based number in text, so picture 7 matches the
			// string "7".
			if(element.CompareTo(picture.ToString()) == 0)
				return true;
		}
		
		return false;
	}

	public void clickSound()
	{
		m_SoundManager.playSoundFX(TypeSound.TS_CLICK);
	}

	public void showBird(Sprite spr, string name)
	{
		if(SPermanentGameVariables.GetInstance().tutorial > 0)
		{
			m_Tutorial.GetComponent<STutorial>().nextStep(gameObject,"finishTutorialWorkshop");	
		}
		m_SoundManager.playSoundFX(TypeSound.TS_PHOTO_OK);
		m_MenuPhoto.GetComponent<SMenuPhotoGame>().appearWorkshop(1f);
		m_MenuPhoto.GetComponent<SMenuPhotoGame>().setPhotoWorkshop(spr,name);
		m_MenuPhotoBack.SetActive(true);
		m_MenuPhotoBack.GetComponent<Button>().onClick.RemoveAllListeners();
		// Old listeners are removed first, so repeated showBird calls leave exactly one hideBird
		// handler on the back button.
		m_MenuPhotoBack.GetComponent<Button>().onClick.AddListener(()=>{hideBird();});
	}

	public void hideBird()
	{
		m_MenuPhotoBack.SetActive(false);
		m_MenuPhoto.GetComponent<SMenuPhotoGame>().disappearWorkshop();
		if(SPermanentGameVariables.GetInstance().tutorial > 0)
			Invoke("continueTutorial", 0.6f);
	}

	public void continueTutorial()
	{
		m_Tutorial.GetComponent<STutorial>().nextStep(gameObject,"finishTutorialWorkshop");
	}

	private void loadBirds()
	{
		// Always 40 slots, numbered 1 to 40. This matches the resource names and the four groups
		// of ten in getNameBird.
		int numberPlaces = 40;
		List<string> arrayBirds = m_Save.getBirds();
		float size = 0f;
		float height = 0f;
		float posBird = 0f;

		//Si solo hay una columna
		if(m_TypePicture == 1)
		{
			var rect = m_ContentBirdPictures.GetComponent<RectTransform>().rect;
			size = rect.width;
			// Rows are two thirds of a picture's width apart. In one column on a grid 300 wide,
			// rows are 200 apart and the content is 8000 tall. In two columns, size is 150, rows
			// are 100 apart and the height is 20 × 100 = 2000.
			posBird = size/1.5f;
			height = numberPlaces*posBird;
		}
		//Si hay dos columnas
		else if(m_TypePicture == 2)
		{
			var rect = m_ContentBirdPictures.GetComponent<RectTransform>().rect;
			size = rect.width/2;
			posBird = size/1.5f;
			height = (numberPlaces/2f)*posBird;		
		}

		float posY = 0f;
		float posX = 0f;
		// A width delta of 0 leaves the width to the anchors; only the height grows to fit every
		// row.
		m_ContentBirdPictures.GetComponent<RectTransform>().sizeDelta = new Vector2(0,height);

		bool haveBird = false;
		for(int i = 0;i < numberPlaces;i++)
		{
			Sprite sprBird = null;
			if(checkBirdPicture(i+1, arrayBirds))
			{
				sprBird = Resources.Load<Sprite>("images/PlayGame/Pajaros/"+(i+1));
				haveBird = true;
			}
			else
			{
				// Birds not owned load the image with the same number from the SombrasPajaros
				// folder and later get a disabled button.
				sprBird = Resources.Load<Sprite>("images/Taller/SombrasPajaros/"+(i+1));
				haveBird = false;
			}

			GameObject btnBird = Instantiate(m_BirdPicture);
			btnBird.transform.SetParent(m_ContentBirdPictures.transform);
			btnBird.transform.localPosition = new Vector3(posX,posY,0);
			btnBird.GetComponent<RectTransform>().sizeDelta = new Vector2(size,size);
			btnBird.transform.localScale = new Vector3(1,1,1);

			Image img = btnBird.GetComponentInChildren<Image>();
			img.sprite = sprBird;
			img.preserveAspect = true;	

			// getNameBird parses the sprite's asset name as an integer, so sprites in both folders
			// must be named by their number.
			var nameBird = getNameBird(sprBird.name);
			
			var btn = btnBird.GetComponentInChildren<Button>();
			if(haveBird)
				btn.onClick.AddListener(()=>{showBird(sprBird,nameBird);});
			else
				btn.interactable = false;


			if(m_TypePicture == 1)
				posY = posY - posBird;
			else if(m_TypePicture == 2)
			{
				// Even indexes move right into the second column, and odd ones return to x 0 on a
				// new row. So slots 0 and 1 share a row, and slot 2 starts the next.
				if(i%2 == 0)
					posX = posX + size;
				else
				{
					posX = 0f;
					posY = posY - posBird;
				}
			}
		}
	}

	private string getNameBird(string bird)
	{
		int id = int.Parse(bird);
		int birdsPerType = 10;
		// Birds come in groups of ten. Id 23 gives type 22/10 = 2 and number 22%10+1 = 3, so
		// "pajarito3". Id 41 gives type 4, which falls back to "seagull1".
		int typeBird = (id-1)/birdsPerType;
		int numberInType = (id-1) % birdsPerType;
		switch(typeBird)
		{
		case 0:
			return "seagull" + (numberInType+1);
		case 1:
			return "pajaroto" + (numberInType+1);
		case 2:
			return "pajarito" + (numberInType+1);
		case 3:
			return "tucan" + (numberInType+1);
		}
		return "seagull" + (numberInType+1);
	}

	public void play()
	{
		clickSound();
		SPermanentGameVariables.GetInstance().world = WorldType.WT_POCOYOWORLD;
		SScenesManager.GetInstance().PushScene(SceneNames.SN_TRANSITION);
	}

	public void back()
	{
		clickSound();
		SScenesManager.GetInstance().PushScene (SceneNames.SN_MAINSCREEN);
	}

	private void initializeSkillsMenu()
	{
		int velocity = m_Save.velocity;
		m_SpeedSkill.GetComponent<SSkillsGame>().setLevel(velocity);
		
		int weight = m_Save.weight;
		m_WeigthSkill.GetComponent<SSkillsGame>().setLevel(weight);
		
		int burner = m_Save.burner;
		m_BurnerSkill.GetComponent<SSkillsGame>().setLevel(burner);
		
		int camera = m_Save.camera;
		m_CameraSkill.GetComponent<SSkillsGame>().setLevel(camera);
	}

	/// <summary>
	/// Function that is invoked when the player clicks to increase one part of the pack skills
	/// </summary>
	/// <param name="element">Skill element to improve.</param>
	public void buyImprove(GameObject element)
	{
		clickSound();
		m_CurrentElement = element;
		m_IsPopupActive = true;
		int price = element.GetComponent<SSkillsGame>().getPrice();
		Debug.Log(price);
		// The price is checked against the displayed balance, not m_Save.money.
		if(price <= int.Parse(m_Money.text))
		{
			m_TypePopup = TypePopup.TP_IMPROVEMENT;
			// The popup gets this object and the name onCompletePopup, which receives the player's
			// answer.
			m_PopupBuyImprovement.GetComponent<SPopups>().showPopup(gameObject,"onCompletePopup");
		}
		else
		{
			m_TypePopup = TypePopup.TP_NOTCOINS;
			m_PopupFailCoins.GetComponent<SPopups>().showPopup(gameObject,"onCompletePopup");
		}
	}

	public void onPurchaseComplete()
	{
		// Reloads the Text from the save, replacing any amount that was only displayed.
		m_Money.text = m_Save.money.ToString();
	}

	public void onCompletePopup(AnswerPopup answer)
	{
		Debug.Log("Answer " + answer);
		m_IsPopupActive = false;
		if(answer == AnswerPopup.AP_YES)
		{
			if(m_TypePopup == TypePopup.TP_IMPROVEMENT)
			{
				m_SoundManager.playSoundFX(TypeSound.TS_UPGRADE);
				//Nos cobramos lo que nos han dado.
				int price = m_CurrentElement.GetComponent<SSkillsGame>().getPrice();
				// The new balance is computed from the Text, copied into the save and stored
				// before the skill's buyElement runs.
				m_Money.text = (int.Parse(m_Money.text)-price).ToString();
				m_Save.money = int.Parse(m_Money.text);
				SSaveLoad.save();
				m_CurrentElement.GetComponent<SSkillsGame>().buyElement();
			}
			else if(m_TypePopup == TypePopup.TP_NOTCOINS)
			{
				//Ir a la pestaña compra de monedas
				m_ToggleShop.isOn = true;
			}
		}
		// Cleared after every answer, "no" included, so a later answer cannot charge an older
		// element.
		m_CurrentElement = null;
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			clickSound();
			if(m_IsPopupActive)
			{
				m_IsPopupActive = false;
				(m_TypePopup == TypePopup.TP_NOTCOINS ? m_PopupFailCoins : m_PopupBuyImprovement).GetComponent<SPopups>().exitPopup(0);
				m_CurrentElement = null;
			}
			else
			{
				// During the tutorial, Escape only plays the click and does not leave the
				// workshop.
				if(SPermanentGameVariables.GetInstance().tutorial == 0)
					back();
			}
		}
	}
}
