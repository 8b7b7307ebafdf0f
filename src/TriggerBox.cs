/*
 * Applies a punch hit around this object. EnemyDamage sweeps a 1-unit sphere 0.1 units along the
 * given direction on every layer and skips anything under this object's own root. It damages
 * People hit boxes and the player, pushes rigidbodies, and plays at most one punch sound per call.
 */
using UnityEngine;

public class TriggerBox : MonoBehaviour
{
    private GameObject gameScripts;
    public AudioClip[] punches;
    private bool isPunch;
    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void EnemyDamage(Vector3 direction)
    {
        int layer_mask = 0;
        // Inverting zero sets every bit, so the mask includes all layers.
        layer_mask = ~layer_mask;
        RaycastHit[] hitColliders = Physics.SphereCastAll(transform.position, 1, direction, 0.1f, layer_mask);



        for (int i = 0; i < hitColliders.Length; i++)
        {
            // Colliders sharing this object's root belong to the attacker itself and are ignored.
            if(hitColliders[i].collider.transform.root != gameObject.transform.root)
            {
                if (hitColliders[i].collider.tag == "HitBox")
                {
                    if (hitColliders[i].collider.transform.root.GetComponent<People>())
                    {
                        hitColliders[i].collider.transform.root.GetComponent<People>().HitMe(6f, false, true, gameObject);
                    }
                }

                if (hitColliders[i].collider.tag == "Player")
                {
                    gameScripts.GetComponent<PlayerParams>().Damage(20, transform.forward);
                }

                if (hitColliders[i].collider.GetComponent<Rigidbody>())
                {
                    // The push is the direction lowered by 0.5 on y and scaled by 10: a direction
                    // of (1, 0, 0) gives an impulse of (10, -5, 0).
                    hitColliders[i].collider.GetComponent<Rigidbody>().AddForce(new Vector3(direction.x, direction.y -0.5f, direction.z) * 10f, ForceMode.Impulse);
                    hitColliders[i].collider.GetComponent<Rigidbody>().AddTorque(5, 4, 3, ForceMode.Impulse);
                }
                // Any collider outside the attacker's own root can trigger the sound, damaged or
                // not. The flag keeps it to one sound per call and is cleared after the loop.
                if (!isPunch)
                {
                    isPunch = true;
                    GetComponent<AudioSource>().PlayOneShot(punches[Random.Range(0, punches.Length)], 2.5f);
                }
            }
            
        }
        isPunch = false;
    }
}
