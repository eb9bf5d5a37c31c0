/*
 * Shows the polaroid that appears after a photo is taken. Start records the polaroid's resting
 * position, parks it two heights below, stores that as the hidden position, and clears the flash
 * background. setPhoto chooses the bird and backdrop sprites for the photo type and updates the
 * run's photo counters and name. appear and disappear tween the polaroid between the two positions
 * and fade the flash in; the workshop variants do the same without flash or reveal flag.
 * getRandomSpriteBird reports its choice through m_PhotoName and m_PhotoNumber, so callers read
 * those right after each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SMenuPhotoGame : MonoBehaviour {

	public	Image			m_Background;
	public	GameObject 		m_Polaroid;
	public	GameObject		m_Photo;
	public	GameObject		m_DoublePhoto1;
	public	GameObject		m_DoublePhoto2;
	public ParticleSystem	m_ParticleStarsRarity1;
	public ParticleSystem	m_ParticleStarsRarity2;

	public Sprite[] m_SpritePajaroto;
	public Sprite[] m_SpritePajarito;
	public Sprite[] m_SpriteSeagull;
	public Sprite[] m_SpriteTucan;

	public Sprite[] m_SpritePocoyoWorld;
	public Sprite[] m_SpriteSnow;
	public Sprite[] m_SpriteDesert;
	public Sprite[] m_SpriteIslands;
	public Sprite[] m_SpriteForest;

	private Vector3 m_LocalInitPosition;
	private Vector3 m_InitPosition;

	private Vector3 m_LocalFinPosition;
	private Vector3 m_FinPosition;

	private bool m_IsPhotoReveal = false;
	private string m_PhotoName;
	private string m_PhotoNumber;

	void Start () {
		this.initPosition();
		this.initFlash();
	}

	private void initPosition(){
		if (m_ParticleStarsRarity1) {
			m_ParticleStarsRarity1.Stop();
		}
		if (m_ParticleStarsRarity2) {
			m_ParticleStarsRarity2.Stop();
		}

		m_InitPosition = this.m_Polaroid.transform.position;
		m_LocalInitPosition = this.m_Polaroid.transform.localPosition;
		// Hidden local y is minus twice the polaroid height: a 300-high polaroid parks at y =
		// -600.
		this.m_LocalFinPosition = new Vector3 (m_LocalInitPosition.x, 
			-this.m_Polaroid.GetComponent<RectTransform>().rect.height * 2, 
			m_LocalInitPosition.z);
		this.m_Polaroid.transform.localPosition = m_LocalFinPosition;
		// Read after the move, so m_FinPosition is the hidden spot in world space and the target
		// of the disappear tweens.
		this.m_FinPosition = m_Polaroid.transform.position;

	}

	private void initFlash(){
		if (this.m_Background != null) {
			Color auxColor = this.m_Background.color;
			auxColor.a = 0.0f;
			this.m_Background.color = auxColor;
			this.m_Background.gameObject.SetActive(false);
		}

	}

	private Sprite getRandomSpriteBird(TypeBird type, int rarity){
		SLevelData dataLevel = FindObjectOfType<SLevelData>();

		STutorial tutorial = FindObjectOfType<STutorial>();
		int random = -1;
		// Short-circuit evaluation means the STutorial lookup is used only when tutorial is above
		// 0. In the tutorial's play game the first sprite is always shown.
		if (SPermanentGameVariables.GetInstance ().tutorial > 0 && tutorial.isActivePlayGame()) {
			random = 0;
		} else {					
			int[] spritesOfRarity = dataLevel.getSpriteBirdRarity(rarity);
			// One entry of the rarity table, used as the index in the bird arrays.
			random = spritesOfRarity[UnityEngine.Random.Range (0, spritesOfRarity.Length)];		
		}
		switch (type) {
		case TypeBird.TB_PAJARITO:
			m_PhotoNumber = m_SpritePajarito[random].name;
			// The name uses the index plus one, so index 2 gives pajarito3.
			m_PhotoName = "pajarito" + (random+1);
			return m_SpritePajarito [random];
		case TypeBird.TB_PAJAROTO:
			m_PhotoNumber = m_SpritePajaroto[random].name;
			m_PhotoName = "pajaroto" + (random+1);
			return m_SpritePajaroto [random];
		case TypeBird.TB_GAVIOTA:
			m_PhotoNumber = m_SpriteSeagull[random].name;
			m_PhotoName = "seagull" + (random+1);
			return m_SpriteSeagull [random];
		case TypeBird.TB_TUCAN:
			m_PhotoNumber = m_SpriteTucan[random].name;
			m_PhotoName = "tucan" + (random+1);
			return m_SpriteTucan [random];
		default:
			Debug.LogError ("No Existe el tipo de pajaro");
			return null;
		}
	}

	private Sprite getSpriteWorld(TypePhoto typePhoto, WorldType typeWorld = WorldType.WT_POCOYOWORLD){	
		int numTypePhoto = (int)typePhoto;
		// Types above 1 fall back to index 0, so only entries 0 and 1 of each world array are
		// read.
		if (numTypePhoto > 1) {
			numTypePhoto = 0;
		}
		switch (typeWorld) {
		case WorldType.WT_POCOYOWORLD:
			return m_SpritePocoyoWorld [numTypePhoto];
		case WorldType.WT_ISLANDS:
			return m_SpriteIslands [numTypePhoto];
		case WorldType.WT_FOREST:
			return m_SpriteForest [numTypePhoto];
		case WorldType.WT_DESERT:
			return m_SpriteDesert [numTypePhoto];
		case WorldType.WT_SNOW:
			return m_SpriteSnow [numTypePhoto];
		default:
			Debug.LogError ("No Existe el tipo de pajaro");
			return null;
		}
	}
		
	public bool getIsPhotoReveal(){
		return this.m_IsPhotoReveal;
	}

	public Vector2 getSizePolaroid(){
		// rect.max is the upper-right corner relative to the pivot, which equals the size only
		// when the pivot is at the lower-left.
		return this.m_Polaroid.transform.GetComponent<RectTransform>().rect.max;
	}

	public void setPhotoWorkshop(Sprite spr, string name){
		m_Photo.SetActive (true);
		m_Photo.GetComponentInChildren<Image> ().sprite = spr;
		m_Photo.GetComponentInChildren<STranslation> ().setTranslate (name);
		// Int Range excludes the upper bound, so the value is 0 to 4, cast to WorldType for a
		// random backdrop.
		int random = UnityEngine.Random.Range(0, 5);
		m_Polaroid.GetComponent<Image> ().sprite = getSpriteWorld (TypePhoto.TP_NEAR, (WorldType)random);
	}

	public void setPhoto(TypePhoto photo, TypeBird type, int direction, int rarity,
		TypeBird type2 = TypeBird.TB_NONE, int direction2 = 1, int rarity2 = 0){
		switch (photo) {
		case TypePhoto.TP_NEAR:
			Debug.Log ("PHOTO NEAR");
			m_Photo.SetActive (true);
			m_DoublePhoto1.SetActive (false);
			m_DoublePhoto2.SetActive (false);
			SPermanentGameVariables.GetInstance ().goodPhoto ++;
			Image image = m_Photo.GetComponentInChildren<Image>();
			// Direction 1 sets the y-turned rotation and 2 the identity; other values leave the
			// rotation as it was.
			if (direction == 1) {
				image.transform.rotation = new Quaternion (0, 180, 0,1);
			} else if (direction == 2) {
				image.transform.rotation = new Quaternion (0, 0, 0,1);
			}
			image.sprite = this.getRandomSpriteBird (type, rarity);
			m_Photo.GetComponentInChildren<STranslation> ().setTranslate (m_PhotoName);
			// Must follow getRandomSpriteBird, which has just set m_PhotoNumber.
			SPermanentGameVariables.GetInstance ().setNamePhoto (m_PhotoNumber);
			m_Polaroid.GetComponentInChildren<Image> ().sprite = this.getSpriteWorld (photo, SPermanentGameVariables.GetInstance ().world);
			break;

		case TypePhoto.TP_NONE_BIRD:
			Debug.Log ("NONE_BIRD");
			m_Photo.SetActive (false);
			m_DoublePhoto1.SetActive (false);
			m_DoublePhoto2.SetActive (false);		
			// With no bird, the world backdrop uses the far sprite and no counter changes.
			m_Polaroid.GetComponentInChildren<Image> ().sprite = this.getSpriteWorld (TypePhoto.TP_FAR,  SPermanentGameVariables.GetInstance().world);
			break;

		case TypePhoto.TP_TWO_BIRD:
			m_Photo.SetActive(false);
			m_DoublePhoto1.SetActive(true);	
			m_DoublePhoto2.SetActive(true);		
			SPermanentGameVariables.GetInstance ().doublePhoto ++;
			Image image1 = m_DoublePhoto1.GetComponentInChildren<Image>();
			Image image2 = m_DoublePhoto2.GetComponentInChildren<Image>();
			if (direction == 1) {
				image1.transform.rotation = new Quaternion (0, 180, 0,1);
			} else if (direction == 2) {
				image1.transform.rotation = new Quaternion (0, 0, 0,1);
			}
			if (direction2 == 1) {
				image2.transform.rotation = new Quaternion (0, 180, 0,1);
			} else if (direction2 == 2) {
				image2.transform.rotation = new Quaternion (0, 0, 0,1);
			}
			image1.sprite = this.getRandomSpriteBird (type, rarity);
			m_DoublePhoto1.GetComponentInChildren<STranslation> ().setTranslate (m_PhotoName);
			SPermanentGameVariables.GetInstance ().setNamePhoto (m_PhotoNumber);
			// This second call overwrites m_PhotoName and m_PhotoNumber, so the first bird's label
			// and name are applied before it.
			image2.sprite = this.getRandomSpriteBird (type2, rarity2);
			m_DoublePhoto2.GetComponentInChildren<STranslation> ().setTranslate (m_PhotoName);
			SPermanentGameVariables.GetInstance ().setNamePhoto (m_PhotoNumber);
			m_Polaroid.GetComponentInChildren<Image> ().sprite = this.getSpriteWorld (photo, SPermanentGameVariables.GetInstance ().world);
			break;

		// Three-bird photos change nothing on screen.
		case TypePhoto.TP_THREE_BIRD:
			break;
		}
		
	}

	public void enableParticles(bool enable, int rarity = -1){
		// -1 stops both effects, 1 or 2 starts one, and other values do nothing.
		if (rarity == -1) {
			m_ParticleStarsRarity1.Stop ();
			m_ParticleStarsRarity2.Stop ();
		} else if (rarity == 1) {
			m_ParticleStarsRarity1.Play ();
		} else if (rarity == 2) {
			m_ParticleStarsRarity2.Play ();
		}
	}

	public void setPhotoPosition(int numberBirds, Vector2 area, Vector2 point){
		float widthDif = this.m_Polaroid.transform.GetComponent<RectTransform>().rect.width - 
			this.m_Photo.transform.GetComponent<RectTransform>().rect.width;
		float heightDif = this.m_Polaroid.transform.GetComponent<RectTransform>().rect.height - 
			this.m_Photo.transform.GetComponent<RectTransform>().rect.height;
		Vector2 dif = new Vector2 (widthDif, heightDif);
		// Maps the point in area to the space left around the photo. With a polaroid 400 wide, a
		// photo 200 wide and point x 30 in an area 100 wide, X = 200*30/100 = 60. Area components
		// must be nonzero.
		float X = (dif.x * point.x)/area.x;
		float Y = (dif.y * point.y)/area.y;
		Debug.Log ("X " + X + " Y " + Y);
		m_Photo.transform.localPosition = new Vector3 (X, Y, 0);
	}

	public void appearWorkshop( float timeReveal){
		m_Photo.SetActive (true);
		STweenManager.GetInstance().iTweenMoveTo(m_Polaroid, this.m_InitPosition, timeReveal, 0f, "easeInOutCubic");
	}

	public void appear( float timeReveal, float timeFlash, int numberBirds){
		m_IsPhotoReveal = true;
		this.m_Background.gameObject.SetActive(true);
		// Zero birds hides the photo, a positive count shows it, and a negative count leaves it as
		// it was.
		if(numberBirds == 0){
			m_Photo.SetActive (false);
		}else if(numberBirds > 0){
			m_Photo.SetActive (true);
		}
		STweenManager.GetInstance().iTweenMoveTo(m_Polaroid, this.m_InitPosition, timeReveal, 0f, "easeInOutCubic");
		// Fades the background, whose alpha initFlash set to 0, to full over timeFlash.
		STweenManager.GetInstance().iTweenFadeTo(this.m_Background.gameObject, 1.0f, 0, 
			timeFlash, null, null, null);
	}

	public void disappearWorkshop(){	
		STweenManager.GetInstance().iTweenMoveTo(m_Polaroid, this.m_FinPosition, 0.5f, 0f, "linear");
	}

	public void disappear(){
		// The flash is hidden at once while the polaroid takes 0.5 s to slide away, and the
		// particles of both rarities stop.
		this.m_Background.gameObject.SetActive(false);
		m_IsPhotoReveal = false;
		STweenManager.GetInstance().iTweenMoveTo(m_Polaroid, this.m_FinPosition, 0.5f, 0f, "linear");
		this.enableParticles (false, -1);
	}

	public void onCompleteFade(){
		Debug.Log ("completado fade");
	}

	public void onCompletePhotoDissapear(){
		// Only clears the reveal flag, which disappear also clears.
		m_IsPhotoReveal = false;
		Debug.Log ("onCompletePhotoDissapear: " + m_IsPhotoReveal);
	}

}
