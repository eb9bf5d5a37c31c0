/*
 * Runs the title screen. On start it plays the world music, asks the ads manager to load a reward
 * video, sets the logo and language button, shows the first-run tutorial overlay when the save
 * flag is unset, and starts loading the next scene in the background. Play only sets a flag;
 * Update then activates the preloaded scene once its load progress reaches 0.9. The other public
 * methods are button handlers that open popups, links or store pages, switch language, restart the
 * tutorial or reset the save.
 */
using UnityEngine;
using UnityEngine.UI;
using xml;
using System;


public class SMainScreen : MonoBehaviour {

	private enum Links {
		L_TERMS,
		L_PRIVACY,
		L_APPS,
		L_FACEBOOK,
		L_TWITTER,
		L_POCOYO,
	}

	public	Image			m_LogoSpanish;
	public	Image			m_LogoEnglish;
	public	GameObject		m_PopupOptions;
	public	GameObject		m_PopupLanguages;
	public	Canvas			m_Canvas;
	public	GameObject		m_Tutorial;
	public	GameObject		m_BtnPlay;
	public	GameObject		m_BtnOptions;
	public	GameObject		m_BtnApps;
	public	GameObject		m_BtnLanguage;

	/// <summary>
	/// Set by play and never cleared here; while it is true, Update polls the async load every
	/// frame.
	/// </summary>
	private	bool			m_IsSceneActive;

	void Start(){
		SSoundManager.GetInstance().playMusic(TypeSound.TS_WORLD);
		SAdsManager.GetInstance().LoadVideoReward();
		initLanguage();
		// showTutorial must run before preloadWorkShop, which reads the tutorial value it writes:
		// 1 preloads the transition scene, 0 the workshop.
		showTutorial();
		preloadWorkShop();
	}

	private void preloadWorkShop(){
		if (SPermanentGameVariables.GetInstance().tutorial > 0) {
			SScenesManager.GetInstance().PushSceneAsync (SceneNames.SN_TRANSITION);
		} else {
			SScenesManager.GetInstance().PushSceneAsync (SceneNames.SN_WORKSHOP);
		}
	}

	private void showTutorial(){
		if (!SGamePackageSave.GetInstance ().tutorial) {
			SPermanentGameVariables.GetInstance ().tutorial = 1;
			m_Tutorial.SetActive (true);
			Vector3 posBtnPlay = m_BtnPlay.transform.localPosition;
			Vector2 sizeBtnPlay = m_BtnPlay.GetComponent<RectTransform> ().rect.size;
			// The Play button's local position and rect size form the rect handed to the tutorial
			// as its touchable area.
			m_Tutorial.GetComponent<STutorial>().touchableObject(new Rect(posBtnPlay.x, posBtnPlay.y, sizeBtnPlay.x, sizeBtnPlay.y));
			m_Tutorial.GetComponent<STutorial>().nextStep(null, string.Empty);
		} else {
			SPermanentGameVariables.GetInstance ().tutorial = 0;
		}
	}

	private void initLanguage(){
		String languageCode = SUtils.GetInstance().getSystemLanguage();
		// Only the exact code "es" picks the Spanish logo; every other code shows the English one.
		if(languageCode=="es"){
			m_LogoSpanish.gameObject.SetActive(true);
			m_LogoEnglish.gameObject.SetActive(false);
		}else{
			m_LogoEnglish.gameObject.SetActive(true);
			m_LogoSpanish.gameObject.SetActive(false);
		}

		// Sprites are loaded by name from Resources as <code> and <code>_tapped, so each language
		// code needs both images.
		m_BtnLanguage.GetComponent<Image>().sprite = Resources.Load<Sprite> ("images/MainMenu/" + languageCode);
		// SpriteState is a struct, so it is copied, changed and assigned back for the pressed
		// sprite to take effect.
		SpriteState ss = m_BtnLanguage.GetComponent<Button>().spriteState;
		ss.pressedSprite = Resources.Load<Sprite> ("images/MainMenu/" + languageCode + "_tapped");
		m_BtnLanguage.GetComponent<Button>().spriteState = ss;
	}

	public void play(){
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
		if (SPermanentGameVariables.GetInstance ().tutorial > 0) {			
			m_Tutorial.SetActive (false);
		} 
		m_IsSceneActive=true;
	}

	public void options(){
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
		m_PopupOptions.GetComponent<SPopups>().showPopup();
	}

	public void language(){
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
		m_PopupLanguages.GetComponent<SPopups>().showPopup();
	}

	public void links(int link){
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
		// L_APPS and any out-of-range value have no case of their own and go to default, which
		// opens the same page as L_POCOYO.
		switch((Links)link){
		case Links.L_TERMS:
			Application.OpenURL("http://www.kidsapps.example/en/term-use");
			break;
		case Links.L_PRIVACY:
			Application.OpenURL("http://www.kidsapps.example/en/privacy-policy");
			break;
		case Links.L_FACEBOOK:
			Application.OpenURL ("https://www.facebook.com/example-apps-000000000000000");
			break;
		case Links.L_TWITTER:
			Application.OpenURL ("https://twitter.com/example_apps");
			break;
		case Links.L_POCOYO:
			Application.OpenURL ("http://www.kidsapps.example/apps");
			break;
		default:
			Application.OpenURL ("http://www.kidsapps.example/apps");
			break;
		}
	}

	/// <summary>
	/// Stores the choice, refreshes the logo and button, resets the language under the canvas, and
	/// saves last. Unlike the other handlers, it plays no click sound.
	/// </summary>
	public void selectLanguage(int language){
		SGamePackageSave.GetInstance().language = language;
		initLanguage();
		SUtils.GetInstance().resetLanguage(m_Canvas.gameObject);
		SSaveLoad.save();
	}

	public void apps(){
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
		if (Application.platform.Equals (RuntimePlatform.Android)) {
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
		} else if(Application.platform.Equals (RuntimePlatform.IPhonePlayer)){
			Application.OpenURL ("https://itunes.apple.com/es/artist/example-studio/id000000000?mt=8");
		}else{
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
		}
	}

	public void tutorial(){
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
		// 2 is the value for a tutorial started from this button, distinct from the 1 set on first
		// run. The scene is pushed at once instead of preloaded.
		SPermanentGameVariables.GetInstance ().tutorial = 2;
		SPermanentGameVariables.GetInstance ().tutorialStep = (int)TutorialStep.TS_PLAYGAME;
		SScenesManager.GetInstance().PushScene(SceneNames.SN_TUTORIAL);
	}

	public void resetGame(){
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
		SSaveLoad.resetSave();
	}

	public void buttonsDissapear(){
		STweenManager tweenManager = STweenManager.GetInstance();
		// Each button adds Screen.width to its world x and slides there linearly over 0.5 s. The
		// language button is not moved.
		tweenManager.iTweenMoveTo( m_BtnPlay, new Vector3(m_BtnPlay.transform.position.x + Screen.width, 
			m_BtnPlay.transform.position.y, m_BtnPlay.transform.position.z), 0.5f, 0.0f, "linear" );

		tweenManager.iTweenMoveTo( m_BtnOptions, new Vector3(m_BtnOptions.transform.position.x + Screen.width, 
			m_BtnOptions.transform.position.y, m_BtnOptions.transform.position.z), 0.5f, 0.0f, "linear" );

		tweenManager.iTweenMoveTo( m_BtnApps, new Vector3(m_BtnApps.transform.position.x + Screen.width, 
			m_BtnApps.transform.position.y, m_BtnApps.transform.position.z), 0.5f, 0.0f, "linear" );
	}

	void Update () {
		if (Input.GetKey(KeyCode.Escape)) {
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
			Application.Quit();
		}

		if (m_IsSceneActive) {
			// Activation waits for at least 0.9 progress. Below that the flag stays set and the
			// check repeats next frame.
			if (SScenesManager.GetInstance().getAsyncProgress() >= 0.9f) {
				SScenesManager.GetInstance().activeScene();
			}

		}

	}
	
}
