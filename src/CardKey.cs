using UnityEngine;

public class CardKey : MonoBehaviour
{
    GameObject gameScripts;
    public string color;

    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void GetCardKey()
    {
        gameScripts.GetComponent<PlayerParams>().GetCardKey(color);
        gameScripts.GetComponent<Save>().CardKeyCollect();
        Destroy(gameObject);
    }
}
