using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using System;

/// <summary>
/// Drives the player car: physics forces, steering, camera follow, FOV and shake, health, and the
/// end screens.
/// </summary>
public class pPlayer : MonoBehaviour
{
	[Header("Player Stats")]
	public float health; //Здоровье

	public int scores;

	public bool gameover;
	[Header("Player Params")]
	public GameObject cam; //камера
	public pCarInGround carInGround; //префаб проверки в земле ли машина
	public float speedMov; //скорость движения машины вперед и назад
	public float speedRot; //поворот машины
	public Transform healthBar; //хэлсбар
	public GameObject fader; //плавные появление картинок
	public GameObject pause;
	public GameObject win; //окно выигрыша
	public GameObject lose; //окно проигрыша
	public GameObject fxfire;
	public GameObject fxexp;
	public Text txtScore;

	Transform trCam; //трансформ камеры
	Camera camCam; //камера
	Transform tr; //трансформ машины
	Rigidbody rb; //рб машины
	float fov;
	float t;
	public float camExpEffect; //для эффекта взрыва от бомб

	public float kr = 2.2f; //коэффициент для лучшего обзора

	public bool KD;
	public bool KU;
	public bool KL;
	public bool KR;
	public bool KX;

	AudioSource au;
	float fau;
	float timerToFreexeY;
	Vector3 vrb1;
	Vector3 vrb2;

	void Awake(){ //Стартовые параметры машины
		timerToFreexeY = 3.0f;
		tr = transform;
		au = cam.GetComponent<AudioSource>();
		rb = GetComponent<Rigidbody>();
		// Low, slightly forward centre of mass keeps the car from rolling in sharp turns.
		rb.centerOfMass = new Vector3 (0.0f, -0.5f, 0.5f); //устанавливает центр масс машины
		trCam = cam.GetComponent<Transform>();
		camCam = cam.GetComponent<Camera>();
		scores = PlayerPrefs.GetInt("SCORES");
	}

	/// <summary>
	/// These setters write the same flags as the keyboard, so either input source drives the car.
	/// </summary>
	public void SetKU(bool b) {
		KU = b;
	}
	public void SetKD(bool b) {
		KD = b;
	}
	public void SetKL(bool b) {
		KL = b;
	}
	public void SetKR(bool b) {
		KR = b;
	}

	public void SetKX(bool b) {
		KX = b;
	}

	public void SetTime(float t) {
		Time.timeScale = t;
	}

	public void LoadLevel(string s) {
		Application.LoadLevel(s);
	}

	public void Win(){ //выигрыш
		gameover = true;
		fader.SetActive(true);
		win.SetActive(true);
		// A win stops time completely. A loss keeps the scene running in slow motion.
		Time.timeScale = 0.0f;
		Debug.Log("SHOW ADS");
		GameObject.Find ("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
	}
	public void Lose(){ //проигрыш
		gameover = true;
		fader.SetActive(true);
		lose.SetActive(true);
		Time.timeScale = 0.333f;
		Debug.Log("SHOW ADS");
		GameObject.Find ("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
	}

	void CamUpdate() { //обновление параметров камеры
		if (!gameover) {
			// Setting gameover makes this block run only once. Health is kept within 0..100 every
			// frame.
			if (health <= 0.0f){ //проигрыш при 0 хелса
				health = 0.0f;
				gameover = true;
				fader.SetActive(true);
				lose.SetActive(true);
				Instantiate(fxexp,transform.position,Quaternion.identity); //спавн эффектов взрыва и огня машины
				Instantiate(fxfire,transform.position,Quaternion.identity);
				Time.timeScale = 0.4f;
				Debug.Log("SHOW ADS");
				GameObject.Find ("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
			} else if (health > 100.0f) {
				health = 100.0f;
			}
			// FOV drifts toward 55..72.5, so pitch goes from 0.925 to about 3.11. At FOV 50 it
			// would be 0.3.
			au.pitch = 0.3f + (camCam.fieldOfView-50.0f)/8.0f; //Высота звука в зависимости от скорости машины
			healthBar.transform.localScale = new Vector3 (health/100.0f, 1, 1); //Обновление сппайта хэлсбара


			txtScore.text = "SCORE: "+ scores.ToString(); //обновление тектового поля
		}

		// camExpEffect counts down in seconds. While it is positive, each axis jitters by ±0.7.
		if (camExpEffect > 0.0f) { //эффект дрожания камеры
			camExpEffect -= Time.deltaTime;
			if (camExpEffect <= 0.0f) {
				camExpEffect = 0.0f;
			}
			trCam.position = new Vector3 (tr.position.x+17.0f+UnityEngine.Random.Range(-0.7f,0.7f), 25.0f + UnityEngine.Random.Range(-0.7f,0.7f), tr.position.z -10.0f + UnityEngine.Random.Range(-0.7f,0.7f)); //сдвиг камеры за машиной и ее дрожание
		} 
		else{
			trCam.position = new Vector3 (tr.position.x+17.0f, 25.0f, tr.position.z -10.0f); //сдвиг камеры за машиной
		}
	}

	void PlayerControllFUpd(){ //контроллер машины
		if (timerToFreexeY >0.0f) { //после старта уровня оставляем только заморозку позиции по Y
			timerToFreexeY -= Time.deltaTime;
			if (timerToFreexeY <= 0.0f) {
				// This replaces every constraint, not only Y, from 3 seconds on.
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
			}
		}

		if (carInGround.inGround) { //если машина в воздухе - то нет управления
			if (KX){
				// Braking takes priority over up and down. It divides horizontal speed by 1.1
				// every physics step, so its strength depends on the fixed timestep.
				rb.velocity =  new Vector3(rb.velocity.x/(1.1f),rb.velocity.y,rb.velocity.z/(1.1f));
			}
			else if (KU) {
				rb.AddRelativeForce (0, 0, speedMov);
			} else if (KD) {
				rb.AddRelativeForce (0, 0, -speedMov/1.5f);
			}
		}

		// Speed times 5000, capped at 70000, which is 14 units/s. At 10 units/s it is 50000,
		// giving a target FOV of 67.5.
		speedRot=Mathf.Sqrt(rb.velocity.sqrMagnitude)*5000; //модуль силы выражаем из модуля вектора скорости

		if (speedRot > 70000) {
			speedRot = 70000; //ограничение 
		}

		fov = 55.0f + speedRot/4000; //расчет филда оф вью в зависимости от скорости машины

		// The ±1 dead band stops FOV jitter. FOV widens at 12/s and narrows at 10/s.
		if (camCam.fieldOfView < fov - 1.0f) { //выравнивание филда оф вью по расчитанному значению с некоторым поправочным коэффициентом
			camCam.fieldOfView += 12.0f * Time.deltaTime;
		} else if (camCam.fieldOfView > fov + 1.0f) {
			camCam.fieldOfView -= 10.0f * Time.deltaTime;
		} 

		// This must run after the FOV step, which uses the unscaled value. The gain falls with
		// speed: 30000 becomes 66000, 65000 becomes 58500.
		if (speedRot > 60000) { //поправочные коэффициенты для конечной скорости поворота
			speedRot = speedRot*0.9f;
		} else if (speedRot > 50000) {
			speedRot = speedRot*1.2f;
		} else if (speedRot > 40000) {
			speedRot = speedRot*1.7f;
		} else {
			speedRot = speedRot*2.2f;
		}

		if (transform.position.y > 3.5f) { //если машина слишком задирается при винраже
			rb.AddForce(0.0f,-30000.0f,0.0f); //добавление прижимной силы в вниз
		}
	}

	void InputUpd(){ //обработка инпута
		if (Input.GetKey (KeyCode.UpArrow)) {
			KU = true;
		} else {
			KU = false;
		}
		
		if (Input.GetKey (KeyCode.DownArrow)) {
			KD = true;
		} else {
			KD = false;
		}
		
		if (Input.GetKey (KeyCode.LeftArrow)) {
			KL = true;
		} else {
			KL = false;
		}
		
		if (Input.GetKey (KeyCode.RightArrow)) {
			KR = true;
		} else {
			KR = false;
		}

		if (Input.GetKey (KeyCode.X)) {
			KX = true;
		} else {
			KX = false;
		}
	}

	/// <summary>
	/// Forces are applied here. Turning is done in Update with transform.Rotate scaled by
	/// deltaTime.
	/// </summary>
	void FixedUpdate(){
		PlayerControllFUpd();
	}

	void OnCollisionEnter(){  //повреждения машины при столкновениях
		if (health > 0.0f) {
			// The integer range is 1..5, so each contact has a 1 in 5 chance to cost one health
			// point.
			if (UnityEngine.Random.Range(1,6) == 2){
				health--;
			}
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.CompareTag ("Wat")) { //чтобы во всякие кусты не выпадывать - есть вокруг карты объект - его проверка 
			health = 0.0f;
		}
	}
	
	void Update () { //параметры в апдейте
		if (!Application.isMobilePlatform) { InputUpd(); }

		// GameObject.Find only sees active objects, so R restarts only while the lose window is shown.
		if (Input.GetKeyDown (KeyCode.R) && GameObject.Find("Lose") != null) {
			GameObject.Find("PlayerCar"+PlayerPrefs.GetInt("CurrentCar")).GetComponent<pPlayer>().health = 100.0f;
			GameObject.Find("PlayerCar"+PlayerPrefs.GetInt("CurrentCar")).GetComponent<pPlayer>().gameover = false;

			GameObject.Find("Lose").GetComponent<HideObjectsOnEnable>().gos[0].SetActive(true);
			GameObject.Find("Lose").GetComponent<HideObjectsOnEnable>().gos[1].SetActive(true);
			GameObject.Find("Lose").SetActive(false);
			GameObject.Find("fader").SetActive(false);
			Destroy(GameObject.Find("Fx_fire(Clone)"));
			Destroy(GameObject.Find("Explosion(Clone)"));
			Time.timeScale = 1.0f;
		}

		CamUpdate(); //обновление камеры

		// Steering is mirrored while reversing. The turn rate is speedRot/kr*0.0035 deg/s, so
		// 66000 with kr 2.2 gives 105 deg/s.
		if (KL) { //обработка поворотов и огнечуствительность при разных инпутах
			if (KD) {
				transform.Rotate (0, Time.deltaTime * speedRot/kr * 0.0035f, 0);
			} else {
				transform.Rotate (0, -Time.deltaTime * speedRot/kr * 0.0035f, 0);
			}
		} else if (KR) {
			if (KD) {
				transform.Rotate (0, -Time.deltaTime * speedRot/kr * 0.0035f, 0);
			} else {
				transform.Rotate (0, Time.deltaTime * speedRot/kr * 0.0035f, 0);
			}
		}
	}
}
