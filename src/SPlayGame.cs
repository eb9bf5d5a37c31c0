/*
 * Runs one flight of the balloon game. Start builds the first terrain and parallax pieces, then
 * either plays the take-off intro or restores a saved camera, balloon and distance, and Update
 * drives a state machine through flowGame. While m_IsUpdate is set, terrain and both parallax
 * layers scroll left every frame. Trigger prefabs parented to each piece call OnTriggerEvent,
 * which spawns the next piece or destroys the oldest. Play alternates a subtraction menu
 * (GS_SUBSTRACT) with a photo phase (GS_PHOTO), where birds fly past and taps are raycast against
 * them; results go through GS_OK or GS_FAIL into substractAgain, which schedules the next
 * startSubstract. Most timing runs through SInvokeManager and STweenManager callbacks named by
 * string, and a run ends by landing (game over and score recount) or by reaching the world
 * distance (GS_NEXT_WORLD), both fading out before a scene push.
 */
using UnityEngine;
using System.Collections.Generic;

public class SPlayGame : MonoBehaviour {

	public GameObject m_TerrainsPrefabs; //PREFAB QUE CONTIENE TERRENOS ALEATORIOS
	public GameObject m_ParallaxPrefabs; //PREFAB QUE CONTIENE PARALLAX1 ALEATORIOS
	public GameObject m_ParallaxPrefabs2; //PREFAB QUE CONTIENE PARALLAX2 ALEATORIOS
	/// <summary>
	/// In tutorial mode showBird always reads index 2 of this list, so it needs at least three
	/// entries there; outside the tutorial an entry is picked uniformly from the whole list.
	/// </summary>
	public List<BirdAsset> m_ListAssetsBirds; //INFORMACIÓN DE PAJAROS
	public GameObject m_Player; //GLOBO
	public GameObject m_MenuBar; //BARRA DE MENU
	public GameObject m_MenuSubstract; //MENU DE RESTA
	public GameObject m_MenuPhoto; //MENU DE FOTO
	public GameObject m_PocoyoPrefab; //POCOYO
	public GameObject m_WhalePrefab; //BALLENA
	public GameObject m_FadeTo; //FADE
	public GameObject m_Popup; //POPUP
	public GameObject m_Tutorial; //TUTORIAL
	public GameObject m_Canvas; //CANVAS
	public GameObject m_BackButton; //BOTÓN DE VOLVER

	//REFERENCIAS
	private STweenManager m_TweenManager;
	/// <summary>
	/// Read from the same GameObject in Start, so an SPlayVariables component must sit next to this
	/// one; it supplies every timing and position range used by the loop.
	/// </summary>
	private SPlayVariables m_VariablesGame;
	/// <summary>
	/// Taken from m_MenuSubstract in Start and given the same SPlayVariables instance, so the menu
	/// and this class read one set of tuning values.
	/// </summary>
	private SMenuSubstractGame m_ScriptMenuSubstract;
	private SPermanentGameVariables m_PermanentVariables;
	private SAnimationManager m_AnimationManager;
	private SInvokeManager m_InvokeManager;
	private SSoundManager m_SoundManager;
	private SLevelData m_LevelData;

	//PROPIEDADES
	private List<BirdAsset> m_ListBirds;
	private List<int> m_ListTypeBird;
	/// <summary>
	/// The three piece lists are kept oldest first: new pieces are placed after the last entry, and
	/// the destroy methods always remove entry 0.
	/// </summary>
	private List<GameObject> m_ListTerrains;
	private List<GameObject> m_ListParallax;
	private List<GameObject> m_ListParallax2;
	/// <summary>
	/// Gates only the scrolling in movePrefabs; flowGame keeps running while it is false.
	/// </summary>
	private bool m_IsUpdate;
	/// <summary>
	/// True during the m_TimeTakePhoto window opened by takePhoto; while set, every bird that
	/// finishes its flight is relaunched from the same slot.
	/// </summary>
	private bool m_IsShowingBirds;
	/// <summary>
	/// Set by GS_FAIL and cleared by GS_OK; when set, substractAgain retries after 0.5 seconds and
	/// startSubstract resets the bag positions.
	/// </summary>
	private bool m_IsSubstractFail;
	/// <summary>
	/// Guards the first descent tween in substractAppear so it is created once; later rounds only
	/// resume it or, after a burner, restart it.
	/// </summary>
	private bool m_IsPlayerLaunch;
	private bool m_IsCameraLookAtActive;
	/// <summary>
	/// Latch for the world-end check in Update, so reaching the maximum distance is handled only
	/// once.
	/// </summary>
	private bool m_IsMaxDistance;
	/// <summary>
	/// Set on the GS_NEXT_WORLD exit; onCompleteFadeFinal then goes to the transition scene instead
	/// of the recount, and back() is ignored.
	/// </summary>
	private bool m_IsNextLevel;
	/// <summary>
	/// Set when the balloon lands for good; back() is ignored from then on.
	/// </summary>
	private bool m_IsGameFinish;
	/// <summary>
	/// Set by launchBurner and consumed by the next substractAppear, which restarts the descent
	/// with the burner duration.
	/// </summary>
	private bool m_IsBurnerActivate;
	private List<int> m_ListCurrentIdsBird;
	/// <summary>
	/// Birds still flying: showBird adds one per launch and onCompleteBird subtracts one per
	/// finished flight, so a relaunch leaves it unchanged.
	/// </summary>
	private int m_CountBirds;
	/// <summary>
	/// Pieces created this world per layer, compared against m_NumberPrefabPerWorld; the first call
	/// creates two pieces but counts one.
	/// </summary>
	private int m_CountPrefab;
	private int m_CountParallax;
	private int m_CountParallax2;
	/// <summary>
	/// Starting at -1 makes the first increment in the random helpers yield index 0.
	/// </summary>
	private int m_NumberPrefab = -1;
	private int m_NumberParallax = -1;
	private int m_NumberParallax2 = -1;
	/// <summary>
	/// Seconds spent in GS_SUBSTRACT outside the active tutorial; keepPosCameraBalloon subtracts it
	/// from weightUpgrade to save the remaining descent time.
	/// </summary>
	private float m_TimePlaying;
	private Vector3 m_BalloonPosInicial;
	/// <summary>
	/// Extra z offset applied only to pieces of the second parallax layer.
	/// </summary>
	public float m_ParallaxDistance = 20.0f;
	/// <summary>
	/// Set when the back popup hides an open subtraction menu, so an AP_YES answer shows it again.
	/// </summary>
	private bool m_PauseSubstractDisappear;
	/// <summary>
	/// Set when the tutorial step TS_SUBSTRACT7 is resumed; flowGame waits for it before closing a
	/// tutorial subtraction.
	/// </summary>
	private bool m_IsTutorialSubstractFinish;
	/// <summary>
	/// Lets the tutorial photo step open only once per run.
	/// </summary>
	private bool m_IsTutorialPhotoFinish;
	/// <summary>
	/// True while in the photo phase; back() then pauses every bird tween and AP_YES restores
	/// GS_PHOTO.
	/// </summary>
	private bool m_IsPausePhotoStep;
	/// <summary>
	/// True while the balloon descent is running; back() then pauses the balloon and camera tweens.
	/// </summary>
	private bool m_IsSubstractStep;

	/**
	 * ESTRUCTURA BIRD
	 */
	[System.Serializable]
	public struct BirdAsset {
		public TypeBird typeBird; //TIPO DE PAJARO
		public GameObject asset; //PREFAB DEL PAJARO
		public int direction; //DIRECCIÓN DEL PAJARO (2- DERECHA 1- IZQ)
		/// <summary>
		/// Set to true once the bird has been photographed, so further taps on the same bird are
		/// ignored.
		/// </summary>
		public bool collision; //PAJARO OCULTO
		public int birdRarity; //RAREZA DEL PAJARO
	}

	/**
	 * ESTADO DEL JUEGO
	 */
	enum GameState {
		/// <summary>
		/// Only flowGame reacts to these values. GS_IDLE and GS_STOP do nothing each frame, while
		/// GS_OK, GS_FAIL and GS_NEXT_WORLD run once and then move to another state. GS_IDLE is the
		/// first member, so it is also the value m_State starts with.
		/// </summary>
		GS_IDLE, //INACTIVO
		GS_SUBSTRACT, //RESTANDO
		GS_FAIL, //RESULTADO NEGATIVO
		GS_OK, //RESULTADO POSITIVO
		GS_PHOTO, //HACIENDO FOTOS
		GS_NEXT_WORLD, //SIGUIENTE MUNDO
		GS_STOP //PARADO
	};

	//ESTADO ACTUAL
	private GameState m_State;

	/**
	 * INICIALIZAR JUEGO
	 */
	void Start ()
	{
		//INICIALIZACIÓN DE LISTAS
		m_ListTerrains = new List<GameObject>();
		m_ListParallax = new List<GameObject>();
		m_ListParallax2 = new List<GameObject>();
		m_ListBirds = new List<BirdAsset>();
		m_ListTypeBird = new List<int>();
		m_ListCurrentIdsBird = new List<int>();

		//INICIALIZACIÓN DE REFERENCIAS
		m_TweenManager = STweenManager.GetInstance();
		// Every later call in Start and in the instantiate methods reads these references, so this
		// block has to come first.
		m_VariablesGame = GetComponent<SPlayVariables>();
		m_ScriptMenuSubstract = m_MenuSubstract.GetComponent<SMenuSubstractGame>();
		m_ScriptMenuSubstract.setGlobalVariables(m_VariablesGame);
		m_PermanentVariables = SPermanentGameVariables.GetInstance();
		m_AnimationManager = SAnimationManager.GetInstance();
		m_InvokeManager = SInvokeManager.GetInstance();
		m_SoundManager = SSoundManager.GetInstance();
		// The scene must contain an SLevelData; it provides the powerup values, scoring rates,
		// bird timings and bird percentages.
		m_LevelData = FindObjectOfType<SLevelData>();

		//BANNER Y INTERSTICIAL EN PLAYGAME
		if (m_PermanentVariables.tutorial == 0 && !SGamePackageSave.GetInstance().gameBought) {
			// Ads load only outside the tutorial and only when the game has not been bought.
			SAdsManager.GetInstance().LoadBanner(AdsPosition.Top);
			SAdsManager.GetInstance().LoadInterstitial();
		}

		//INICIALIZAR PREFAB PARALLAX TERRENOS
		instantiatePrefab();
		// On the first call each instantiate method creates two pieces, a copy one width behind
		// and the current one, so every layer starts with two pieces.
		instantiateParallax();
		instantiateParallax2();

		//BOTÓN DE VOLVER SOLO FUERA DEL TUTORIAL
		if (m_PermanentVariables.tutorial > 0) {
			// The back button is hidden during the tutorial; Escape in Update is gated the same
			// way.
			m_BackButton.SetActive(false);
		} else {
			m_BackButton.SetActive(true);
		}

		//SI ES EL PRIMER MUNDO
		if (m_PermanentVariables.world == WorldType.WT_POCOYOWORLD && m_PermanentVariables.gameFinish == false) {
			//CARGAR PREFERENCIAS
			loadPreferences();
			// Hidden for the whole intro; onCompleteAnimation shows it again when the balloon
			// finishes rising, unless the tutorial is running.
			m_BackButton.SetActive(false);
			//INICIALIZAR BALLOON Y CÁMARA EN SU POSICIÓN 
			m_BalloonPosInicial = Camera.main.transform.position - m_Player.transform.position;
			//INICIAR ANIMACIÓN POCOYO
			m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_IDLE,m_PocoyoPrefab,0.0f,false,null,"");
			//INVOCAR INICIO DEL JUEGO
			m_InvokeManager.invokeMethod(this.gameObject,"StartGame",3.0f);
		}
		else
		{
			//CONTINUAR PARTIDA DESDE LA POSICIÓN EN LA QUE ESTÁ
			m_TimePlaying = m_PermanentVariables.weightUpgrade - m_PermanentVariables.timeToPlay;
			m_IsCameraLookAtActive = true;
			m_IsUpdate = true;
			m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_IDLE_BALLOON,m_PocoyoPrefab,0.0f,false,null,"");
			m_AnimationManager.startAnimation(AnimationState.AS_BALLOON_BALANCE,m_Player,0.0f,false,null,"");
			// Seeds the distance counter with the saved distance so it continues from the previous
			// world instead of restarting.
			m_MenuBar.GetComponent<SMenuBarGame>().setDistanceBetweenWorlds(m_PermanentVariables.distance);
			m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = true;
			// Restores the camera and balloon transforms stored by keepPosCameraBalloon when the
			// previous world ended.
			Camera.main.transform.position = m_PermanentVariables.cameraPosition;
			Camera.main.transform.rotation = m_PermanentVariables.cameraRotation;
			m_Player.transform.position = m_PermanentVariables.balloonPosition;
			m_IsSubstractStep = true;
			// m_State is still GS_IDLE here, so the delayed startSubstract is accepted; the delay
			// is drawn from m_RangePlaySubstract.
			m_InvokeManager.invokeMethod(this.gameObject,"startSubstract",Random.Range(m_VariablesGame.m_RangePlaySubstract.x,m_VariablesGame.m_RangePlaySubstract.y));

		}
		// Runs on both start paths, after the distance setup of the resume path.
		m_MenuBar.GetComponent<SMenuBarGame>().initBarMenu();

		//FADE DESAPARECE
		m_TweenManager.iTweenFadeTo(m_FadeTo,1.0f,0.0f,0.8f);
	}

	/**
	 * COMIENZA EL JUEGO
	 */
	public void StartGame()
	{
		// The walk to the balloon reports back through onCompleteAnimation, which chains the rest
		// of the intro.
		m_AnimationManager.startAnimation(AnimationState.AS_WALK_TO_BALLOON,m_PocoyoPrefab,0.0f,true,this.gameObject,"onCompleteAnimation");
		m_SoundManager.playSoundFX(TypeSound.TS_ENTER_BALLOON);
	}

	/**
	 * CALLBACK AL TERMINAR CUALQUIER ANIMACION 
	 */
	public void onCompleteAnimation(AnimationState state)
	{
		// Every animation started with a callback here ends in this method: the walk leads to the
		// balloon rising, the rise starts the play loop, the whale leads to the character's
		// game-over animation, and that animation leads to the final fade.
		if (state == AnimationState.AS_WALK_TO_BALLOON) {
			m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_IDLE_BALLOON,m_PocoyoPrefab,0.0f,false,null,"");
			m_AnimationManager.startAnimation(AnimationState.AS_BALLOON_UP,m_Player,0.0f,true,this.gameObject,"onCompleteAnimation");
			//MOVIMIENTO Y ROTACIÓN DE CAMARA
			m_TweenManager.iTweenMoveTo(Camera.main.gameObject,new Vector3(Camera.main.transform.position.x+3.0f,14.0f,Camera.main.transform.position.z), 4.0f,0.0f,"easeInOutSine");
			m_SoundManager.playSoundFX(TypeSound.TS_BURNER);
			iTween.RotateTo(Camera.main.gameObject,new Vector3(Camera.main.transform.rotation.z - 10.0f, Camera.main.transform.rotation.y, Camera.main.transform.rotation.z),8f);
		}
		else if(state == AnimationState.AS_BALLOON_UP) {
			if (m_PermanentVariables.tutorial == 0) {
				m_BackButton.SetActive(true);
			}
			// Starts the play loop in the same way as onCompletePlayerUP: scrolling on, distance
			// counting on and a subtraction scheduled after a random delay.
			m_IsCameraLookAtActive = true;
			m_AnimationManager.startAnimation(AnimationState.AS_BALLOON_BALANCE,m_Player,0.0f,false,null,"");
			m_IsUpdate = true;
			m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = true;
			// Marks the descent phase so back() pauses the balloon and camera tweens.
			m_IsSubstractStep = true;
			//LAUNCH SUBSTRACT
			m_InvokeManager.invokeMethod(this.gameObject,"startSubstract",Random.Range(m_VariablesGame.m_RangePlaySubstract.x,m_VariablesGame.m_RangePlaySubstract.y));
			if (m_PermanentVariables.tutorial > 0) {
				m_Tutorial.GetComponent<STutorial>().startTutorialGame();
			}
			// Does nothing unless the tutorial is running and STutorial reports its play-game part
			// active.
			showTutorial("resumeGameTutorial");
		}
		else if(state == AnimationState.AS_WHALE_SHOW) {
			// A record needs a distance strictly above the saved one. For example, with a record
			// of 500, a distance of 500 plays the normal game-over animation.
			int record = SGamePackageSave.GetInstance().record;
			int distance = SPermanentGameVariables.GetInstance().distance;
			if (distance > record) {
				m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_GAME_OVER_RECORD,m_PocoyoPrefab,1.0f,true,this.gameObject,"onCompleteAnimation");
			}
			else {
				m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_GAME_OVER,m_PocoyoPrefab,1.0f,true,this.gameObject,"onCompleteAnimation");
			}
			// Plays the sound one second later, using the same record test as the animation.
			Invoke("playGameOverSound",1.0f);
		}
		else if(state == AnimationState.AS_POCOYO_GAME_OVER || state == AnimationState.AS_POCOYO_GAME_OVER_RECORD) {
			// Two seconds after the game-over animation ends, the fade-out begins; the scene
			// change follows in onCompleteFadeFinal.
			m_InvokeManager.invokeMethod(this.gameObject,"launchFadeFinal",2.0f);
		}

	}

	/// <summary>
	/// Freezes the whole game for a tutorial step: it pauses every iTween, the invoke manager,
	/// scrolling, camera look-at, both animations and distance counting. STutorial then receives
	/// the callback name, and resumeGameTutorial undoes each of these pauses.
	/// </summary>
	private void showTutorial(string method) {
		if (m_PermanentVariables.tutorial > 0) {
			if (m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
				m_Tutorial.SetActive(true);
				iTween.Pause();
				m_InvokeManager.pauseInvoke();
				m_IsCameraLookAtActive = false;
				m_IsUpdate = false;
				m_AnimationManager.pauseAnimation(m_PocoyoPrefab);
				m_AnimationManager.pauseAnimation(m_Player);
				m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = false;
				m_Tutorial.GetComponent<STutorial>().nextStep(this.gameObject,method);
			}
		}
	}

	/// <summary>
	/// Reverses every pause made by showTutorial and then runs the follow-up for the step STutorial
	/// reports.
	/// </summary>
	public void resumeGameTutorial() {
		m_Tutorial.GetComponent<STutorial>().activateChildren(false);
		m_IsCameraLookAtActive = true;
		m_IsUpdate = true;
		m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = true;
		m_AnimationManager.resumeAnimation(m_PocoyoPrefab);
		m_AnimationManager.resumeAnimation(m_Player);
		iTween.Resume();
		m_InvokeManager.resumeInvoke("");
		// At TS_START2 the next step is shown 0.5 seconds later through callShowTutorial, which
		// also leaves only bag 1 clickable.
		if (m_Tutorial.GetComponent<STutorial>().getStep() == TutorialStep.TS_START2) {
			Invoke ("callShowTutorial",0.5f);
		}
		else if (m_Tutorial.GetComponent<STutorial>().getStep() == TutorialStep.TS_SUBSTRACT7) {
			// At TS_SUBSTRACT7 all five bag buttons become clickable again, and the flag lets
			// flowGame close the tutorial subtraction.
			m_ScriptMenuSubstract.getBagObject(0).GetComponent<UnityEngine.UI.Button>().enabled = true;
			m_ScriptMenuSubstract.getBagObject(1).GetComponent<UnityEngine.UI.Button>().enabled = true;
			m_ScriptMenuSubstract.getBagObject(2).GetComponent<UnityEngine.UI.Button>().enabled = true;
			m_ScriptMenuSubstract.getBagObject(3).GetComponent<UnityEngine.UI.Button>().enabled = true;
			m_ScriptMenuSubstract.getBagObject(4).GetComponent<UnityEngine.UI.Button>().enabled = true;
			m_IsTutorialSubstractFinish = true;
		}
		else if (m_Tutorial.GetComponent<STutorial>().getStep() == TutorialStep.TS_PHOTO4 && m_PermanentVariables.tutorial == 2) {
			// Ends the run two seconds after the last photo step, but only when tutorial is 2.
			Invoke ("finishTutorialComponent",2.0f);
		}
	}

	/// <summary>
	/// Ends a tutorial run much like GS_NEXT_WORLD, but without saving positions or setting
	/// m_IsNextLevel, so onCompleteFadeFinal goes to the recount scene.
	/// </summary>
	private void finishTutorialComponent() {
		m_Tutorial.SetActive(false);
		m_IsUpdate = false;
		m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = false;
		// The balloon flies 40 units to the right over 3 seconds, and the fade starts 2.5 seconds
		// in, before that move ends.
		Vector3 target = new Vector3(m_Player.transform.position.x + 40.0f,m_Player.transform.position.y,m_Player.transform.position.z);
		m_TweenManager.iTweenMoveTo(m_Player,target,3.0f,0.0f,"linear");
		m_InvokeManager.invokeMethod(this.gameObject,"launchFadeFinal",2.5f);
		// GS_STOP keeps substractDisappear, takePhotoDisappear and onCompleteBird from starting
		// another round while the run ends.
		m_State = GameState.GS_STOP;
	}

	/**
	 * INTRO - LAUNCH FADE FINAL - CALLBACK
	 */
	private void launchFadeFinal() {
		// Fades from transparent to opaque over 0.8 seconds; the callback comes 1.2 seconds later,
		// after the fade has finished.
		m_TweenManager.iTweenFadeTo(m_FadeTo,0.0f,1.0f,0.8f);
		m_InvokeManager.invokeMethod(this.gameObject,"onCompleteFadeFinal",1.2f);
		m_SoundManager.stopMusic();
	}

	/**
	 * CALLBACK AL TERMINAR FADE
	 */
	public void onCompleteFadeFinal() {
		SAdsManager.GetInstance().HideBanner();
		// Any run with the tutorial active goes to the recount, even after reaching the end of a
		// world.
		if (m_IsNextLevel && m_PermanentVariables.tutorial == 0) {
			m_IsNextLevel = false;
			SPermanentGameVariables permanent = SPermanentGameVariables.GetInstance();
			// Moves to the next world by incrementing the WorldType value, so the worlds are in
			// that enum's order.
			permanent.world += 1;
			SScenesManager.GetInstance().PushScene(SceneNames.SN_TRANSITION);
		}
		else {
			// Money has to be computed before the recount scene is pushed.
			recountScore();
			SScenesManager.GetInstance().PushScene(SceneNames.SN_RECOUNT);
		}
	}

	/**
	 * CARGAR PREFERENCIAS Y APLICAR MEJORAS
	 */
	private void loadPreferences() {
		// Called only on a fresh start in the first world; later worlds reuse the upgrade values
		// already stored in SPermanentGameVariables.
		SGamePackageSave gamePackage = SGamePackageSave.GetInstance();
		int velocity = gamePackage.velocity;
		int weight = gamePackage.weight;
		int burner = gamePackage.burner;
		int camera = gamePackage.camera;
		m_PermanentVariables.velocityUpgrade = m_VariablesGame.VelocityGame + velocity; //velocity m/s
		// Example: m_TimeGame 30, weight level 2 and a weight powerup value of 5 give 40, which
		// substractAppear uses as the duration of the first descent tween.
		m_PermanentVariables.weightUpgrade = m_VariablesGame.m_TimeGame + weight * m_LevelData.m_ValuesPowerup.weight; //ms de movimiento
		// A burner level of 0 gives 0, and onCompletePlayer then ends the game on the first
		// landing.
		m_PermanentVariables.burnerUpgrade = burner * m_LevelData.m_ValuesPowerup.burner;
		// Becomes a percentage bonus on photo money in recountScore.
		m_PermanentVariables.cameraUpgrade = camera * m_LevelData.m_ValuesPowerup.camera;
	}

	/**
	 * OBTENER PREFAB DE PARALLAX 2 ALEATORIO
	 */
	private void randomParallax2() {

		// Picks the next index for the second parallax layer. While fewer pieces exist than
		// templates, indices go in order; after that a random index different from the current one
		// is drawn. Example with 3 templates: 0, 1, 2, then random picks that never repeat the
		// previous one.
		int numPrefab = m_ParallaxPrefabs2.GetComponent<SParallaxBackground>().getNumberParallax();

		//SI AÚN TENEMOS PREFABS POR INSTANCIAR
		if(m_CountParallax2 < numPrefab) {
			// The caller increments m_CountParallax2 after this call, so the first call sees 0 and
			// yields index 0.
			m_NumberParallax2 ++;
		}
		//CONSEGUIR RANDOM DE PREFABS
		else {
			if(numPrefab > 1) {
				bool nextNumber = true;
				while (nextNumber) {
					// The integer overload excludes the upper bound, so num is between 0 and
					// numPrefab - 1.
					int num = Random.Range(0,numPrefab);
					if(num != m_NumberParallax2) {
						m_NumberParallax2 = num;
						nextNumber = false;
					}
				}
			}
		}
	}

	/**
	 * OBTENER PREFAB DE PARALLAX ALEATORIO
	 */
	private void randomParallax() {

		// Same selection scheme as randomParallax2, for the first parallax layer.
		int numPrefab = m_ParallaxPrefabs.GetComponent<SParallaxBackground>().getNumberParallax();

		//SI AÚN TENEMOS PREFABS POR INSTANCIAR
		if(m_CountParallax < numPrefab) {
			m_NumberParallax ++;
		}
		//CONSEGUIR RANDOM DE PREFABS
		else {
			if(numPrefab > 1) {
				bool nextNumber = true;
				while (nextNumber) {
					int num = Random.Range(0,numPrefab);
					if(num != m_NumberParallax) {
						m_NumberParallax = num;
						nextNumber = false;
					}
				}
			}
		}
	}

	/**
	 * OBTENER PREFAB DE TERRENO
	 */
	private void randomPrefab() {

		// Same selection scheme as the parallax helpers, counting templates through STerrains.
		int numPrefab = m_TerrainsPrefabs.GetComponent<STerrains>().getNumberTerrains();
		//SI AÚN TENEMOS PREFABS POR INSTANCIAR
		if(m_CountPrefab < numPrefab) {
			m_NumberPrefab ++;
		}
		//CONSEGUIR RANDOM DE PREFABS
		else {
			// With only one terrain the index simply stays, because the retry loop below could
			// never find a different value.
			if(numPrefab > 1) {
				bool nextNumber = true;
				while (nextNumber) {
					int num = Random.Range(0,numPrefab);
					if(num != m_NumberPrefab) {
						m_NumberPrefab = num;
						nextNumber = false;
					}
				}
			}
		}
	}

	/**
	 * INSTANCIAR NUEVO PREFAB DE PARALLAX 2
	 */
	private void instantiateParallax2() {

		// With no container assigned this layer is never built, and its list stays empty for
		// movePrefabs and the destroy methods.
		if (m_ParallaxPrefabs2 == null) {
			return;
		}

		// The test uses <=, so a limit of 5 allows six calls (counts 0 to 5) before "no quedan
		// prefabs" is logged.
		if(m_CountParallax2 <= m_VariablesGame.m_NumberPrefabPerWorld)
		{
			//CONSEGUIR PREFAB RANDOM
			randomParallax2();
			//INICIALIZAR PREFAB DE PARALLAX ALETORIO
			GameObject gObj = Instantiate(m_ParallaxPrefabs2.GetComponent<SParallaxBackground>().getParallax(m_NumberParallax2));
			gObj.SetActive(true);
			gObj.transform.SetParent(transform);
			Vector3 posGobj = gObj.transform.position;
			// Only this layer is pushed back along z, by m_ParallaxDistance.
			gObj.transform.position = new Vector3(posGobj.x,posGobj.y,posGobj.z+m_ParallaxDistance);
			//CONSEGUIR ANCHURO DEL TERRENO
			float width = 300.0f;
			//SI ES EL PRIMERO
			if(m_CountParallax2 == 0) {
				// The first call also makes a copy 300 units to the left of the new piece with
				// only a delete trigger, and adds it to the list before the new piece, so the list
				// stays oldest first.
				GameObject pre = Instantiate(m_ParallaxPrefabs2.GetComponent<SParallaxBackground>().getParallax(m_NumberParallax2));
				pre.SetActive(true);
				pre.transform.SetParent(transform);
				pre.transform.position = new Vector3(gObj.transform.position.x - width, gObj.transform.position.y, gObj.transform.position.z);

				GameObject trigger = Instantiate(Resources.Load<GameObject>("Prefabs/eliminarTerreno"));
				trigger.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
				trigger.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_PARALLAX2);
				trigger.transform.SetParent(pre.transform);
				// Delete triggers sit 200 units past the fixed 300-unit width; parallax pieces use
				// that width and are not measured.
				trigger.transform.localPosition = new Vector3(width+200.0f,0.0f,0.0f);

				m_ListParallax2.Add(pre);
			}
			//SI NO
			else {
				if(m_CountPrefab > 0) {
					// Later pieces are placed 300 units to the right of the last piece in the
					// list, so they join edge to edge.
					gObj.transform.position = new Vector3(m_ListParallax2[m_ListParallax2.Count - 1].transform.position.x + width, m_ListParallax2[m_ListParallax2.Count - 1].transform.position.y, m_ListParallax2[m_ListParallax2.Count - 1].transform.position.z);
				}
			}

			//COLOCAR TRIGGER CREADORES
			GameObject trigger1 = Instantiate(Resources.Load<GameObject>("Prefabs/crearTerreno"));
			trigger1.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
			trigger1.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_PARALLAX2);
			trigger1.transform.SetParent(gObj.transform);
			// The create trigger lies at 250 and the delete trigger at 500 in local x, so as the
			// piece moves left, the create trigger reaches any fixed point before the delete
			// trigger does.
			trigger1.transform.localPosition = new Vector3(width-50.0f,0.0f,0.0f);

			GameObject trigger2 = Instantiate(Resources.Load<GameObject>("Prefabs/eliminarTerreno"));
			trigger2.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
			trigger2.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_PARALLAX2);
			trigger2.transform.SetParent(gObj.transform);
			trigger2.transform.localPosition = new Vector3(width+200.0f,0.0f,0.0f);

			//COLOCAR PREFAB A LISTA
			m_CountParallax2 ++;
			m_ListParallax2.Add(gObj);
		}
		else
		{
			// Past the limit no piece is added, while delete triggers on existing pieces still
			// remove them.
			Debug.Log("no quedan prefabs");
		}
	}

	/**
	 * INSTANCIAR NUEVO PREFAB DE PARALLAX
	 */
	private void instantiateParallax() {

		if (m_ParallaxPrefabs == null) {
			return;
		}

		// Same construction as instantiateParallax2, without the z offset.
		if(m_CountParallax <= m_VariablesGame.m_NumberPrefabPerWorld)
		{
			//CONSEGUIR PREFAB RANDOM
			randomParallax();
			//INICIALIZAR PREFAB DE PARALLAX ALETORIO
			GameObject gObj = Instantiate(m_ParallaxPrefabs.GetComponent<SParallaxBackground>().getParallax(m_NumberParallax));
			gObj.SetActive(true);
			gObj.transform.SetParent(transform);
			//CONSEGUIR ANCHURO DEL TERRENO
			float width = 300.0f;
			//SI ES EL PRIMERO
			if(m_CountParallax == 0) {
				GameObject pre = Instantiate(m_ParallaxPrefabs.GetComponent<SParallaxBackground>().getParallax(m_NumberParallax));
				pre.SetActive(true);
				pre.transform.SetParent(transform);
				pre.transform.position = new Vector3(gObj.transform.position.x - width, gObj.transform.position.y, gObj.transform.position.z);

				GameObject trigger = Instantiate(Resources.Load<GameObject>("Prefabs/eliminarTerreno"));
				trigger.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
				trigger.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_PARALLAX);
				trigger.transform.SetParent(pre.transform);
				trigger.transform.localPosition = new Vector3(width+200.0f,0.0f,0.0f);

				m_ListParallax.Add(pre);
			}
			//SI NO
			else {
				if(m_CountPrefab > 0) {
					gObj.transform.position = new Vector3(m_ListParallax[m_ListParallax.Count - 1].transform.position.x + width, m_ListParallax[m_ListParallax.Count - 1].transform.position.y, m_ListParallax[m_ListParallax.Count - 1].transform.position.z);
				}
			}

			//COLOCAR TRIGGER CREADORES
			GameObject trigger1 = Instantiate(Resources.Load<GameObject>("Prefabs/crearTerreno"));
			trigger1.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
			trigger1.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_PARALLAX);
			trigger1.transform.SetParent(gObj.transform);
			trigger1.transform.localPosition = new Vector3(width-50.0f,0.0f,0.0f);

			GameObject trigger2 = Instantiate(Resources.Load<GameObject>("Prefabs/eliminarTerreno"));
			trigger2.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
			trigger2.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_PARALLAX);
			trigger2.transform.SetParent(gObj.transform);
			trigger2.transform.localPosition = new Vector3(width+200.0f,0.0f,0.0f);

			//COLOCAR PREFAB A LISTA
			m_CountParallax ++;
			m_ListParallax.Add(gObj);
		}
		else
		{
			Debug.Log("no quedan prefabs");
		}
	}

	/**
	 * INSTANCIAR NUEVO PREFAB DE TERRENOS
	 */
	private void instantiatePrefab() {

		// Terrain pieces are measured with getMaxWidthPrefab instead of using a fixed width, so
		// each join depends on the widest child renderer.
		if(m_CountPrefab <= m_VariablesGame.m_NumberPrefabPerWorld)
		{
			//CONSEGUIR PREFAB RANDOM
			randomPrefab();
			//INICIALIZAR PREFAB DE TERRENO ALETORIO
			GameObject gObj = Instantiate(m_TerrainsPrefabs.GetComponent<STerrains>().getTerrain(m_NumberPrefab));
			gObj.SetActive(true);
			gObj.transform.SetParent(transform);
			//CONSEGUIR ANCHURO DEL TERRENO
			float width = getMaxWidthPrefab(gObj);
			//SI ES EL PRIMERO
			if(m_CountPrefab == 0) {
				GameObject pre = Instantiate(m_TerrainsPrefabs.GetComponent<STerrains>().getTerrain(m_NumberPrefab));
				pre.SetActive(true);
				pre.transform.SetParent(transform);
				// The copy behind is offset by a fixed 300 units, whatever width was measured.
				pre.transform.position = new Vector3(gObj.transform.position.x - 300.0f, gObj.transform.position.y, gObj.transform.position.z);

				GameObject trigger = Instantiate(Resources.Load<GameObject>("Prefabs/eliminarTerreno"));
				trigger.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
				trigger.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_TERRAIN);
				trigger.transform.SetParent(pre.transform);
				// In the desert world the delete trigger is at width + 150 and the create trigger
				// at width - 50; in other worlds both sit at width + 50.
				if(m_PermanentVariables.world == WorldType.WT_DESERT) {
					trigger.transform.localPosition = new Vector3(width+150.0f,0.0f,0.0f);
				}
				else {
					trigger.transform.localPosition = new Vector3(width+50.0f,0.0f,0.0f);
				}

				m_ListTerrains.Add(pre);
			}
			//SI NO
			else {
				if(m_CountPrefab > 0) {
					// Places the new piece at the last piece's x plus the new piece's width.
					// Example: last at x 100 and new width 80 give x 180.
					gObj.transform.position = new Vector3(m_ListTerrains[m_ListTerrains.Count - 1].transform.position.x + width, m_ListTerrains[m_ListTerrains.Count - 1].transform.position.y, m_ListTerrains[m_ListTerrains.Count - 1].transform.position.z);
				}
			}
			
			//COLOCAR TRIGGER CREADORES
			GameObject trigger1 = Instantiate(Resources.Load<GameObject>("Prefabs/crearTerreno"));
			trigger1.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
			trigger1.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_TERRAIN);
			trigger1.transform.SetParent(gObj.transform);
			if(m_PermanentVariables.world == WorldType.WT_DESERT) {
				trigger1.transform.localPosition = new Vector3(width-50.0f,0.0f,0.0f);
			}
			else {
				trigger1.transform.localPosition = new Vector3(width+50.0f,0.0f,0.0f);
			}

			GameObject trigger2 = Instantiate(Resources.Load<GameObject>("Prefabs/eliminarTerreno"));
			trigger2.GetComponent<STrigger>().m_Trigger.AddListener(OnTriggerEvent);
			trigger2.GetComponent<STrigger>().setTypePrefab(TypePrefabCreate.TPC_TERRAIN);
			trigger2.transform.SetParent(gObj.transform);
			if(m_PermanentVariables.world == WorldType.WT_DESERT) {
				trigger2.transform.localPosition = new Vector3(width+150.0f,0.0f,0.0f);
			}
			else {
				trigger2.transform.localPosition = new Vector3(width+50.0f,0.0f,0.0f);
			}

			//COLOCAR PREFAB A LISTA
			m_CountPrefab ++;
			m_ListTerrains.Add(gObj);
		}
		else
		{
			Debug.Log("no quedan prefabs");
		}
	}

	/**
	 * OBTIENE EL ANCHURO DESDE EL MESH MÁS ANCHO DEL PREFAB
	 */
	private float getMaxWidthPrefab(GameObject gObj) {
		// Checks only direct children; if none has a Renderer the width is 0, and consecutive
		// terrain pieces share the same x.
		float maxWidth = 0.0f;
		for (int i = 0; i < gObj.transform.childCount; ++i) {
			Renderer rend = gObj.transform.GetChild(i).GetComponent<Renderer>();
			// Uses the implicit bool conversion of UnityEngine.Object, which is false when the
			// component is missing.
			if(rend) {
				float width = rend.bounds.size.x;
				if(width > maxWidth) {
					maxWidth = width;
				}
			}
		}

		return maxWidth;
	}

	/**
	 * DESTRUIR UN PREFAB CUANDO PASA DETERMINADO TIEMPO
	 */
	private void destroyPrefab() {
		// Always removes the oldest piece, so delete triggers have to fire in spawn order; on an
		// empty list the index read throws.
		Destroy(m_ListTerrains[0]);
		m_ListTerrains.RemoveAt(0);
	}

	/**
	 * DESTRUIR UN PREFAB CUANDO PASA DETERMINADO TIEMPO
	 */
	private void destroyParallax() {
		Destroy(m_ListParallax[0]);
		m_ListParallax.RemoveAt(0);
	}

	/**
	 * DESTRUIR UN PREFAB CUANDO PASA DETERMINADO TIEMPO
	 */
	private void destroyParallax2() {
		Destroy(m_ListParallax2[0]);
		m_ListParallax2.RemoveAt(0);
	}

	/**
	 * GESTIONAR EVENTOS DE ENTRADA Y SALIDA DE TRIGGERS
	 */
	public void OnTriggerEvent(CollisionType type,TypePrefabCreate typePrefab) {
		// Receives the events from the STrigger listeners added in the three instantiate methods;
		// the prefab type picks which layer grows or shrinks.
		if (type == CollisionType.Appear) {
			if(typePrefab == TypePrefabCreate.TPC_TERRAIN) {
				instantiatePrefab();
			}
			else if(typePrefab == TypePrefabCreate.TPC_PARALLAX) {
				instantiateParallax();
			}
			else if(typePrefab == TypePrefabCreate.TPC_PARALLAX2) {
				instantiateParallax2();
			}
		}
		else if (type == CollisionType.Dissapear) {
			if(typePrefab == TypePrefabCreate.TPC_TERRAIN) {
				destroyPrefab();
			}
			else if(typePrefab == TypePrefabCreate.TPC_PARALLAX) {
				destroyParallax();
			}
			else if(typePrefab == TypePrefabCreate.TPC_PARALLAX2) {
				destroyParallax2();
			}
		}
	}

	/**
	 * MENÚ DE RESTA DESPLEGAR
	 */
	private void substractAppear() {
		// Shows the subtraction menu each round, then starts, restarts or resumes the balloon
		// descent that acts as the round timer.
		m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_THINK_SUBSTRACT,m_PocoyoPrefab,0.0f,false,null,"");
		//DESPLEGAR MENÚ DE BOL
		m_ScriptMenuSubstract.appear();

		// While the tutorial's play-game part is active, only the menu opens: there is no descent
		// and no burner restart.
		if (m_PermanentVariables.tutorial > 0 && m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
			return;
		}
		//INICIAR MOVIMIENTO DEL GLOBO
		if(m_IsPlayerLaunch == false)
		{
			float time = 0.0f;
			// A fresh first-world run descends for the full weightUpgrade; a resumed run uses the
			// remaining timeToPlay saved by keepPosCameraBalloon.
			if (m_PermanentVariables.world == WorldType.WT_POCOYOWORLD && m_PermanentVariables.gameFinish == false) {
				time = m_PermanentVariables.weightUpgrade;
			}
			else {
				time = m_PermanentVariables.timeToPlay;
			}
			m_IsPlayerLaunch = true;
			Vector3 pos = m_Player.transform.position;
			//AJUSTAR A 0
			m_TweenManager.iTweenMoveTo(m_Player,new Vector3(pos.x,0.0f,pos.z),time,0.0f,"linear",this.gameObject,"onCompletePlayer");
			//MOVER CÁMARA
			float wait = 16.0f * time / 100.0f;
			m_TweenManager.iTweenMoveTo(Camera.main.gameObject,new Vector3(Camera.main.transform.position.x,5.0f,Camera.main.transform.position.z), time-wait,0.0f,"linear");

		}
		else
		{
			//SI HA PULSADO BURNER
			if (m_IsBurnerActivate) {
				// The burner is marked as used so the next landing ends the game, and
				// weightUpgrade becomes the burner duration so later saves measure remaining time
				// from it.
				m_PermanentVariables.isBurnerUsed = true;
				m_IsBurnerActivate = false;
				m_TimePlaying = 0.0f;
				float time = m_PermanentVariables.burnerUpgrade;
				m_PermanentVariables.weightUpgrade = m_PermanentVariables.burnerUpgrade;
				Vector3 pos = m_Player.transform.position;
				//AJUSTAR A 0
				m_TweenManager.iTweenMoveTo(m_Player,new Vector3(pos.x,0.0f,pos.z),time,0.0f,"linear",this.gameObject,"onCompletePlayer");
				//MOVER CÁMARA
				float wait = 16.0f * time / 100.0f;
				m_TweenManager.iTweenMoveTo(Camera.main.gameObject,new Vector3(Camera.main.transform.position.x,5.0f,Camera.main.transform.position.z), time-wait,0.0f,"linear");
			}
			else {
				//REANUDAR MOVIMIENTO DEL GLOBO Y CÁMARA
				iTween.Resume(m_Player);
				iTween.Resume(Camera.main.gameObject);
			}
		}


	}

	/**
	 * CALLBACK cuando el player se choca con el suelo
	 */
	public void onCompletePlayer() {

		//GAME OVER
		if(m_PermanentVariables.burnerUpgrade == 0 || (m_PermanentVariables.burnerUpgrade > 0 && m_PermanentVariables.isBurnerUsed == true)) {
			// Stores the final distance first; gameOver and playGameOverSound compare it with the
			// record.
			m_PermanentVariables.distance = m_MenuBar.GetComponent<SMenuBarGame>().getDistance();
			// Clears every pending delayed call so no startSubstract or takePhoto fires after
			// landing.
			m_InvokeManager.cancelInvoke();
			if (m_PermanentVariables.world == WorldType.WT_ISLANDS) {
				m_SoundManager.playSoundFX(TypeSound.TS_LANDING_BALLOON_SEA);
			}
			else {
				m_SoundManager.playSoundFX(TypeSound.TS_LANDING_BALLOON);
			}
			// substractDisappear sets GS_OK or GS_FAIL, and the GS_IDLE assignment below overrides
			// it, so flowGame starts no photo or retry after the landing.
			substractDisappear();
			//AQUÍ LA BALLENA
			m_InvokeManager.invokeMethod(this.gameObject,"gameOver",0.3f);
			m_IsUpdate = false;
			m_IsGameFinish = true;
			m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = false;
			m_State = GameState.GS_IDLE;
		}
		else if(m_PermanentVariables.burnerUpgrade > 0 && m_PermanentVariables.isBurnerUsed == false) {
			// Reached only when the burner level is above 0 and not yet used, so each run gets one
			// burner lift.
			launchBurner();
		}

	}

	/// <summary>
	/// Cancels pending calls and closes the menu, then lifts the balloon; the flag makes the next
	/// substractAppear restart the descent with the burner duration.
	/// </summary>
	private void launchBurner() {
		m_InvokeManager.cancelInvoke();
		substractDisappear();
		m_IsBurnerActivate = true;
		m_State = GameState.GS_IDLE;
		Vector3 pos = m_Player.transform.position;
		// Levels above 14 lift the balloon to height 17 in 3 seconds and move the camera to height
		// 14. The camera duration is burnerUpgrade divided by the powerup unit, for example 15 / 5
		// = 3 seconds.
		if (m_PermanentVariables.burnerUpgrade > 14) {
			//MAYOR 14
			m_TweenManager.iTweenMoveTo(m_Player,new Vector3(pos.x,17.0f,pos.z),3.0f,0.0f,"linear",this.gameObject,"onCompletePlayerUP");
			//MOVER CÁMARA
			m_TweenManager.iTweenMoveTo(Camera.main.gameObject,new Vector3(Camera.main.transform.position.x,14.0f,Camera.main.transform.position.z),m_PermanentVariables.burnerUpgrade/m_LevelData.m_ValuesPowerup.burner,0.0f,"easeInOutSine");
			iTween.RotateTo(Camera.main.gameObject,new Vector3(Camera.main.transform.rotation.z - m_PermanentVariables.burnerUpgrade/3f, Camera.main.transform.rotation.y, Camera.main.transform.rotation.z),m_PermanentVariables.burnerUpgrade/m_LevelData.m_ValuesPowerup.burner);
		}
		else {
			//MENOR O IGUAL A 14
			m_TweenManager.iTweenMoveTo(m_Player,new Vector3(pos.x,m_PermanentVariables.burnerUpgrade,pos.z),m_PermanentVariables.burnerUpgrade/m_LevelData.m_ValuesPowerup.burner,0.0f,"linear",this.gameObject,"onCompletePlayerUP");
			m_TweenManager.iTweenMoveTo(Camera.main.gameObject,new Vector3(Camera.main.transform.position.x,m_PermanentVariables.burnerUpgrade,Camera.main.transform.position.z),m_PermanentVariables.burnerUpgrade/m_LevelData.m_ValuesPowerup.burner,0.0f,"easeInOutSine");
		}
	}

	/**
	 * callback cuando el player llega arriba al utilizar el burner
	 */
	public void onCompletePlayerUP() {
		// Restarts the play loop after the burner lift. m_State is GS_IDLE from launchBurner, so
		// the scheduled startSubstract is accepted.
		m_IsCameraLookAtActive = true;
		m_IsUpdate = true;
		m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = true;
		m_IsSubstractStep = true;
		//INICIALIZAR LAS BURBUJAS
		m_ScriptMenuSubstract.initBubble();
		//LAUNCH SUBSTRACT
		m_InvokeManager.invokeMethod(this.gameObject,"startSubstract",Random.Range(m_VariablesGame.m_RangePlaySubstract.x,m_VariablesGame.m_RangePlaySubstract.y));
	}

	//CALCULAR EL DINERO FINAL DE LA PARTIDA
	private void recountScore() {
		//DISTANCIA RECORRIDA
		int score_distance = m_MenuBar.GetComponent<SMenuBarGame>().getDistance() / m_LevelData.getDistanceDivision();
		int score_money = 0;
		score_money += score_distance;
		//FOTOS
		int goodPhotoMoney = m_PermanentVariables.goodPhoto * m_LevelData.getGoodPhotoMoney();
		int doublePhotoMoney = m_PermanentVariables.doublePhoto * m_LevelData.getDoublePhotoMoney();
		//ACTUALIZACIÓN DE MEJORAS - CÁMARA
		int photoMoney = goodPhotoMoney+doublePhotoMoney;
		// The camera upgrade adds a percentage bonus to photo money only, truncated as an integer.
		// Example: photoMoney 90 with cameraUpgrade 15 gives cameraBonus 13 and photoMoney 103.
		int cameraBonus = photoMoney * m_PermanentVariables.cameraUpgrade / 100;
		photoMoney += cameraBonus;
		score_money += photoMoney;
		//ACIERTOS
		int substractMoney = m_PermanentVariables.substracts * m_LevelData.getSubstractMoney();
		score_money += substractMoney;
		//SET VARIABLES
		m_PermanentVariables.money = score_money;
	}

	/// <summary>
	/// On the islands the camera only moves toward the sea; elsewhere it turns to look 5 units
	/// above the balloon and moves to a point beside it over 2.5 seconds.
	/// </summary>
	private void cameraNearBalloon() {
		if (m_PermanentVariables.world == WorldType.WT_ISLANDS) {
			Vector3 camTarget = new Vector3(Camera.main.transform.position.x-3f,6f,Camera.main.transform.position.z+6f);
			iTween.MoveTo (Camera.main.gameObject,camTarget,4.5f);
		}
		else {
			Vector3 dirCam = m_Player.transform.position-Camera.main.transform.position;
			Quaternion camRot = Quaternion.LookRotation(new Vector3(dirCam.x,dirCam.y+5f,dirCam.z));
			Vector3 camTarget = new Vector3(m_Player.transform.position.x+6f,2.0f,m_Player.transform.position.z - 5.0f);
			iTween.RotateTo(Camera.main.gameObject,camRot.eulerAngles,2.5f);
			iTween.MoveTo (Camera.main.gameObject,camTarget,2.5f);
		}
	}

	/**
	 * FINAL DE JUEGO
	 */
	private void gameOver() {
		// On the islands the whale animation runs first, and onCompleteAnimation then picks the
		// character's record or normal ending; other worlds pick it here directly.
		m_AnimationManager.pauseAnimation(m_Player);
		m_SoundManager.stopMusic();
		if (m_PermanentVariables.world == WorldType.WT_ISLANDS) {
			m_SoundManager.playSoundFX(TypeSound.TS_WHALE);
			m_AnimationManager.startAnimation(AnimationState.AS_WHALE_SHOW,m_WhalePrefab,1.0f,true,this.gameObject,"onCompleteAnimation");
		}
		else {
			cameraNearBalloon();
			int record = SGamePackageSave.GetInstance().record;
			int distance = SPermanentGameVariables.GetInstance().distance;
			if (distance > record) {
				m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_GAME_OVER_RECORD,m_PocoyoPrefab,1.0f,true,this.gameObject,"onCompleteAnimation");
			}
			else {
				m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_GAME_OVER,m_PocoyoPrefab,1.0f,true,this.gameObject,"onCompleteAnimation");
			}
			Invoke("playGameOverSound",1.0f);
		}
	}

	/// <summary>
	/// Uses the same strict greater-than record test as the animations, so the sound always matches
	/// the animation shown.
	/// </summary>
	private void playGameOverSound() {
		int record = SGamePackageSave.GetInstance().record;
		int distance = SPermanentGameVariables.GetInstance().distance;
		if (distance > record) {
			m_SoundManager.playSoundFX(TypeSound.TS_FLAG_SEA3);
		}
		else {
			m_SoundManager.playSoundFX(TypeSound.TS_FLAG_SEA);
		}
	}

	/**
	 * MENU DE RESTA DESAPARECER
	 */
	private void substractDisappear() {
		// Reached after a delay from flowGame, and directly on landing, burner and world end. Only
		// an exact 0 left to subtract gives GS_OK; any other value, negative included, gives
		// GS_FAIL, which flowGame handles on the next frame.
		m_AnimationManager.startAnimation(AnimationState.AS_POCOYO_LEAVE_SACK,m_PocoyoPrefab,0.0f,false,null,"");
		int opNumberResult = m_ScriptMenuSubstract.getNumberToSubstract();
		// A world exit already under way (a delayed call after an answer) keeps its state.
		if(m_State != GameState.GS_NEXT_WORLD && m_State != GameState.GS_STOP) {
			if(opNumberResult == 0) {
				m_State = GameState.GS_OK;
			}
			else {
				m_State = GameState.GS_FAIL;
			}
		}
		m_ScriptMenuSubstract.disappear();
	}

	/**
	 * MENU DE FOTO DESPLEGAR
	 */
	private void takePhotoAppear(int number, TypeBird type = TypeBird.TB_NONE, int direction = 1, int rarity=0, TypeBird type2 = TypeBird.TB_NONE, int direction2 = 1, int rarity2=0) {
		// number is the count of birds in the picture: 0 shows an empty photo, 1 a single bird, 2
		// a double. Each case schedules onCompletePhoto after m_TimeRevealEndPhoto.
		m_AnimationManager.startAnimation(AnimationState.AS_CAMERA_TAKE_PHOTO,m_PocoyoPrefab,0.0f,false,null,"");
		if(number == 0) {
			Debug.Log("No pajaro");
			m_MenuPhoto.GetComponent<SMenuPhotoGame>().appear(m_VariablesGame.m_TimeRevealPhoto,m_VariablesGame.m_TimeFlashPhoto,number);
			//SI NINGÚN PAJARO
			m_MenuPhoto.GetComponent<SMenuPhotoGame>().setPhoto(TypePhoto.TP_NONE_BIRD,type,direction, rarity, TypeBird.TB_NONE, 1,0);
			m_InvokeManager.invokeMethod(this.gameObject,"onCompletePhoto",m_VariablesGame.m_TimeRevealEndPhoto);
		}
		else if(number == 1) {
			// In the tutorial the first bird photo closes the bird window, so no more birds are
			// relaunched.
			if (m_IsShowingBirds && m_PermanentVariables.tutorial > 0) {
				if (m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
					m_IsShowingBirds = false;
				}
			}
			m_MenuPhoto.GetComponent<SMenuPhotoGame>().appear(m_VariablesGame.m_TimeRevealPhoto,m_VariablesGame.m_TimeFlashPhoto,number);
			m_InvokeManager.invokeMethod(this.gameObject,"onCompletePhoto",m_VariablesGame.m_TimeRevealEndPhoto);
			//SI DETECTA UN PAJARO
			m_MenuPhoto.GetComponent<SMenuPhotoGame>().setPhoto(TypePhoto.TP_NEAR,type,direction, rarity, TypeBird.TB_NONE, 1,0);
		}
		else if(number > 1) {
			m_MenuPhoto.GetComponent<SMenuPhotoGame>().appear(m_VariablesGame.m_TimeRevealPhoto,m_VariablesGame.m_TimeFlashPhoto,number);
			m_InvokeManager.invokeMethod(this.gameObject,"onCompletePhoto",m_VariablesGame.m_TimeRevealEndPhoto);
			//SI DETECTA DOS PAJAROS
			if(number == 2) {
				m_MenuPhoto.GetComponent<SMenuPhotoGame>().setPhoto(TypePhoto.TP_TWO_BIRD,type,direction, rarity, type2, direction2, rarity2);
			}
		}
		// In the tutorial the game resumes at once, and the next step opens after the photo reveal
		// time.
		if (m_PermanentVariables.tutorial > 0) {
			if (m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
				Debug.Log("llamar tutorial");
				resumeGameTutorial();
				Invoke ("callShowTutorial",m_VariablesGame.m_TimeRevealPhoto);
			}
		}
	}

	/**
	 * MENU DE FOTO DESAPARECER
	 */
	private void takePhotoDisappear() {
		// Ends a photo: when no bird is still flying and no more will be launched, the subtraction
		// loop restarts; otherwise the state returns to GS_PHOTO so further birds can be
		// photographed.
		bool isPhotoReveal = m_MenuPhoto.GetComponent<SMenuPhotoGame>().getIsPhotoReveal();
		Debug.Log("m_IsShowingBirds "+m_IsShowingBirds+" m_CountBirds "+m_CountBirds+" m_IsPhotoReveal "+isPhotoReveal);
		//SI NO APARECEN MÁS BIRDS Y NO HAY BIRDS MOSTRÁNDOSE, RESTAR
		if(!m_IsShowingBirds && m_CountBirds <= 0) {
			// With tutorial at 2 the loop does not restart, because finishTutorialComponent ends
			// that run.
			if(m_State != GameState.GS_NEXT_WORLD && m_State != GameState.GS_STOP && m_PermanentVariables.tutorial < 2) {
				m_IsPausePhotoStep = false;
				substractAgain();
			}
		}
		else {
			if(m_State != GameState.GS_NEXT_WORLD && m_State != GameState.GS_STOP && m_PermanentVariables.tutorial < 2) {
				m_State = GameState.GS_PHOTO;
			}
		}
		m_MenuPhoto.GetComponent<SMenuPhotoGame>().disappear();
		m_AnimationManager.startAnimation(AnimationState.AS_CAMERA_LEAVE,m_PocoyoPrefab,0.0f,false,null,"");
	}

	/**
	 * POKAR PHOTO - MOSTRAR BIRDS...
	 */
	private void takePhoto() {
		// Scheduled from GS_OK. It opens a bird window lasting m_TimeTakePhoto, launches the birds
		// and switches flowGame to tap handling.
		m_AnimationManager.startAnimation(AnimationState.AS_CAMERA_TAKE,m_PocoyoPrefab,0.0f,false,null,"");
		m_ScriptMenuSubstract.resetBagsPosition();
		m_IsShowingBirds = true;
		m_InvokeManager.invokeMethod(this.gameObject,"stopShowBirds",m_VariablesGame.m_TimeTakePhoto);
		loadBirds();
		m_State = GameState.GS_PHOTO;
		showTutorial ("resumeGameTutorial");
	}

	/**
	 * CALLBACK STOP SHOW BIRDS
	 */
	private void stopShowBirds() {
		m_IsShowingBirds = false;
	}

	/**
	 * ABRIR SUBSTRACT
	 */
	public void startSubstract() {
		// Ignored unless the state is GS_IDLE, so a stale delayed call during a photo or a world
		// exit does nothing.
		if(m_State == GameState.GS_IDLE) {
			m_ScriptMenuSubstract.startSubstract();
			// Bag positions are reset only after a wrong answer or a burner lift, and saved again
			// once the menu has appeared.
			if (m_IsSubstractFail || m_IsBurnerActivate) {
				m_ScriptMenuSubstract.resetBagsPosition();
			}
			substractAppear();
			m_ScriptMenuSubstract.saveBagsPosition();
			m_State = GameState.GS_SUBSTRACT;
			showTutorial("resumeGameTutorial");
		}
	}

	/// <summary>
	/// At TS_START2 the buttons of bags 0, 2, 3 and 4 are disabled, leaving only bag 1 clickable
	/// for the tutorial's first subtraction.
	/// </summary>
	public void callShowTutorial() {
		//CALLBACK: SHOW TUTORIAL
		Debug.Log("call show tutorial hierarchy"+m_Tutorial.activeInHierarchy);
		if(m_Tutorial.GetComponent<STutorial>() && m_Tutorial.GetComponent<STutorial>().getStep() == TutorialStep.TS_START2) {
			m_ScriptMenuSubstract.getBagObject(0).GetComponent<UnityEngine.UI.Button>().enabled = false;
			m_ScriptMenuSubstract.getBagObject(2).GetComponent<UnityEngine.UI.Button>().enabled = false;
			m_ScriptMenuSubstract.getBagObject(3).GetComponent<UnityEngine.UI.Button>().enabled = false;
			m_ScriptMenuSubstract.getBagObject(4).GetComponent<UnityEngine.UI.Button>().enabled = false;
		}

		showTutorial("resumeGameTutorial");
	}

	/**
	 * VOLVER A RESTAR
	 */
	private void substractAgain() {
		// After a wrong answer the next round comes in 0.5 seconds, otherwise after a random
		// delay. GS_IDLE lets that startSubstract through.
		m_IsSubstractStep = true;
		Debug.Log("Substract again");
		//INICIALIZAR LAS BURBUJAS
		m_ScriptMenuSubstract.initBubble();
		if(m_IsSubstractFail) {
			m_InvokeManager.invokeMethod(this.gameObject,"startSubstract",0.5f);
		}
		else {
			m_InvokeManager.invokeMethod(this.gameObject,"startSubstract",Random.Range(m_VariablesGame.m_RangePlaySubstract.x,m_VariablesGame.m_RangePlaySubstract.y));
		}
		m_State = GameState.GS_IDLE;
	}

	/**
	 * MOSTRAR BIRDS
	 */
	private void showBird(int indexBird) {
		// Birds are launched only while the photo window is open; calls after stopShowBirds do
		// nothing.
		if (m_IsShowingBirds) {

			// The tutorial bird is always the same: index 2, flipped direction, 1 unit above the
			// camera, a 5-second flight after 1 second, and the TB_PAJARITO sound.
			if (m_PermanentVariables.tutorial > 0 && m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
				//TUTORIAL - SETTINGS
				m_CountBirds ++;
				int indexRandomPrefab = 2; //eagle
				Vector3 posCamera = Camera.main.transform.position;
				// Birds fly in a plane 7 units in front of the camera along z, plus the optional z
				// offset.
				posCamera.z += 7.0f;
				float posY = 1.0f;
				int dir = 0;
				float posZ = 0.0f;
				float time = 5.0f;
				BirdAsset bird = m_ListAssetsBirds[indexRandomPrefab];
				GameObject gObj = Instantiate (bird.asset);
				bird.asset = gObj;
				bird.direction = 1;
				bird.collision = false;

				//direction
				float posMinBirdX = m_VariablesGame.m_RangeBirdX.x;
				float posMaxBirdX = m_VariablesGame.m_RangeBirdX.y;
				// Direction 0 swaps the start and end of the X range, turns the model 180 degrees
				// and records direction 2.
				if(dir == 0) {
					float posMinBirdXAux = m_VariablesGame.m_RangeBirdX.x;
					posMinBirdX = m_VariablesGame.m_RangeBirdX.y;
					posMaxBirdX = posMinBirdXAux;
					gObj.transform.Rotate(new Vector3 (0.0f,180.0f,0.0f));
					bird.direction = 2;
				}

				// Positions are offsets from the camera. Example: camera x 10 and X range (-12,
				// 12) with dir 0 give start x 22 and end x -2.
				Vector3 posBirdStart = new Vector3(posCamera.x+posMinBirdX,posCamera.y+posY,posCamera.z+posZ);
				Vector3 posBirdEnd = new Vector3(posCamera.x+posMaxBirdX,posCamera.y+posY,posCamera.z+posZ);

				float delay = 1.0f;

				//position
				gObj.transform.position = posBirdStart;

				//add element list
				m_ListBirds.Add(bird);
				m_ListTypeBird.Add(indexRandomPrefab);

				//translation
				object[] parameters = new object[]{m_ListBirds.Count - 1,indexRandomPrefab};
				m_TweenManager.iTweenMoveTo(gObj,posBirdEnd,time,delay,"linear",this.gameObject,"onCompleteBird",parameters);
				object[] parameterFx = new object[]{TypeBird.TB_PAJARITO};
				m_InvokeManager.invokeMethod(this.gameObject,"launchFxBird",delay,parameterFx);
			}
			else {
				m_CountBirds ++;
				// Rarity is drawn from the level's weighted percentages and scales the tween
				// duration; a larger product means a longer, slower crossing.
				int indexRandomPrefab = Random.Range(0,m_ListAssetsBirds.Count);
				int[] percentages = m_LevelData.getPercentageBirds();
				int rarity = SUtils.GetInstance().getRandomIndex(percentages);
				Vector3 posCamera = Camera.main.transform.position;
				posCamera.z += 7.0f;
				float posY = Random.Range(m_VariablesGame.m_RangeBirdY.x,m_VariablesGame.m_RangeBirdY.y);
				// The integer overload gives 0 or 1, so each direction is equally likely.
				int dir = Random.Range(0,2);
				float posZ = Random.Range(m_VariablesGame.m_RangeBirdZ.x, m_VariablesGame.m_RangeBirdZ.y);
				float time = m_VariablesGame.m_VelocityBird * m_LevelData.getVelocityBird(rarity);

				BirdAsset bird = m_ListAssetsBirds[indexRandomPrefab];
				GameObject gObj = Instantiate (bird.asset);
				bird.asset = gObj;
				bird.direction = 1;
				bird.collision = false;
				bird.birdRarity = rarity;

				//direction
				float posMinBirdX = m_VariablesGame.m_RangeBirdX.x;
				float posMaxBirdX = m_VariablesGame.m_RangeBirdX.y;
				if(dir == 0) {
					float posMinBirdXAux = m_VariablesGame.m_RangeBirdX.x;
					posMinBirdX = m_VariablesGame.m_RangeBirdX.y;
					posMaxBirdX = posMinBirdXAux;
					gObj.transform.Rotate(new Vector3 (0.0f,180.0f,0.0f));
					bird.direction = 2;
				}

				Vector3 posBirdStart = new Vector3(posCamera.x+posMinBirdX,posCamera.y+posY,posCamera.z+posZ);
				Vector3 posBirdEnd = new Vector3(posCamera.x+posMaxBirdX,posCamera.y+posY,posCamera.z+posZ);

				// Each slot value selects its own launch-delay range, so the slots in one photo
				// start at different times.
				Vector2 deltaMax = m_LevelData.getRangeLaunchBirds(indexBird);
				float delay = Random.Range(deltaMax.x,deltaMax.y);

				//position
				gObj.transform.position = posBirdStart;

				//add element list
				m_ListBirds.Add(bird);
				m_ListTypeBird.Add(indexBird);

				//translation
				object[] parameters = new object[]{m_ListBirds.Count - 1,indexBird};
				m_TweenManager.iTweenMoveTo(gObj,posBirdEnd,time,delay,"linear",this.gameObject,"onCompleteBird",parameters);
				// The bird sound is scheduled with the same delay as the flight, so it plays when
				// the bird starts moving.
				object[] parameterFx = new object[]{bird.typeBird};
				m_InvokeManager.invokeMethod(this.gameObject,"launchFxBird",delay,parameterFx);
			}
		}
	}

	/// <summary>
	/// Bird types without their own sound fall back to TS_PAJARITO.
	/// </summary>
	private void launchFxBird(object[] parameters) {
		TypeBird type = (TypeBird) parameters[0];
		TypeSound typeSound;
		switch (type) {
		case TypeBird.TB_GAVIOTA:
			typeSound = TypeSound.TS_SEAGULL;
			break;
		case TypeBird.TB_PAJARITO:
			typeSound = TypeSound.TS_PAJARITO;
			break;
		case TypeBird.TB_PAJAROTO:
			typeSound = TypeSound.TS_PAJAROTO;
			break;
		case TypeBird.TB_TUCAN:
			typeSound = TypeSound.TS_TUCAN;
			break;
		default:
			typeSound = TypeSound.TS_PAJARITO;
			break;
		}
		m_SoundManager.playSoundFX(typeSound);
	}

	/**
	 * CARGAR BIRDS
	 */
	private void loadBirds() {
		// Outside the tutorial, the array length sets how many birds fly at once, and each element
		// is passed to showBird as the slot value.
		if (m_PermanentVariables.tutorial > 0 && m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
			showBird(0); //MOSTRAR PAJARO EN ESPECIAL
		}
		else {
			//LEER PERCENTAGES
			int[] percentages = m_LevelData.getNumberBirds();
			for (int i = 0; i < percentages.Length; ++i) {
				showBird(percentages[i]);
			}
		}
	}

	/**
	 * FINALIZA EL MOVIMIENTO DE UN PAJARO
	 */
	public void onCompleteBird(object[] parameters) {
		// Decremented before anything else, so a relaunch that follows brings the count back.
		// Example: 3 goes to 2, then showBird makes it 3 again.
		m_CountBirds --;
		Debug.Log("onCompleteBird ");
		// After the window closes, finished birds are destroyed; when the last one finishes and no
		// photo is being revealed, the round returns to subtraction.
		if(!m_IsShowingBirds) {
			//SI NO ESTÁ SACÁNDO UNA FOTO
			int id = (int) parameters[0];
			bool isPhotoReveal = m_MenuPhoto.GetComponent<SMenuPhotoGame>().getIsPhotoReveal();
			Debug.Log("ID "+id+" Count Birds: "+m_CountBirds+" PhotoReveal "+isPhotoReveal);
			Destroy(m_ListBirds[id].asset);
			// While a photo is still revealing, takePhotoDisappear restarts the loop instead.
			if(m_CountBirds <= 0 && !isPhotoReveal) {
				m_IsPausePhotoStep = false;
				//FINALIZAN TODOS LOS ESTADOS BIRDS APARECIENDO Y LA FOTO YA ESTÁ DESAPARECIENDO
				//VOLVEMOS A SACAR EL MENU DE RESTA O NO
				m_ListBirds.Clear(); //LIMPIAR
				m_CountBirds = 0;
				if(m_State != GameState.GS_NEXT_WORLD  && m_State != GameState.GS_STOP && m_PermanentVariables.tutorial < 2) {
					substractAgain();
				}
			}
		}
		else if(m_IsShowingBirds) {
			// While the window is open, a finished bird is replaced in the same slot, unless the
			// world is ending.
			int id = (int) parameters[0];
			int indexRandomPrefab = (int)parameters[1];
			Destroy(m_ListBirds[id].asset);
			//SI AÚN SIGUE SACAÁNDOSE FOTOS CON MÁS PAJAROS
			if(m_State != GameState.GS_NEXT_WORLD ) {
				showBird(indexRandomPrefab); //AÚN NO SE HA FINALIZADO LA MUESTRA DE PAJAROS
			}
		}

	}

	/**
	 * CALLBACK CUANDO TERMINA EL TIEMPO DE MOSTRAR LA FOTO
	 */
	public void onCompletePhoto() {
		takePhotoDisappear();
	}

	/**
	 * MOVER PREFABS DE TERRENO...
	 */
	private void movePrefabs() {
		//velocidad juego + velocidad globo
		for (int i = 0; i < m_ListTerrains.Count; ++i) {
			// Terrain moves at velocityUpgrade units per second, while the parallax layers use
			// their own fixed speeds. Example: 6 units per second at 60 frames per second gives
			// 0.1 units per frame.
			m_ListTerrains[i].transform.position += Vector3.left * Time.deltaTime * m_PermanentVariables.velocityUpgrade;
		}
		//velocidad parallax
		for (int i = 0; i < m_ListParallax.Count; ++i) {
			m_ListParallax[i].transform.position += Vector3.left * Time.deltaTime * m_VariablesGame.VelocityParallax1;
		}
		for (int i = 0; i < m_ListParallax2.Count; ++i) {
			m_ListParallax2[i].transform.position += Vector3.left * Time.deltaTime * m_VariablesGame.VelocityParallax2;
		}
	}

	/**
	 * GUARDA LA POSICIÓN DE LA CÁMARA, LA ROTACIÓN Y LA DEL GLOBO
	 */
	private void keepPosCameraBalloon() {
		// Saves what Start needs to continue in the next world: camera and balloon transforms,
		// distance and remaining descent time. Example: weightUpgrade 40 with 12 seconds played
		// stores 28.
		m_PermanentVariables.cameraPosition = Camera.main.transform.position;
		m_PermanentVariables.cameraRotation = Camera.main.transform.rotation;
		m_PermanentVariables.balloonPosition = m_Player.transform.position;
		m_PermanentVariables.distance = m_MenuBar.GetComponent<SMenuBarGame>().getDistance();
		m_PermanentVariables.timeToPlay = m_PermanentVariables.weightUpgrade - m_TimePlaying;
	}

	/**
	 * LANZAR SONIDO EN BASE A LA RAREZA
	 */
	private void soundPocoyoRarityBird(int rarity) {
		// Rarity 0 and values outside 1 to 4 play nothing; 1 and 2 play the rare-photo sound, 3
		// and 4 play applause.
		switch (rarity) {
		case 0:
			break;
		case 1:
		case 2:
			m_SoundManager.playSoundFX(TypeSound.TS_PHOTO_RARE1);
			break;
		case 3:
		case 4:
			m_SoundManager.playSoundFX(TypeSound.TS_APPLAUSE);
			break;
		default:

			break;
		}
	}

	private void particlesRarity(object[] param) {
	}

	/**
	 * GESTIONA LOS ESTADOS DE RESTA, SACAR FOTOS,...
	 */
	private void flowGame() {
		// Runs every frame unless the back popup is open; each case either waits for input or acts
		// once and changes state.
		switch (m_State) {
		case GameState.GS_IDLE:
			break;
		case GameState.GS_SUBSTRACT:
			m_IsSubstractStep = true;
			// Time spent with the tutorial active is not counted toward the descent time saved at
			// a world exit.
			if (!m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
				m_TimePlaying += Time.deltaTime;
			}
			int numberSubs = m_ScriptMenuSubstract.getNumberToSubstract();
			// A value below zero is also treated as finished, but only an exact 0 is scored as
			// right.
			if(numberSubs <=0) {
				if (m_PermanentVariables.tutorial > 0 && m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
					//TUTORIAL MODE
					if (m_IsTutorialSubstractFinish) {
						m_IsSubstractStep = false;
						m_IsTutorialSubstractFinish = false;
						/*LAUNCH SUBSTRACT RESULT RIGHT - SABE RESTAR**********************/
						m_State = GameState.GS_IDLE;
						// Switching to GS_IDLE first keeps this branch from running again, and
						// substractDisappear fires later and sets GS_OK or GS_FAIL.
						m_InvokeManager.invokeMethod(this.gameObject,"substractDisappear",m_VariablesGame.m_TimeMenuSubstractDissapear);
						m_ScriptMenuSubstract.interactableButtons(false);
						iTween.Pause(m_Player);
						iTween.Pause(Camera.main.gameObject);
						m_ScriptMenuSubstract.setSprite(SMenuSubstractGame.TypeSprite.TS_POCOYO_HAPPY);
						//ANIMACION TEXTO OK
						m_ScriptMenuSubstract.showMessageResult(true);
						m_SoundManager.playSoundFX(TypeSound.TS_SUB_OK);
					}
				}
				else {
					m_IsSubstractStep = false;
					/*LAUNCH SUBSTRACT RESULT RIGHT - SABE RESTAR**********************/
					m_State = GameState.GS_IDLE;
					m_InvokeManager.invokeMethod(this.gameObject,"substractDisappear",m_VariablesGame.m_TimeMenuSubstractDissapear);
					m_ScriptMenuSubstract.interactableButtons(false);

					// Only an exact 0 counts as correct. Example: 7 - 3 - 5 leaves -1, so the
					// round is finished but scored as wrong.
					if(numberSubs == 0) {
						//ACTUALIZAR PUNTUACIÓN PARA LA FINAL
						m_PermanentVariables.substracts ++;
						// A correct answer pauses the descent; the next substractAppear resumes
						// it. After a wrong answer the balloon keeps falling.
						iTween.Pause(m_Player);
						iTween.Pause(Camera.main.gameObject);
						m_ScriptMenuSubstract.setSprite(SMenuSubstractGame.TypeSprite.TS_POCOYO_HAPPY);
						//ANIMACION TEXTO OK
						m_ScriptMenuSubstract.showMessageResult(true);
						m_SoundManager.playSoundFX(TypeSound.TS_SUB_OK);
					}
					else {
						m_ScriptMenuSubstract.changeColorBags(Color.red);
						m_ScriptMenuSubstract.setSprite(SMenuSubstractGame.TypeSprite.TS_POCOYO_SADNESS);
						//ANIMACION TEXTO KO
						m_ScriptMenuSubstract.showMessageResult(false);
						m_SoundManager.playSoundFX(TypeSound.TS_SUB_FAIL);
					}
				}
			}
			else if(m_ScriptMenuSubstract.getNotPossibleResult()) {
				/*LAUNCH SUBSTRACT RESULT WRONG - EQUIVOCADO RESTAR***************************************/
				m_State = GameState.GS_IDLE;
				m_InvokeManager.invokeMethod(this.gameObject,"substractDisappear",m_VariablesGame.m_TimeMenuSubstractDissapear);
				// The flag is cleared here so the next round starts without a pending impossible
				// result.
				m_ScriptMenuSubstract.setNotPossibleResult(false); //RESTABLECER VALOR POSIBLE
				//CAMBIAR COLOR BURBUJAS
				m_ScriptMenuSubstract.changeColorBags(Color.red);
				m_ScriptMenuSubstract.setSprite(SMenuSubstractGame.TypeSprite.TS_POCOYO_SADNESS);
				//ANIMACION TEXTO KO
				m_ScriptMenuSubstract.showMessageResult(false);
				m_SoundManager.playSoundFX(TypeSound.TS_SUB_FAIL);
			}
			break;
		case GameState.GS_OK:
			//RESTAR BIEN
			m_IsSubstractFail = false;
			m_ScriptMenuSubstract.setSprite(SMenuSubstractGame.TypeSprite.TS_POCOYO_IDLE);
			m_ScriptMenuSubstract.changeColorBags(Color.white);
			m_State = GameState.GS_IDLE;
			m_InvokeManager.invokeMethod(this.gameObject,"takePhoto",Random.Range(m_VariablesGame.m_RangePlayPhoto.x,m_VariablesGame.m_RangePlayPhoto.y));
			break;
		case GameState.GS_FAIL:
			//RESTAR MAL
			m_IsSubstractFail = true;
			m_ScriptMenuSubstract.setSprite(SMenuSubstractGame.TypeSprite.TS_POCOYO_IDLE);
			m_ScriptMenuSubstract.changeColorBags(Color.white);
			substractAgain();
			break;
		case GameState.GS_PHOTO:
			m_IsSubstractStep = false;
			//TUTORIAL
			m_IsPausePhotoStep = true;
			// In the tutorial a tap is not needed: the photo step opens once, when the first
			// bird's x is at least 18 and below 19.
			if(m_PermanentVariables.tutorial > 0 && m_IsTutorialPhotoFinish == false && m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
				if(m_ListBirds.Count > 0) {
					Debug.Log("Position Bird "+m_ListBirds[0].asset.transform.position);
					if(m_ListBirds[0].asset.transform.position.x >= 18.0f) {
						if(m_ListBirds[0].asset.transform.position.x < 19.0f) {
							m_IsTutorialPhotoFinish = true;
							showTutorial("resumeGameTutorial");
						}
					}
				}
			}
			else {
				// && binds tighter than ||, so this reads as a new first touch, or a mouse button
				// press in the same frame.
				if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0)) {
					Debug.Log("PHOTO");
					m_ListCurrentIdsBird.Clear();
					/*HAY PAJAROS*************************************************/
					Ray ray;
					if(Application.platform == RuntimePlatform.WindowsEditor) {
						ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					}else{
						//replace with touch position
						ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					}

					// Only colliders on the "birds" layer are hit, so clouds and terrain never
					// count as a photo.
					int layerMask = 1 << LayerMask.NameToLayer("birds");
					RaycastHit[] hits = Physics.RaycastAll(ray,Mathf.Infinity,layerMask);
					int numHits = hits.Length;

					//comprobar si back pulsado
					Debug.Log ("Hits "+numHits);
					// A tap that hits no bird but lands inside the back button's rectangle leaves
					// the photo phase. If the player answers AP_YES, onCompletePopup restores
					// GS_PHOTO.
					if(numHits <= 0) {
						//buscar posicion del boton
						Vector3 posButton = m_BackButton.transform.position;
						Vector2 size = m_BackButton.GetComponent<RectTransform>().rect.size;
						Rect rectButton = new Rect(posButton.x - (size.x/2), posButton.y - (size.y/2), size.x, size.y);
						if(rectButton.Contains(Input.mousePosition)) {
							m_State = GameState.GS_IDLE;
							return;
						}
					}

					//COMPROBAR PAJAROS
					if(m_PermanentVariables.tutorial > 0 && m_Tutorial.GetComponent<STutorial>().isActivePlayGame()) {
						if(numHits <= 0) {
							return;
						}
						else {
							bool correctObject = false;
							for (int i = 0; i < numHits; ++i) {
								if(hits[i].collider != null) {
									GameObject bird = hits[i].collider.gameObject;
									// In the tutorial, a hit counts when the bird is in the bird
									// list, wherever a relaunch put it.
									if(m_ListBirds.Exists(b => b.asset.Equals(bird))) {
										correctObject = true;
									}
								}
							}
							if(!correctObject) {
								Debug.Log("No FOTO");
								return;
							}
						}
					}

					//UNO
					if(numHits == 1) {
						//SI HAY UN PAJARO
						if(hits[0].collider != null) {
							GameObject bird = hits[0].collider.gameObject;
							bool find = false;
							int idBird = -1;
							for (int i = 0; i < m_ListBirds.Count; ++i) {
								if(m_ListBirds[i].asset.Equals(bird)) {
									idBird = i;
									find = true;
								}
							}
							bool isCollision = m_ListBirds[idBird].collision;
							if(find && !isCollision) {
								m_ListCurrentIdsBird.Add(idBird);
								//SONIDO
								m_SoundManager.playSoundFX(TypeSound.TS_PHOTO_OK);

								//CANCELAR INVOKE - TERMINAR FOTO
								m_InvokeManager.cancelInvoke("onCompletePhoto");
								//SONIDER POCOYO RAREZA
								soundPocoyoRarityBird(m_ListBirds[idBird].birdRarity);
								takePhotoAppear(1,m_ListBirds[idBird].typeBird,m_ListBirds[idBird].direction,  m_ListBirds[idBird].birdRarity); //SALIR FOTO
								m_State = GameState.GS_IDLE;
							
								//BIRD UNCOLLISION
								BirdAsset birdAsset = m_ListBirds[idBird];
								birdAsset.collision = true;
								m_ListBirds[idBird] = birdAsset;
							}
						}
					}
					else if(numHits > 1) { //DOBLE -----------------------------
						List<int> idsBirds = new List<int>();
						for (int i = 0; i < numHits; ++i) {
							//SI HAY UN PAJARO
							if(hits[i].collider != null) {
								GameObject bird = hits[i].collider.gameObject;

								bool find = false;
								int idBird = -1;
								for (int j = 0; j < m_ListBirds.Count; ++j) {
									if(m_ListBirds[j].asset.Equals(bird)) {
										idBird = j;
										find = true;
										break;
									}
								}
								bool isCollision = m_ListBirds[idBird].collision;
								if(find && !isCollision) {
									idsBirds.Add(idBird);
									m_ListCurrentIdsBird.Add(idBird);
								}
							}
						}
						if(idsBirds.Count > 1) {
							//CANCELAR INVOKE - TERMINAR FOTO
							m_InvokeManager.cancelInvoke("onCompletePhoto");
							//SONIDOS
							m_SoundManager.playSoundFX(TypeSound.TS_PHOTO_RARE1);

							takePhotoAppear(2,m_ListBirds[idsBirds[0]].typeBird,m_ListBirds[idsBirds[0]].direction,  m_ListBirds[idsBirds[0]].birdRarity,
							                m_ListBirds[idsBirds[1]].typeBird,m_ListBirds[idsBirds[1]].direction,  m_ListBirds[idsBirds[1]].birdRarity); //SALIR FOTO PAJARO DOBLE
							m_State = GameState.GS_IDLE;
							//SONIDO
							m_SoundManager.playSoundFX(TypeSound.TS_PHOTO_OK);
							//BIRD UNCOLLISION
							BirdAsset birdAsset = m_ListBirds[idsBirds[0]];
							birdAsset.collision = true;
							m_ListBirds[idsBirds[0]] = birdAsset;
							birdAsset = m_ListBirds[idsBirds[1]];
							birdAsset.collision = true;
							m_ListBirds[idsBirds[1]] = birdAsset;
						}
					}
					else { //SOLO NUBES O CIELO ****************************
						//SONIDO
						m_SoundManager.playSoundFX(TypeSound.TS_PHOTO_FAIL);
						//CANCELAR INVOKE - TERMINAR FOTO
						m_InvokeManager.cancelInvoke("onCompletePhoto");
						takePhotoAppear(0); //SALIR FOTO
						m_State = GameState.GS_IDLE;
					}
				}
			}
			break;
		case GameState.GS_NEXT_WORLD:
			//GUARDAR POSICIÓN
			keepPosCameraBalloon();
			m_IsUpdate = false;
			m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = false;
			Vector3 target = new Vector3(m_Player.transform.position.x + 40.0f,m_Player.transform.position.y,m_Player.transform.position.z);
			m_TweenManager.iTweenMoveTo(m_Player,target,3.0f,0.0f,"linear");
			m_InvokeManager.invokeMethod(this.gameObject,"launchFadeFinal",3.5f);
			m_State = GameState.GS_STOP;
			m_IsNextLevel = true;
			//ÚLTIMO MUNDO: JUEGO TERMINADO
			if(m_PermanentVariables.world == WorldType.WT_SNOW) {
				m_PermanentVariables.gameFinish = true;
			}
			break;
		case GameState.GS_STOP:

			break;
		}
	}

	/**
	 * VOLVER A WORKSHOP
	 */
	public void back() {

		// Ignored during a world exit, while the button is hidden and after the final landing.
		if (m_IsNextLevel || !m_BackButton.activeSelf || m_IsGameFinish)
			return;

		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);
		// Without a popup object only the click sound plays.
		if (m_Popup != null) {

			if (m_IsPausePhotoStep) {
				//PAUSE BIRDS MOVEMENTS
				for (int i = 0; i < m_ListBirds.Count; ++i) {
					iTween.Pause(m_ListBirds[i].asset);
				}
			}

			if (m_IsSubstractStep) {
				iTween.Pause(m_Player);
				iTween.Pause(Camera.main.gameObject);
			}

			// The open menu is hidden under the popup and flagged so an AP_YES answer reopens it.
			if(m_ScriptMenuSubstract.isSubstractShowing()) {
				m_PauseSubstractDisappear = true;
				m_ScriptMenuSubstract.disappear();
			}

			m_InvokeManager.pauseInvoke();
			m_Popup.GetComponent<SPopups>().showPopup(this.gameObject,"onCompletePopup");
			m_SoundManager.pauseMusic();

			m_IsCameraLookAtActive = false;
			m_IsUpdate = false;
			m_AnimationManager.pauseAnimation(m_PocoyoPrefab);
			m_AnimationManager.pauseAnimation(m_Player);
			m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = false;
		}

	}

	/**
	 * RESPUESTA DEL BOTON BACK
	 */
	public void onCompletePopup(AnswerPopup answer) {

		// Clearing popupActive lets Update call flowGame again.
		m_Popup.GetComponent<SPopups>().popupActive = false;
		if (answer == AnswerPopup.AP_YES) {
			if (m_IsPausePhotoStep) {
				//RESUME BIRDS MOVEMENTS
				m_State = GameState.GS_PHOTO;
				for (int i = 0; i < m_ListBirds.Count; ++i) {
					iTween.Resume(m_ListBirds[i].asset);
				}
			}

			if (m_IsSubstractStep) {
				iTween.Resume(m_Player);
				iTween.Resume(Camera.main.gameObject);
			}

			if (m_PauseSubstractDisappear) {
				m_PauseSubstractDisappear = false;
				m_ScriptMenuSubstract.appear();
			}

			m_InvokeManager.resumeInvoke("");
			m_SoundManager.resumeMusic();

			m_IsCameraLookAtActive = true;
			m_IsUpdate = true;
			m_AnimationManager.resumeAnimation(m_PocoyoPrefab);
			m_AnimationManager.resumeAnimation(m_Player);
			m_MenuBar.GetComponent<SMenuBarGame>().startCountDistance = true;
		}
		else if (answer == AnswerPopup.AP_NO) {
			// AP_NO leaves for the workshop without saving positions or counting money.
			SAdsManager.GetInstance().HideBanner();
			SScenesManager.GetInstance().PushScene(SceneNames.SN_WORKSHOP);
		}
	}

	// Update is called once per frame
	void Update () {

		// Each frame runs in this order: scroll, state machine, Escape key, camera look-at, then
		// the world-end check.
		if(m_IsUpdate) {
			//MOVER PREFAB
			movePrefabs();
		}

		// Under the open back popup the flight is paused: no tap or flight time reaches the states.
		if (m_Popup == null || !m_Popup.GetComponent<SPopups>().popupActive) {
			flowGame();
		}

		//KEYBOARD EVENTS
		if (Input.GetKeyDown(KeyCode.Escape) && m_PermanentVariables.tutorial == 0) {
			//BOTÓN ESCAPE PARA ANDROID
			back();
		}

		//lookFront
		if(m_IsCameraLookAtActive) {
			//ROTAR CÁMARA 2º Y EL GLOBO NOSE CENTRA
			Vector3 dirCam = m_Player.transform.position-Camera.main.transform.position;
			// The x part of the direction is dropped, so the camera turns toward the balloon's
			// height and depth only, easing a little more each frame.
			var rotation = Quaternion.LookRotation(new Vector3(0.0f,dirCam.y,dirCam.z));
			Camera.main.transform.rotation = Quaternion.Slerp (Camera.main.transform.rotation, rotation, Time.deltaTime * 1.0f);
			//Se cumple cuando X es igual o mayor que 0, pero no es mayor o igual que 1
			if((Camera.main.transform.rotation.eulerAngles.x >= 0) && (!(Camera.main.transform.rotation.eulerAngles.x >= 1))) {
				m_IsCameraLookAtActive = false;
			}
		}

		//listener termino del mundo
		if(!m_IsMaxDistance && m_MenuBar.GetComponent<SMenuBarGame>().getDistance() >= m_VariablesGame.getMaxDistancePerWorld(0)) {
			//MAX DISTANCE-------------------
			m_IsMaxDistance = true;
			Debug.Log("Distancia completa");
			// States with no menu open switch straight to the exit. During a subtraction the menu
			// is closed first; that close sets GS_OK or GS_FAIL, which is then replaced here.
			// GS_STOP and GS_NEXT_WORLD are left as they are.
			if(m_State == GameState.GS_PHOTO || m_State == GameState.GS_IDLE || m_State == GameState.GS_OK || m_State == GameState.GS_FAIL) {
				m_State = GameState.GS_NEXT_WORLD;
			}
			else {
				if(m_State == GameState.GS_SUBSTRACT) {
					substractDisappear();
					m_State = GameState.GS_NEXT_WORLD;
				}
			}
		}
	}


}
