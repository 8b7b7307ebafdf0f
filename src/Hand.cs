/*
 * Melee weapon for fists or a knife: a click plays the swing animation. When PlaySlap is called,
 * it sphere-casts ahead of the camera, damages the first hitbox found and plays the impact sound
 * only if something was hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hand : MonoBehaviour
{
    public AudioClip slap;
    public AudioClip attack;
    private GameObject player;
    private GameObject mainCamera;
    private GameObject gameScripts;

    public GameObject blood;
    public GameObject bloodJet;

    public float damage;
    private bool isHitted;
    public bool isKnife;

    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        player = GameObject.FindGameObjectWithTag("Player");
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0) && gameScripts.GetComponent<Pause>().isPause == false)
        {
            StartCoroutine(Slap());
        }
    }

    public void PlaySlap()
    {
        PeopleHit();
        if (isHitted == true)
        {
            GetComponent<AudioSource>().PlayOneShot(slap, 1.5f);
            isHitted = false;
        }
    }

    public void PeopleHit()
    {
        // Sweeps a sphere of radius 0.5 up to 2 units from the camera; only the first collider hit
        // is considered.
        if (Physics.SphereCast(mainCamera.transform.position, 0.5f, mainCamera.transform.TransformDirection(Vector3.forward) * 2, out RaycastHit hit, 2))
        {
            if (hit.transform.GetComponent<HitBox>())
            {
                if (isKnife == true)
                {
                    Instantiate(blood, hit.point, Quaternion.Euler(270, 0, 0));
                    // Blood effects spawn only for the knife; fists deal damage without them.
                    Instantiate(bloodJet, hit.point, Quaternion.LookRotation(hit.normal)).transform.parent = hit.transform;
                }
                // isHitted is cleared only in PlaySlap, which reads it right after this call.
                hit.transform.GetComponent<HitBox>().HitMe(damage, false, player);
                isHitted = true;
            }
        }
    }

    IEnumerator Slap()
    {
        GetComponent<Animator>().SetBool("isSlap", true);
        yield return null;
        GetComponent<Animator>().SetBool("isSlap", false);
    }

    public void PlayAttack()
    {
        GetComponent<AudioSource>().PlayOneShot(attack, 1f);
    }
}
