/*
 * Handles thrown projectiles, both plain balls and grenades, which each get a forward push and a
 * random spin at start. Plain balls vanish after 20 seconds unless isNotToRemove is set. Grenades
 * explode after 3 seconds and are destroyed 10 seconds later. Every frame a short ray ahead
 * shatters glass panes. The explosion breaks doors, boxes, bricks and glass in range, damages
 * HitBoxes and throws every rigidbody outward.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using UnityEngine.AI;
using Scene = UnityEngine.SceneManagement.Scene;

public class Ball : MonoBehaviour
{
    private GameObject gameScripts;
    private GameObject player;
    public GameObject explosionSystem;
    public AudioClip ballHit;
    public AudioClip explosion;
    private bool isGlassBroken;
    public bool isNotToRemove;
    public bool isGrenade;
    public float expDist = 12f;


    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        player = GameObject.FindGameObjectWithTag("Player");
        if (!isGrenade)
        {
            // ForceMode.Force applies 700 over a single physics step, so the launch speed depends
            // on the fixed timestep and the body's mass. The torque is an impulse of 2 to 5 on
            // each axis.
            GetComponent<Rigidbody>().AddForce(transform.forward*700, ForceMode.Force);
            GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.Range(2f, 5f), UnityEngine.Random.Range(2f, 5f), UnityEngine.Random.Range(2f, 5f), ForceMode.Impulse);
            if (!isNotToRemove)
            {
                StartCoroutine(DestroyTimer());
            }
        }
        else
        {
            GetComponent<Rigidbody>().AddForce(transform.forward*700, ForceMode.Force);
            GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.Range(2f, 5f), UnityEngine.Random.Range(2f, 5f), UnityEngine.Random.Range(2f, 5f), ForceMode.Impulse);
            StartCoroutine(ExplosionTimer());
        }
        
    }


    void Update()
    {
        // Layers 2 and 13 give 4 | 8192 = 8196. Inverting it lets the ray hit every layer except
        // those two.
        int layerMask = 1 << 2 | 1 << 13;
        layerMask = ~layerMask;
        
        // The ball spins, so its forward axis, and with it this 2-unit probe, sweeps around
        // instead of following the flight path.
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        
        if (Physics.Raycast(transform.position, forward, out var hit, 2f, layerMask))
        {
            // The code reaches two levels up from the shard. Showing every renderer under the
            // grandparent, unfreezing the rigidbodies under the parent and hiding the
            // grandparent's own renderer swaps the intact pane for loose pieces.
            if (hit.collider.tag == "GlassPiece")
            {
                foreach (Renderer r in hit.collider.gameObject.transform.parent.transform.parent
                             .GetComponentsInChildren<Renderer>())
                {
                    r.enabled = true;
                }

                foreach (Rigidbody r in hit.collider.gameObject.transform.parent.GetComponentsInChildren<Rigidbody>())
                {
                    r.isKinematic = false;
                }

                if (hit.collider.gameObject.transform.parent.transform.parent.GetComponent<Renderer>())
                {
                    hit.collider.gameObject.transform.parent.transform.parent.GetComponent<Renderer>().enabled = false;
                }
            }
        }
        
    }

    IEnumerator DestroyTimer()
    {
        yield return new WaitForSeconds(20);
        Destroy(gameObject);
    }

    IEnumerator ExplosionTimer()
    {
        yield return new WaitForSeconds(3);
        // The object outlives the explosion by 10 seconds with its renderer off. Destroying it
        // sooner would also stop the explosion sound playing from its AudioSource.
        Explosion();
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }

    void Explosion()
    {
        // A sphere of radius expDist is swept 0.1 units, using the ball's position vector as the
        // direction. In effect this gathers everything within about expDist of the ball.
        RaycastHit[] colliders = Physics.SphereCastAll(transform.position, expDist, transform.position, 0.1f);
        GetComponent<AudioSource>().PlayOneShot(explosion, 1);
        Instantiate(explosionSystem, transform.position, Quaternion.Euler(270, 0, 0));
        gameScripts.GetComponent<PlayerParams>().ExplosionShake();
        for (int k=0; k < colliders.Length; k++)
        {
            // Only colliders carrying a Rigidbody are touched; everything else in range is
            // ignored.
            if (colliders[k].collider.GetComponent<Rigidbody>())
            {
                // A door breaks when its BoxCollider and Door script are turned off, its child
                // piece renderers are shown and its own renderer is destroyed.
                if (colliders[k].collider.gameObject.transform.GetComponent<Door>())
                {
                    if (colliders[k].collider.gameObject.transform.GetComponent<BoxCollider>())
                    {
                        colliders[k].collider.gameObject.transform.GetComponent<BoxCollider>().enabled = false;
                    }
                    colliders[k].collider.gameObject.transform.GetComponent<Door>().enabled = false;
                    foreach (Renderer r in colliders[k].collider.gameObject.GetComponentsInChildren<Renderer>())
                    {
                        r.enabled = true;
                    }
                    if (colliders[k].collider.gameObject.transform.GetComponent<Renderer>())
                    {
                        Destroy(colliders[k].collider.gameObject.transform.GetComponent<Renderer>());
                    }
                }
                
                if (colliders[k].collider.tag == "MainBox")
                {
                    if (colliders[k].collider.GetComponent<MeshCollider>())
                    {
                        if (colliders[k].collider.GetComponent<Renderer>())
                        {
                            colliders[k].collider.GetComponent<MeshCollider>().enabled = false;
                            foreach (Renderer r in colliders[k].collider.gameObject.GetComponentsInChildren<Renderer>())
                            {
                                r.enabled = true;
                            }
                            colliders[k].collider.GetComponent<Renderer>().enabled = false;
                        }
                    }
                }
                // Bricks and other pieces wait as kinematic triggers. Making them solid and
                // dynamic lets the blast throw them.
                if (colliders[k].collider.tag == "BrickPiece" || colliders[k].collider.tag == "OtherPiece")
                {
                    
                    if (colliders[k].collider.GetComponent<Rigidbody>())
                    {
                        if (colliders[k].collider.GetComponent<MeshCollider>())
                        {
                            colliders[k].collider.GetComponent<MeshCollider>().isTrigger = false;   
                        }
                        colliders[k].collider.GetComponent<Rigidbody>().isKinematic = false;
                    }
                }
                if (colliders[k].collider.tag == "GlassPiece")
                {
                    isGlassBroken = true;
                    foreach (Renderer r in colliders[k].collider.gameObject.transform.parent.transform.parent
                                 .GetComponentsInChildren<Renderer>())
                    {
                        r.enabled = true;
                    }

                    foreach (Rigidbody r in colliders[k].collider.gameObject.transform.parent.GetComponentsInChildren<Rigidbody>())
                    {
                        // Shards are pushed along their offset from the grenade times 10 and then
                        // unfrozen.
                        r.AddForce((colliders[k].collider.transform.position - gameObject.transform.position) *
                                   10);
                        r.isKinematic = false;
                    }
                    
                    if (colliders[k].collider.gameObject.transform.parent.transform.parent.GetComponent<Renderer>())
                    {
                        colliders[k].collider.gameObject.transform.parent.transform.parent.GetComponent<Renderer>().enabled = false;
                    }
                    
                }
                
                
                if (colliders[k].collider.GetComponent<HitBox>())
                {
                    // HitBoxes take 1000 damage and an extra push of 200 times their offset.
                    colliders[k].collider.GetComponent<HitBox>().HitMe(1000, false, player);
                    colliders[k].collider.GetComponent<Rigidbody>().AddForce((colliders[k].collider.transform.position - gameObject.transform.position) * 200);
                }

                if (colliders[k].collider.GetComponent<Car>())
                {
                    colliders[k].collider.GetComponent<Rigidbody>().AddForce((colliders[k].collider.transform.position - gameObject.transform.position) * 300000);
                    colliders[k].collider.GetComponent<Rigidbody>().AddTorque(50, 50, 50, ForceMode.Impulse);
                }
                // Every rigidbody gets this push, so those handled above are pushed twice. The
                // force grows with distance: an object 2 units away gets 300, one 10 units away
                // gets 1500.
                colliders[k].collider.GetComponent<Rigidbody>().AddForce((colliders[k].collider.transform.position - gameObject.transform.position) * 150);
                colliders[k].collider.GetComponent<Rigidbody>().AddTorque(5, 5, 5, ForceMode.Impulse);
            }
        }
        GetComponent<Renderer>().enabled = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Grenades use this handler too, so their bounces also play the sound and deal 10 damage
        // to a HitBox.
        if (collision.gameObject.tag != "Player")
        {
            GetComponent<AudioSource>().PlayOneShot(ballHit, 0.8f);
        }
        if (collision.transform.GetComponent<HitBox>())
        {
            collision.transform.GetComponent<HitBox>().HitMe(10, false, player);
        }
    }
}
