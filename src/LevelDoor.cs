using UnityEngine;

public class LevelDoor : MonoBehaviour
{
	private GameObject gameScripts;
	
	public string level;
	
	// Start is called before the first frame update
	void Start()
	{
		gameScripts = GameObject.FindGameObjectWithTag("Scripts");
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void ChangeLevel(){
        gameScripts.GetComponent<ChangeLevel>().NewLevel(level);
	}
}
