/*
 * On Collect, reports this object to Save as "Regular" or "Rare" according to objType, then
 * destroys it; a value other than these two is destroyed without being reported.
 */
using UnityEngine;

public class CollectObj : MonoBehaviour
{
    GameObject gameScripts;
    public ObjType objType;
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Collect()
    {
        if (objType == ObjType.Regular)
        {
            gameScripts.GetComponent<Save>().Collect(gameObject, "Regular");
        }
        if (objType == ObjType.Rare)
        {
            gameScripts.GetComponent<Save>().Collect(gameObject, "Rare");
        }
        Destroy(gameObject);
    }
}
