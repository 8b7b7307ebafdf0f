using UnityEngine;

public class HitBox : MonoBehaviour
{
    public float hitBoxFactor = 1.0f;
    
    private GameObject rootObj;

    // Start is called before the first frame update
    void Start()
    {
        rootObj = transform.root.gameObject;

        if(GetComponent<CharacterJoint>()){
            GetComponent<CharacterJoint>().enableProjection = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void HitMe(float hitPower, bool isGun, GameObject hitObject){
        if(rootObj.GetComponent<People>()){
            rootObj.GetComponent<People>().HitMe(hitPower * hitBoxFactor, isGun, false, hitObject);
        }
    }
}
