/*
 * Firearm controller: reads mouse input, fires hitscan shots from the camera, tracks magazine and
 * reserve ammo, and plays reload and mechanism sounds. weapMode gates actions: 0 is ready, 2 is
 * the post-shot cooldown set by ShotDelay, and 3 is a reload begun by ReloadStart. Only ReloadEnd
 * returns a reload to 0, moving rounds from reserve into the magazine. The Pause, Weapons and
 * PlayerParams components on the Scripts object supply the pause state, the infinite-ammo display
 * and screen shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Gun : MonoBehaviour
{
    private GameObject gameScripts;
    private GameObject player;
    private GameObject mainCamera;
    public GameObject blood;
    public GameObject bloodJet;
    public GameObject hitParticle;

    public bool isAutomatic;

    public bool isSniper;

    public AudioClip shot;
    public AudioClip trigger;
    public AudioClip magazineOut;
    public AudioClip magazineIn;
    public AudioClip revolverOpen;
    public AudioClip revolverReload;
    public AudioClip pumpIn;
    public AudioClip pumpOut;
    public AudioClip insertShell;

    public int ammoAll;
    public int ammoAllMax;
    public int ammoNow;
    public int ammoNowMax;
    public int gunPower;

    private int weapMode;

    private float seconds;
    public float secondsDelay = 0.1f;

    private RaycastHit gunHit;
    private Ray gunRay;

    public TMP_Text ammoText;


    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        player = GameObject.FindGameObjectWithTag("Player");
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    private void FixedUpdate()
    {
        // When Weapons reports infinite ammo, the counter text is left unchanged.
        if (gameScripts.GetComponent<Weapons>().IsInfinity() == false)
        {
            ammoText.text = ammoNow.ToString() + "/" + ammoAll.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (weapMode == 0 && gameScripts.GetComponent<Pause>().isPause == false)
        {
            // Automatic guns fire while the button is held and others fire once per press; the
            // fire rate comes from the cooldown, not from input.
            if (isAutomatic == true)
            {
                if (Input.GetKey(KeyCode.Mouse0))
                {
                    Shot();
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    Shot();
                }
            }
        }
        // A reload needs the ready state, a magazine that is not full and some reserve ammo.
        if (Input.GetKeyDown(KeyCode.R) && weapMode == 0 && ammoNow < ammoNowMax && ammoAll > 0)
        {
            ReloadStart();
        }
    }

    private void Shot()
    {
        if (seconds == 0)
        {
            if (ammoNow > 0)
            {
                ammoNow--;
                StartCoroutine(ShotAnim());
                GetComponent<AudioSource>().PlayOneShot(shot, 1f);
                gameScripts.GetComponent<PlayerParams>().GunShake();
                // Hitscan: RaycastAll returns every collider within 100 units, so one shot affects
                // all objects along the line, not just the first.
                gunRay = new Ray(mainCamera.transform.position, mainCamera.transform.TransformDirection(Vector3.forward) * 100);
                RaycastHit[] hits = Physics.RaycastAll(gunRay, 100);
                foreach (RaycastHit hit in hits)
                {
                    if (hit.transform.GetComponent<HitBox>())
                    {
                        Instantiate(blood, hit.point, Quaternion.Euler(270, 0, 0));
                        Instantiate(bloodJet, hit.point, Quaternion.LookRotation(hit.normal)).transform.parent = hit.transform;
                        // Hitboxes take double gunPower (gunPower 25 deals 50), and blood effects
                        // are parented to the hit object.
                        hit.transform.GetComponent<HitBox>().HitMe(gunPower * 2, true, player);
                    }
                    if (!hit.transform.GetComponent<HitBox>() && hit.collider.tag != "People")
                    {
                        Instantiate(hitParticle, hit.point, Quaternion.LookRotation(hit.normal));
                    }
                    if (hit.transform.GetComponent<Rigidbody>())
                    {
                        // Any rigidbody on the line is pushed along the shot direction.
                        hit.transform.GetComponent<Rigidbody>().AddForce(gunRay.direction * 2000);
                    }
                    if (hit.transform.GetComponent<MachinePart>())
                    {
                        hit.transform.GetComponent<MachinePart>().GetHit(gunPower);
                    }
                }
                StartCoroutine(ShotDelay());
            }
            else
            {
                // With an empty magazine, the dry-fire click plays only on a fresh press, so
                // holding an automatic does not repeat it.
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    GetComponent<AudioSource>().PlayOneShot(trigger, 1f);
                }
            }
        }
    }

    IEnumerator ShotAnim()
    {
        GetComponent<Animator>().SetBool("isShot", true);
        yield return null;
        GetComponent<Animator>().SetBool("isShot", false);
    }

    IEnumerator ShotDelay()
    {
        weapMode = 2;
        // While weapMode is 2, Update does not call Shot, which limits fire to one shot per
        // secondsDelay.
        yield return new WaitForSeconds(secondsDelay);
        seconds = 0;
        weapMode = 0;
    }

    private void ReloadStart()
    {
        weapMode = 3;
        GetComponent<Animator>().SetBool("isReload", true);
    }

    private void ReloadEnd()
    {
        // Tops up one round at a time until the magazine is full or the reserve runs out; for
        // example, 3 of 10 with 5 in reserve ends at 8 with 0 left.
        while (ammoAll > 0 && ammoNow < ammoNowMax)
        {
            ammoNow += 1;
            ammoAll -= 1;
        }
        GetComponent<Animator>().SetBool("isReload", false);
        weapMode = 0;
    }


    private void MagazineOut()
    {
        GetComponent<AudioSource>().PlayOneShot(magazineOut, 0.5f);
    }

    private void MagazineIn()
    {
        GetComponent<AudioSource>().PlayOneShot(magazineIn, 0.5f);
    }

    private void RevolverOpen()
    {
        GetComponent<AudioSource>().PlayOneShot(revolverOpen, 1.2f);
    }

    private void RevolverReload()
    {
        GetComponent<AudioSource>().PlayOneShot(revolverReload, 1f);
    }

    private void PumpIn()
    {
        GetComponent<AudioSource>().PlayOneShot(pumpIn, 1f);
    }

    private void PumpOut()
    {
        GetComponent<AudioSource>().PlayOneShot(pumpOut, 1f);
    }

    private void InsertShell()
    {
        GetComponent<AudioSource>().PlayOneShot(insertShell, 1f);
    }
}
