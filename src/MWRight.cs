using UnityEngine;

public class MWRight : MonoBehaviour
{
    public Microwave microwave;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MWRightState()
    {
        microwave.MWRight();
    }
}
