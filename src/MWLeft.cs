using UnityEngine;

public class MWLeft : MonoBehaviour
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

    public void MWLeftState()
    {
        microwave.MWLeft();
    }
}
