/*
 * Gas particles that call HitMe on HitBoxes they touch, passing the player, and mark the parent
 * People as gassed, then destroy their object after ten seconds.
 */
using UnityEngine;
using System.Collections;

public class Yellow : MonoBehaviour {

    GameObject player;
    /// <summary>
    /// While set, further collisions are ignored, so this particle system triggers at most one hit
    /// per 0.5 seconds.
    /// </summary>
    bool isYellow = false;
    public bool isGas = false;

	void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(LifeTimer());
	}
	
	void Update () {
	
	}

    void OnParticleCollision(GameObject other)
    {
        if (!isYellow && other.tag == "HitBox")
        {
            isYellow = true;
            StartCoroutine(YellowTimer());
            other.GetComponent<HitBox>().HitMe(0f, false, player);

            if (other.transform.parent.GetComponent<People>())
            {
                other.transform.parent.GetComponent<People>().isGas = true;
            }
        }
    }

    IEnumerator YellowTimer()
    {
        yield return new WaitForSeconds(0.5f);
        isYellow = false;
    }

    IEnumerator LifeTimer()
    {
        yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }
}
