using UnityEngine;

public class Money : MonoBehaviour
{
	private GameObject scripts;

	// Start is called before the first frame update
	void Start()
	{
        scripts = GameObject.FindGameObjectWithTag("Scripts");
	}

	// Update is called once per frame
	void Update()
	{
	}

    public void MoneyState(){
        scripts.GetComponent<PlayerParams>().GetMoney(Random.Range(1000, 100000));
        Destroy(this.gameObject);
    }
}
