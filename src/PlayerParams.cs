/*
 * Holds the player's health, money, wanted level and keycards for the current scene, and drives
 * camera shake and death. Start reads money and keycards from Global, then Spawn places the player
 * according to Global.lastLevel. Other scripts call Damage, the shake methods, the money methods
 * and WantedUp. Each shake arms a countdown that Update runs down before switching the effect off.
 * On death the camera is handed to physics, and three seconds later the Loading scene opens with
 * SmallTown queued in Global.levelToLoad.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem;
using Cinemachine;
using UnityEngine.Rendering;
using StarterAssets;

public class PlayerParams : MonoBehaviour {
	private GameObject player;
	private GameObject mainCamera;
	public GameObject vCamGunShake;
	public GameObject vCamExplShake;
	public GameObject vCamHitShake;
	public GameObject	carVCamera;
	public GameObject volumeDeath;
	public GameObject	tower;
	public GameObject	airship;
	public Transform houseSpawn;
	public Transform townToIslandSpawn;
	public Transform townToCorridorSpawn;
	public Transform townTaxiSpawn;
	public Transform townTruckSpawn;
	public Transform corridorToForestSpawn;
	public Transform corridorToTownSpawn;
	public Transform forestToCorridorSpawn;
	public Transform forestToTowerSpawn;
	public Transform towerToForestSpawn;
	public Transform islandToShipSpawn;
	public Transform islandToPlaneSpawn;
	public Transform islandToBunkerSpawn;
	public Transform bigCityTaxiSpawn;
	public Transform bigCityToLabSpawn;
	public Transform town2TruckSpawn;
	public Transform town2ToCastleSpawn;
	private GameObject[] flower;
	public float playerHealth;
	public float playerMoney;
	private float wantedTimer;
	public int wantedLevel;
	private int wantedPoints;
	public int maxCops;
	public bool isInCar;
	public bool isDead;
	public bool isArena;
	private float gunShakeTime;
	private float explShakeTime;
	private float hitShakeTime;
	private float carShakeTime;
	public Image healthLine;
	public TMP_Text moneyText;
	public AudioClip coins;
	public AudioClip[] fall;
	public NoiseSettings wobbleNoise;
	/// <summary>
	/// These are the noise stages of the three FreeLook rigs on the car camera. CarCamShake gives
	/// all three wobbleNoise, and Update sets them back to null when its countdown ends.
	/// </summary>
	private CinemachineBasicMultiChannelPerlin noiseRig0;
	private CinemachineBasicMultiChannelPerlin noiseRig1;
	private CinemachineBasicMultiChannelPerlin noiseRig2;
	/// <summary>
	/// Colours are appended with no duplicate check, so a colour can appear twice and count twice
	/// in Save's keycard total.
	/// </summary>
	public List<string> cardKeys = new List<string>();

	void Start() {
		player = GameObject.FindGameObjectWithTag("Player");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		carVCamera = GameObject.FindGameObjectWithTag("CarVCamera");
		// The rigs are cached once, which needs an object tagged CarVCamera that carries a
		// CinemachineFreeLook.
		noiseRig0 = carVCamera.GetComponent<CinemachineFreeLook>().GetRig(0).GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
		noiseRig1 = carVCamera.GetComponent<CinemachineFreeLook>().GetRig(1).GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
		noiseRig2 = carVCamera.GetComponent<CinemachineFreeLook>().GetRig(2).GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
		// The bar shows health / 100, and Image clamps fill to 0..1, so from 10000 it stays full
		// until health falls below 100. At 50 health it is half full.
		playerHealth = 10000;
		playerMoney = Global.playerMoney;
		moneyText.text = Mathf.Round(playerMoney) + "$\n\nModded by Ixtatia"  ;
		wantedTimer = 0;
		wantedLevel = 0;
		wantedPoints = 0;
		maxCops = 0;
		// Keycards kept in Global survive scene loads and are re-added here.
		for(int i=0; i<Global.cardKeys.Count; i++) {
			GetCardKey(Global.cardKeys[i]);
		}
		Spawn();
		// Once Global.isPassed is set, every scene load that runs this Start hides the tower and
		// airship.
		if(Global.isPassed == true) {
			tower.active = false;
			airship.active = false;
		}
	}

	void Update() {
		// Each timer counts down in seconds. At zero it switches its effect off and is parked at 0
		// so the check stops.
		if(gunShakeTime > 0) {
			gunShakeTime -= 1 * Time.deltaTime;
			if(gunShakeTime <= 0) {
				gunShakeTime = 0;
				vCamGunShake.active = false;
			}
		}
		if(explShakeTime > 0) {
			explShakeTime -= 1 * Time.deltaTime;
			if(explShakeTime <= 0) {
				explShakeTime = 0;
				vCamExplShake.active = false;
			}
		}	
		if(hitShakeTime > 0) {
			hitShakeTime -= 1 * Time.deltaTime;
			if(hitShakeTime <= 0) {
				hitShakeTime = 0;
				vCamHitShake.active = false;
			}
		}
		if(carShakeTime > 0) {
			carShakeTime -= 1 * Time.deltaTime;
			if(carShakeTime <= 0) {
				carShakeTime = 0;
				noiseRig0.m_NoiseProfile = null;
				noiseRig1.m_NoiseProfile = null;
				noiseRig2.m_NoiseProfile = null;
			}
		}
		// Holding Q and pressing C adds all four keycard colours. Q with G clears Global.isPassed,
		// which only matters at the next Start.
		if(Input.GetKey(KeyCode.Q)) {
			if(Input.GetKeyDown(KeyCode.C)) {
				GetCardKey("Blue");
				GetCardKey("Red");
				GetCardKey("Green");
				GetCardKey("Yellow");
			}
			if(Input.GetKeyDown(KeyCode.G)) {
				Global.isPassed = false;
			}
		}
	}

	public void Damage(float damage, Vector3 hitForce) {
		// At 0 health further hits are ignored, so the death sequence runs once.
		if(playerHealth > 0) {
			// Integer Random.Range excludes its upper bound, so the spread is -5..4. Damage 20
			// removes 15 to 24 health.
			playerHealth -= damage + Random.Range(-5, 5);
			HitShake();
			if(playerHealth <= 0) {
				playerHealth = 0;
				isDead = true;
				// Death switches to weapon 0 and disables movement. It then frees the camera from
				// the brain and its parent and gives it a solid collider and a dynamic body, so
				// hitForce * 500 and a random impulse torque throw it.
				GetComponent<Weapons>().ChangeWeapon(0);
				player.GetComponent<FirstPersonController>().enabled = false;
				player.GetComponent<CharacterController>().enabled = false;
				mainCamera.GetComponent<CinemachineBrain>().enabled = false;
				mainCamera.transform.parent = null;
				mainCamera.GetComponent<BoxCollider>().isTrigger = false;
				mainCamera.GetComponent<Rigidbody>().isKinematic = false;
				mainCamera.GetComponent<Rigidbody>().AddForce(hitForce * 500);  
				mainCamera.GetComponent<Rigidbody>().AddTorque(Random.Range(2f, 5f), Random.Range(2f, 5f), Random.Range(2f, 5f), ForceMode.Impulse);
				StartCoroutine(CameraFade());
			}
		// This also runs after a killing hit, leaving the bar at 0.
		healthLine.GetComponent<Image>().fillAmount = playerHealth / 100;
		}
	}

	/// <summary>
	/// Turns on the death volume, waits three seconds of scaled time, then opens the Loading scene.
	/// </summary>
	IEnumerator CameraFade() {
		volumeDeath.active = true;
		Global.levelToLoad = "SmallTown";
		yield return new WaitForSeconds(3f);
		Application.LoadLevel("Loading");
	}

	public void GunShake() {
		// After the first frame the timer is below 0.2, so repeated calls restart the full
		// duration and the shake lasts as long as calls keep coming.
		if(gunShakeTime < 0.2f) {
			vCamGunShake.active = true;
			gunShakeTime = 0.2f;
		}
	}

	public void ExplosionShake() {
		if(explShakeTime < 0.3f) {
			vCamExplShake.active = true;
			explShakeTime = 0.3f;
		}
	}

	public void HitShake() {
		if(hitShakeTime < 0.2f) {
			vCamHitShake.active = true;
			hitShakeTime = 0.2f;
		}
	}

	public void CarCamShake() {
		if(carShakeTime < 0.3f) {
			noiseRig0.m_NoiseProfile = wobbleNoise;
			noiseRig1.m_NoiseProfile = wobbleNoise;
			noiseRig2.m_NoiseProfile = wobbleNoise;
			carShakeTime = 0.3f;
		}
	}

	/// <summary>
	/// Both money methods rewrite the whole label with the rounded total, replacing the longer text
	/// set in Start. Nothing checks the balance, so GiveMoney can take money below zero.
	/// </summary>
	public void GetMoney(int money) {
		playerMoney += money;
		moneyText.text = Mathf.Round(playerMoney) + "$";
		GetComponent<AudioSource>().PlayOneShot(coins);
	}

	public void GiveMoney(int money) {
		playerMoney -= money;
		moneyText.text = Mathf.Round(playerMoney) + "$";
		GetComponent<AudioSource>().PlayOneShot(coins);
	}

	/// <summary>
	/// The sound plays only after death, so collisions reported by PlayerFall while the player is
	/// alive stay silent.
	/// </summary>
	public void FallSound() {
		if(isDead == true) {
			GetComponent<AudioSource>().PlayOneShot(fall[Random.Range(0, fall.Length)]);
		}
	}

	/// <summary>
	/// Points accumulate, except in an arena, but the level and cop cap are always recomputed from
	/// the stored total. For example, 25 gives level 2 with 3 cops, and 81 gives level 4 with 7
	/// cops. A negative call that brings the total to 0 or below clears both.
	/// </summary>
	public void WantedUp(int points) {
		if(!isArena) {
			wantedPoints += points;
		}
		if(wantedPoints <= 0) {
			wantedLevel = 0;
			maxCops = 0;
		}
		if(wantedPoints > 0 && wantedPoints <= 10) {
			wantedLevel = 1;
			maxCops = 1;
		}
		if(wantedPoints > 10 && wantedPoints <= 30) {
			wantedLevel = 2;
			maxCops = 3;
		}
		if(wantedPoints > 30 && wantedPoints <= 80) {
			wantedLevel = 3;
			maxCops = 5;
		}
		if(wantedPoints > 80 && wantedPoints <= 200) {
			wantedLevel = 4;
			maxCops = 7;
		}
		if(wantedPoints > 200) {
			wantedLevel = 5;
			maxCops = 12;
		}
	}

	/// <summary>
	/// The spawn is chosen by the pair of current scene and Global.lastLevel. An empty lastLevel in
	/// SmallTown means a fresh start at the house. If no pair matches, the player keeps the scene's
	/// own position.
	/// </summary>
	public void Spawn() {
		if(Application.loadedLevelName == "SmallTown") {
			if(Global.lastLevel == "") {
				player.transform.position = houseSpawn.position;
				player.transform.rotation = houseSpawn.rotation;
			}   
			if(Global.lastLevel == "ShipInterior") {
				player.transform.position = townToIslandSpawn.position;
				player.transform.rotation = townToIslandSpawn.rotation;
			}
			if(Global.lastLevel == "SecretCorridor") {
				player.transform.position = townToCorridorSpawn.position;
				player.transform.rotation = townToCorridorSpawn.rotation;
			}
			if(Global.lastLevel == "BigCity") {
				player.transform.position = townTaxiSpawn.position;
				player.transform.rotation = townTaxiSpawn.rotation;
			}
			if(Global.lastLevel == "Town_2") {
				player.transform.position = townTruckSpawn.position;
				player.transform.rotation = townTruckSpawn.rotation;
			}
		}
		if(Application.loadedLevelName == "SecretCorridor") {
			if(Global.lastLevel == "SmallTown") {
				player.transform.position = corridorToTownSpawn.position;
				player.transform.rotation = corridorToTownSpawn.rotation;
			}
			if(Global.lastLevel == "Forest") {
				player.transform.position = corridorToForestSpawn.position;
				player.transform.rotation = corridorToForestSpawn.rotation;
			}
		}
		if(Application.loadedLevelName == "Forest") {
			if(Global.lastLevel == "SecretCorridor") {
				player.transform.position = forestToCorridorSpawn.position;
				player.transform.rotation = forestToCorridorSpawn.rotation;
			}
			if(Global.lastLevel == "TowerInterior") {
				player.transform.position = forestToTowerSpawn.position;
				player.transform.rotation = forestToTowerSpawn.rotation;
			}
		}
		if(Application.loadedLevelName == "Island") {
			if(Global.lastLevel == "ShipInterior") {
				player.transform.position = islandToShipSpawn.position;
				player.transform.rotation = islandToShipSpawn.rotation;
			}
			if(Global.lastLevel == "PlaneInterior") {
				player.transform.position = islandToPlaneSpawn.position;
				player.transform.rotation = islandToPlaneSpawn.rotation;
			}
			if(Global.lastLevel == "Bunker") {
				player.transform.position = islandToBunkerSpawn.position;
				player.transform.rotation = islandToBunkerSpawn.rotation;
			}
		}
		if(Application.loadedLevelName == "BigCity") {
			if(Global.lastLevel == "SmallTown") {
				player.transform.position = bigCityTaxiSpawn.position;
				player.transform.rotation = bigCityTaxiSpawn.rotation;
			}
			if(Global.lastLevel == "Laboratory") {
				player.transform.position = bigCityToLabSpawn.position;
				player.transform.rotation = bigCityToLabSpawn.rotation;
			}
		}
		if(Application.loadedLevelName == "Town_2") {
			if(Global.lastLevel == "SmallTown") {
				player.transform.position = town2TruckSpawn.position;
				player.transform.rotation = town2TruckSpawn.rotation;
			}
			if(Global.lastLevel == "CastleInterior") {
				player.transform.position = town2ToCastleSpawn.position;
				player.transform.rotation = town2ToCastleSpawn.rotation;
			}
		}
	}

	public void GetCardKey(string color) {
		cardKeys.Add(color);
	}
}
