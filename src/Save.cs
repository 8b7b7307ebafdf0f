/*
 * Counts collected flowers and rare items, appends each pickup to a save file in the persistent
 * data path, and on start removes pickups already saved for the current scene. A pickup is
 * identified by its index in the CollectObj-tagged array found at Start, so restoring relies on
 * that array matching the one used when saving. Each counter label shows for three seconds, and
 * then Update hides it.
 */
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using StarterAssets;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem;

public class Save : MonoBehaviour {
	private GameObject[] collectObjAll;
	public int regularAmount;
	public int rareAmount;
	public TMP_Text objText;
	public TMP_Text rareText;
	public TMP_Text cardsText;
	private float textDelay;
	private string fileName;
	private bool isCrypt;
	
	void Start() {
		collectObjAll = GameObject.FindGameObjectsWithTag("CollectObj");
		isCrypt = false;
		fileName = "SaveData";
		objText.gameObject.active = false;
		rareText.gameObject.active = false;
		Load();
	}

	void Update() {
		if(textDelay > 0) {
			textDelay -= 1 * Time.deltaTime;
			if(textDelay <= 0) {
				textDelay = 0;
				objText.gameObject.active = false;
				rareText.gameObject.active = false;
				cardsText.gameObject.active = false;
			}
		}
	}

	public void Collect(GameObject collectedObj, string type) {
		StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/" + fileName + ".sav", true);
		for(int i = 0; i < collectObjAll.Length; i++) {
			if(collectObjAll[i] == collectedObj) {
				// The line holds level name, type and Obj joined by underscores, then a space and
				// the index. It is written only if the object is in the array, but the counters
				// rise either way.
				writer.WriteLine(Crypt(Application.loadedLevelName + "_" + type + "_Obj " + i));
			}
		}
		if(type == "Regular") {
			regularAmount++;
		}
		if(type == "Rare") {
			rareAmount++;
		}
		writer.Close();
		if(type == "Regular") {
			TextUpdate();
			TextShow();
		}
		if(type == "Rare") {
			RareTextUpdate();
			RareTextShow();
		}
	}

	public void CardKeyCollect() {
		CardsTextUpdate();
		CardsTextShow();
	}

	private void Load() {
		TextUpdate();
		if(File.Exists(Application.persistentDataPath + "/" + fileName + ".sav")) {
			string[] loadFile = File.ReadAllLines(Application.persistentDataPath + "/" + fileName + ".sav");
			foreach(string line in loadFile) {
				// Splitting on both separators lets scene names contain underscores. For example,
				// Town_2_Regular_Obj 5 splits into Town, 2, Regular, Obj, 5. Here last is 4 and
				// value is 5, and the first two pieces rejoin as Town_2.
				string[] loadData = line.Split(new char[] {' ', '_'});
				int last = loadData.Length - 1;
				int value;
				if(last >= 3 && loadData[last - 1] == "Obj" && int.TryParse(loadData[last], out value)) {
					string levelName = string.Join("_", loadData, 0, last - 2);
					if(loadData[last - 2] == "Regular") {
						regularAmount++;
						// Every saved line raises the totals, whatever level it came from. Only
						// current-scene lines whose index holds an object of the same type destroy
						// it.
						if(Application.loadedLevelName == levelName && collectObjAll[value].GetComponent<CollectObj>().objType == ObjType.Regular) {
							Destroy(collectObjAll[value]);
						}
					}
					if(loadData[last - 2] == "Rare") {
						rareAmount++;
						if(Application.loadedLevelName == levelName && collectObjAll[value].GetComponent<CollectObj>().objType == ObjType.Rare) {
							Destroy(collectObjAll[value]);
						}
					}
					TextUpdate();
				}
			}
		}
		else {
			// Creates an empty file and calls Load again, which then finds the file and reads no
			// lines.
			File.Create(Application.persistentDataPath + "/" + fileName + ".sav").Close();
			Load();
		}
	}

	private string Crypt(string text) {
		// Start sets isCrypt false, so lines are written unchanged.
		if(isCrypt == false) {
			return text;
		}
		string result = string.Empty;
		string input = text;
		for (int i = 0; i < input.Length; ++i) result += (input[i] ^ 49).ToString();
		return result;
	}

	private void TextUpdate() {
		objText.text = "Flowers collected: " + regularAmount + "/100";
	}
	private void RareTextUpdate() {
		rareText.text = "Rare collected: " + rareAmount + "/20";
	}
	private void CardsTextUpdate() {
		cardsText.text = "Keycards collected: " + (GetComponent<PlayerParams>().cardKeys.Count) + "/4";
	}
	private void TextShow() {
		objText.gameObject.active = true;
		rareText.gameObject.active = false;
		cardsText.gameObject.active = false;
		textDelay = 3;
	}
	private void RareTextShow() {
		objText.gameObject.active = false;
		rareText.gameObject.active = true;
		cardsText.gameObject.active = false;
		textDelay = 3;
	}
	private void CardsTextShow() {
		objText.gameObject.active = false;
		rareText.gameObject.active = false;
		cardsText.gameObject.active = true;
		textDelay = 3;
	}
}
