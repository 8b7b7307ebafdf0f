using UnityEngine;

public class MWPlay : MonoBehaviour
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

    public void MWPlayState()
    {
        microwave.MWPlay();
    }
}
