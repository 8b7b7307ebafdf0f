/*
 * Runs a pedestrian NPC as a mode machine over a NavMeshAgent and Animator: peopleMode 0 idle, 1
 * wandering between random PeopleNode objects, 2 fleeing, 3 chasing destObj, 4 attacking it, -1
 * dead. HitMe lowers health and, by peopleType, makes type 1 flee and types 2 and 3 chase the
 * attacker's root object; strong hits drop the body into a ragdoll that stands up once it settles.
 * Armed NPCs fire through Shot, unarmed ones damage through the Kick and Hook trigger boxes. Type
 * 3 starts by chasing the player with police screams.
 */
using System.Collections;
using System.Collections.Generic;
using StarterAssets;
using UnityEngine;
using UnityEngine.AI;

public class People : MonoBehaviour
{
    Animator anim;
    NavMeshAgent agent;
    GameObject gameScripts;
    GameObject player;
    GameObject[] nodes;
    public GameObject destObj;
    public GameObject peopleBody;
    public GameObject legTriggerBox;
    public GameObject handTriggerBox;
    public GameObject money;
    public GameObject revolver;
    public GameObject m4;
    /// <summary>
    /// 1 flees when hurt, 2 fights back, 3 chases the player from Start; HitMe gives other values
    /// no reaction.
    /// </summary>
    public int peopleType = 1;
    int peopleMode;
    /// <summary>
    /// 0 unarmed, 1 revolver, 2 M4; DrawWeap shows the matching model.
    /// </summary>
    public int peopleWeapon;
    float peopleHealth;
    float peopleSpeed;
    /// <summary>
    /// Armed NPCs stop to shoot within this range and resume chasing only beyond 15.
    /// </summary>
    float shotDist = 10;
    public float shotPower = 30;
    float hitDist;
    public bool isDead;
    bool isHitTimer;
    bool isScream;
    bool isFallen, isCanStand;
    public bool isGas, isNotToDelete;
    public AudioClip[] screams;
    public AudioClip[] policeScreams;
    public AudioClip shotRevolver;
    public AudioClip shotM4;
    /// <summary>
    /// All Rigidbodies in the hierarchy, kinematic while animated and dynamic for the ragdoll; the
    /// first entry's speed decides when the body has settled.
    /// </summary>
    Rigidbody[] phChild;
    public QuestType questType;
    Vector3 myPos;

    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        player = GameObject.FindGameObjectWithTag("Player");
        nodes = GameObject.FindGameObjectsWithTag("PeopleNode");
        peopleHealth = 100;
        peopleSpeed = Random.Range(1.8f, 2.5f);
        anim = gameObject.GetComponent<Animator>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        agent.speed = peopleSpeed;
        // Set to 1 before SetIdle, which acts only outside modes 2 to 4, so the NPC starts idle.
        peopleMode = 1;
        phChild = gameObject.GetComponentsInChildren<Rigidbody>();
        PhysOff();
        revolver.active = false;
        m4.active = false;

        SetDestObj();
        SetIdle();

        if(peopleType == 2)
        {
            // One chance in five to be armed; integer Random.Range excludes the upper bound, so
            // the weapon is 1 or 2.
            if (Random.Range(0, 5) == 0)
            {
                AddWeap(Random.Range(1, 3));
            }
        }

        if(peopleType == 3)
        {
            // In these town scenes police get a revolver at wanted level 4, an M4 at 5, and stay
            // unarmed otherwise; in any other scene they get a random gun.
            if (Application.loadedLevelName == "SmallTown" || Application.loadedLevelName == "BigCity" || Application.loadedLevelName == "Town_2")
            {
                if (gameScripts.GetComponent<PlayerParams>().wantedLevel == 4)
                {
                    AddWeap(1);
                }

                if (gameScripts.GetComponent<PlayerParams>().wantedLevel == 5)
                {
                    AddWeap(2);
                }
            }
            else
            {
                AddWeap(Random.Range(1, 3));
            }

            RunToPlayer();
        }
    }

    void Update()
    {
        peopleBody.transform.localRotation = Quaternion.Euler(new Vector3(peopleBody.transform.localRotation.z, 0, peopleBody.transform.localRotation.z));

        if (peopleMode == 1)
        {
            // On reaching a node the NPC picks the next one but idles first; StandingTimer resumes
            // walking after 3 to 8 seconds if it is still idle.
            if (Vector3.Distance(transform.position, destObj.transform.position) < 2)
            {
                SetDestObj();
                SetIdle();
                StartCoroutine(StandingTimer());
            }
        }

        if (peopleMode == 2) //----------------------RunFromMe
        {
            // Fleeing ends at the first node reached, dropping back to walking toward a new one.
            if (Vector3.Distance(transform.position, destObj.transform.position) < 2)
            {
                SetWalk();
                SetDestObj();
            }

            // ScreamTimer clears isScream after 2 to 4 seconds, so screams repeat at that interval
            // while fleeing.
            if (!isScream)
            {
                isScream = true;
                StartCoroutine(ScreamTimer());
            }
        }

        if (peopleMode == 3) //----------------------RunToMe
        {
            if (!isFallen && destObj != null)
            {
                if (!isDead)
                {
                    // Repathed every frame because the target can move.
                    agent.SetDestination(destObj.transform.position);
                }
                // Unarmed NPCs close to 2.5 units before attacking, armed ones stop at shotDist.
                if (peopleWeapon == 0 && Vector3.Distance(transform.position, destObj.transform.position) < 2.5f)
                {
                    SetHitMe();
                }

                if (peopleWeapon == 1 || peopleWeapon == 2)
                {
                    if (Vector3.Distance(transform.position, destObj.transform.position) < shotDist)
                    {
                        SetHitMe();
                    }
                }

                if (peopleType == 3 && !isScream)
                {
                    isScream = true;
                    StartCoroutine(CopsScreamTimer());
                }
            }
        }

        if (peopleMode == 4) //-----------------------HitMe  
        {
            if (!isFallen && destObj != null)
            {

                // Turns toward the target by a fraction each frame rather than snapping.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(destObj.transform.position - transform.position), 4 * Time.deltaTime);

                // isHitTimer blocks a new attack until EndAttackTimer clears it 0.2 s after
                // EndAttack, or SetRunToMe resets it.
                if (!isHitTimer)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Hit"))
                    {
                        if (peopleWeapon == 1 || peopleWeapon == 2)
                        {
                            RaycastHit hitShot;
                            // Limits the cast to colliders on layer 2.
                            int layerMask = 1 << 2;

                            myPos = transform.position + transform.up * 1f + transform.forward * 0.1f;
                            // Armed NPCs start an attack only when a 0.1-radius sphere cast from
                            // chest height toward the target's upper body reaches the target or an
                            // object under its root within 30 units.
                            if (Physics.SphereCast(myPos, 0.1f, destObj.transform.position + transform.up * 1.3f - myPos, out hitShot, 30, layerMask))
                            {
                                if (hitShot.collider.gameObject == destObj || hitShot.collider.gameObject.transform.root.gameObject == destObj)
                                {
                                    isHitTimer = true;
                                    StartCoroutine("HitTimer");
                                }
                            }
                        }
                        else
                        {
                            isHitTimer = true;
                            StartCoroutine("HitTimer");
                        }
                    }
                }

                // Exit distances are wider than entry ones (2.8 against 2.5, 15 against 10), so an
                // NPC at the edge doesn't flip between attacking and chasing every frame.
                if (peopleWeapon == 0 && Vector3.Distance(transform.position, destObj.transform.position) > 2.8f)
                {
                    SetRunToMe();
                }

                if (peopleWeapon == 1 || peopleWeapon == 2)
                {
                    if (Vector3.Distance(transform.position, destObj.transform.position) > 15)
                    {
                        SetRunToMe();
                    }
                }
            }
        }

        // Removed once more than 100 units from the player unless isNotToDelete is set, dead
        // bodies included.
        if (Vector3.Distance(transform.position, player.transform.position) > 100)
        {
            if (!isNotToDelete)
            {
                Destroy(gameObject);
            }
        }

        if (isCanStand)
        {
            // Once the ragdoll's first body slows below 0.2, StandUpTimer clears isCanStand at
            // once, so it starts a single time per fall.
            if (phChild[0].velocity.magnitude < 0.2f)
            {
                StartCoroutine(StandUpTimer());
            }
        }

        if (!isDead)
        {
            if (destObj == null)
            {
                SetDestObj();
                SetWalk();
            }

            // Gives up the chase when the player's health is at or below zero or, for non-police,
            // when the player is in a vehicle.
            if (destObj == player)
            {
                if (gameScripts.GetComponent<PlayerParams>().playerHealth <= 0)
                {
                    SetDestObj();
                    SetWalk();
                }

                if(gameScripts.GetComponent<PlayerParams>().isInCar && peopleType != 3)
                {
                    SetDestObj();
                    SetWalk();
                }
            }

            // Also drops a target that is another NPC once it has died.
            if (destObj.GetComponent<People>() && destObj.GetComponent<People>().isDead)
            {
                SetDestObj();
                SetWalk();
            }
        }
    }

    public void SetIdle()
    {
        // Ignored while fleeing, chasing or attacking, so reaching a node never interrupts those
        // modes.
        if (peopleMode != 3 && peopleMode != 4 && peopleMode != 2)
        {
            peopleMode = 0;
            agent.Stop();
            anim.SetBool("isIdle", true);
            anim.SetBool("isWalk", false);
            anim.SetBool("isRun", false);
        }
    }

    public void SetWalk()
    {
        peopleMode = 1;
        agent.speed = peopleSpeed;
        agent.Resume();
        anim.SetBool("isIdle", false);
        anim.SetBool("isWalk", true);
        anim.SetBool("isRun", false);
    }

    public void SetRunFromMe()
    {
        peopleMode = 2;
        // Fleeing and chasing run at 2.5 times the walk speed, e.g. 2.0 becomes 5.0.
        agent.speed = peopleSpeed * 2.5f;
        agent.Resume();
        anim.SetBool("isIdle", false);
        anim.SetBool("isWalk", false);
        anim.SetBool("isRun", true);
        SetDestObj();
    }

    public void SetRunToMe()
    {
        peopleMode = 3;
        agent.speed = peopleSpeed * 2.5f;
        agent.Resume();
        anim.SetBool("isIdle", false);
        anim.SetBool("isWalk", false);
        anim.SetBool("isHit", false);
        anim.SetBool("isRun", true);
        // Weapon models are shown only here, so a number set by AddWeap becomes visible at the
        // next chase.
        DrawWeap();
        isHitTimer = false;
    }

    public void SetHitMe()
    {
        peopleMode = 4;
        agent.Stop();

        // idleType selects the animator's idle stance to match the weapon.
        if (peopleWeapon == 0)
        {
            anim.SetFloat("idleType", 0);
        }

        if (peopleWeapon == 1)
        {
            anim.SetFloat("idleType", 1);
        }

        if (peopleWeapon == 2)
        {
            anim.SetFloat("idleType", 2);
        }

        anim.SetBool("isIdle", true);
        anim.SetBool("isWalk", false);
        anim.SetBool("isRun", false);
    }

    public void SetDestObj()
    {
        // Needs at least one PeopleNode-tagged object; with none, Random.Range(0, 0) returns 0 and
        // indexing the empty array throws.
        destObj = nodes[Random.Range(0, nodes.Length)];
        agent.SetDestination(destObj.transform.position);
    }

    public void PhysOn()
    {
        for (int i = 0; i < phChild.Length; i++)
        {
            phChild[i].isKinematic = false;
        }
    }

    public void PhysOff()
    {
        for (int i = 0; i < phChild.Length; i++)
        {
            phChild[i].isKinematic = true;
        }
    }

    public void HitMe(float hitPower, bool isGun, bool isStrong, GameObject hitObject)
    {
        // Damage still subtracts after death, but the !isDead check lets the death branch run only
        // once.
        peopleHealth -= hitPower;

        if (peopleHealth <= 0 && !isDead)
        {
            peopleMode = -1;
            agent.Stop();
            agent.speed = 0;
            anim.enabled = false;
            PhysOn();
            int moneyCount = 0;
            // One death in ten drops 7 to 9 coins, otherwise 0 to 2, each spawned 2 units up with
            // an upward and spinning impulse.
            if (Random.Range(0, 10) == 0)
            {
                moneyCount = Random.Range(7, 10);
            }
            else
            {
                moneyCount = Random.Range(0, 3);
            }

            for (int i = 0; i < moneyCount; i++)
            {
                GameObject spawnMoney = Instantiate(money, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), transform.rotation);
                spawnMoney.GetComponent<Rigidbody>().AddForce(transform.up * 1.0f, ForceMode.Impulse);
                spawnMoney.GetComponent<Rigidbody>().AddTorque(5, 5, 5, ForceMode.Impulse);
            }

            isDead = true;
            // Untagging keeps the body out of tag lookups while it lies there.
            gameObject.tag = "Untagged";

            // Only kills by the player in the town scenes raise the wanted level, by 10.
            if (hitObject == player)
            {
                if (Application.loadedLevelName == "SmallTown" || Application.loadedLevelName == "BigCity" || Application.loadedLevelName == "Town_2")
                {
                    gameScripts.GetComponent<PlayerParams>().WantedUp(10);
                }
            }

            StartCoroutine(PeopleDeath());
        }

        // isDead was just set if this hit was fatal, so the reactions below run only for
        // survivors.
        if (!isDead)
        {
            if (hitObject != null)
            {
                if (peopleType == 1 && peopleMode != 2)
                {
                    SetRunFromMe();
                }

                if (peopleType == 2 && peopleMode != 3)
                {
                    // The attacker's root object becomes the target, so a hit from a child
                    // collider still leads to the whole object.
                    destObj = hitObject.transform.root.gameObject;
                    SetRunToMe();
                }

                if (peopleType == 3 && peopleMode != 3)
                {
                    destObj = hitObject.transform.root.gameObject;
                    SetRunToMe();
                }
            }

            // Strong hits knock the NPC into a ragdoll; isFallen keeps modes 3 and 4 from steering
            // until ToLive clears it.
            if (isStrong)
            {
                isFallen = true;
                agent.Stop();
                anim.SetBool("isIdle", false);
                anim.SetBool("isWalk", false);
                anim.SetBool("isHit", false);
                anim.SetBool("isRun", false);
                gameObject.GetComponent<RagdollHelper>().ragdolled = true;
                PhysOn();
                if (!isDead)
                {
                    // isCanStand is set one frame later so Update's settling check doesn't act on
                    // the zero velocity of bodies that were kinematic until now.
                    StartCoroutine(CanStandUpTimer());
                }
            }
        }
    }

    void Kick()
    {
        legTriggerBox.GetComponent<TriggerBox>().EnemyDamage(transform.forward);
    }

    void Hook()
    {
        handTriggerBox.GetComponent<TriggerBox>().EnemyDamage(transform.forward);
    }

    /// <summary>
    /// isHit is held for one frame to start the attack transition; hitType 0 or 1 picks an unarmed
    /// attack at random, 2 and 3 the revolver and M4 shots.
    /// </summary>
    IEnumerator HitTimer()
    {
        anim.SetBool("isIdle", false);
        anim.SetBool("isHit", true);

        if (peopleWeapon == 0)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    anim.SetFloat("hitType", 0);
                    break;
                case 1:
                    anim.SetFloat("hitType", 1);
                    break;
            }
        }

        if (peopleWeapon == 1)
        {
            anim.SetFloat("hitType", 2);
        }

        if (peopleWeapon == 2)
        {
            anim.SetFloat("hitType", 3);
        }

        yield return null;
        anim.SetBool("isIdle", true);
        anim.SetBool("isHit", false);
    }

    void EndAttack()
    {
        StartCoroutine(EndAttackTimer());
    }

    IEnumerator EndAttackTimer()
    {
        yield return new WaitForSeconds(0.2f);
        isHitTimer = false;
    }

    /// <summary>
    /// The collider is turned off so the corpse no longer collides or triggers; it is destroyed
    /// after 35 seconds unless the distance check removes it first.
    /// </summary>
    IEnumerator PeopleDeath()
    {
        GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(35);
        Destroy(gameObject);
    }
    
    void OnTriggerEnter(Collider other)
    {
        // A Car-tagged trigger does 10 damage as a strong hit with no attacker, so it knocks the
        // NPC down without changing its target.
        if (other.gameObject.tag == "Car")
        {
            HitMe(10, false, true, null);
        }
    }

    IEnumerator ScreamTimer()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(screams[Random.Range(0, screams.Length)], 3f);
        yield return new WaitForSeconds(Random.Range(2f, 4f));
        isScream = false;
    }

    IEnumerator CopsScreamTimer()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(policeScreams[Random.Range(0, policeScreams.Length)], 3f);
        yield return new WaitForSeconds(Random.Range(2f, 4f));
        isScream = false;
    }

    IEnumerator CanStandUpTimer()
    {
        yield return null;
        isCanStand = true;
    }

    /// <summary>
    /// isCanStand is cleared first; if a new strong hit sets it again during the 1 to 1.1 second
    /// wait, the NPC doesn't stand up.
    /// </summary>
    IEnumerator StandUpTimer()
    {
        isCanStand = false;
        yield return new WaitForSeconds(Random.Range(1, 1.1f));
        if (!isDead)
        {
            if (!isCanStand)
            {
                gameObject.GetComponent<RagdollHelper>().ragdolled = false;
                PhysOff();
            }
        }
    }

    void ToLive()
    {
        isFallen = false;

        // Resumes the mode the NPC had when it fell; an interrupted attack (4) resumes as a chase,
        // so SetRunToMe redraws the weapon and resumes the agent.
        switch (peopleMode)
        {
            case 0:
                SetIdle();
                break;
            case 1:
                SetWalk();
                break;
            case 2:
                SetRunFromMe();
                break;
            case 3:
                SetRunToMe();
                break;
            case 4:
                SetRunToMe();
                break;
        }

    }

    public void RunToPlayer()
    {
        destObj = player;
        SetRunToMe();
    }

    IEnumerator StandingTimer()
    {
        yield return new WaitForSeconds(Random.Range(3f, 8f));
        if (!isDead)
        {
            if (peopleMode == 0)
            {
                SetWalk();
            }
        }
    }

    public void OpenDialogue()
    {
        if (!isDead)
        {
            gameScripts.GetComponent<Dialogue>().OpenDialogue(gameObject, questType);
        }
    }

    void DrawWeap()
    {
        revolver.active = false;
        m4.active = false;
        switch (peopleWeapon)
        {
            case 1:

                revolver.active = true;
                break;
            case 2:

                m4.active = true;

                break;
        }
    }

    public void AddWeap(int weapNum)
    {
        // Records the number only; the model appears when DrawWeap runs in SetRunToMe.
        peopleWeapon = weapNum;
    }

    public void Shot()
    {
        if (peopleWeapon == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(shotRevolver);
        }

        if (peopleWeapon == 2)
        {
            GetComponent<AudioSource>().PlayOneShot(shotM4);
        }

        RaycastHit hit;
        int layerMask = 1 << 2;

        myPos = transform.position + transform.up * 1f + transform.forward * 0.5f;

        // Each shot is rotated by up to 2 degrees around the NPC's up and right axes, scattering
        // the aim around the target's upper body.
        Quaternion spreadY = Quaternion.AngleAxis(Random.Range(-2f, 2f), transform.up);
        Quaternion spreadX = Quaternion.AngleAxis(Random.Range(-2f, 2f), transform.right);

        if (Physics.Raycast(myPos, spreadY * spreadX * (destObj.transform.position + transform.up * 1.3f - myPos), out hit, 30, layerMask))
        {
            if (hit.transform.GetComponent<Rigidbody>())
            {
                // Pushes the hit body along the shooter's backward direction with a force of 1000.
                hit.transform.GetComponent<Rigidbody>().AddForce(transform.forward * -1000);
            }

            if (hit.transform.GetComponent<HitBox>())
            {

                hit.transform.GetComponent<HitBox>().HitMe(shotPower, true, gameObject);
            }

            // Player damage goes through PlayerParams on the Scripts object rather than through a
            // HitBox.
            if (hit.collider.tag == "Player")
            {
                gameScripts.GetComponent<PlayerParams>().Damage(shotPower, transform.forward);
            }
        }
    }
}
