/*
 * Runs an arena fight. StartArena teleports the player to arenaSpawn, freezes their controller,
 * locks the door and spawns one armed enemy per level. After five seconds the player is freed, a
 * horn sounds and all enemies charge. Update polls until every enemy is dead, then Victory sounds
 * the horn, unlocks the door and pays curLevel × 50 money six seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using UnityEngine.AI;
using Scene = UnityEngine.SceneManagement.Scene;

public class Arena : MonoBehaviour
{
    private GameObject player;
    private GameObject gameScripts;
    public GameObject arenaDoor;
    public GameObject[] people;
    public GameObject[] enemies;
    public Transform arenaSpawn;
    public Transform[] arenaEnemySpawn;
    private int curLevel;
    public AudioClip hornSound;
    private bool isBattle;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }
    void Update()
    {
        if (isBattle)
        {
            if (EnemiesAmount() < 1)
            {
                isBattle = false;
                gameScripts.GetComponent<PlayerParams>().isArena = false;
                StartCoroutine(Victory());
            }
        }
    }

    public void StartArena(int level)
    {
        isBattle = true;
        gameScripts.GetComponent<PlayerParams>().isArena = true;
        player.transform.position = arenaSpawn.position;
        player.transform.rotation = arenaSpawn.rotation;
        player.GetComponent<CharacterController>().enabled = false;
        arenaDoor.GetComponent<Door>().open = false;
        arenaDoor.GetComponent<Door>().isClosed = true;
        
        curLevel = level;
        // Replaces any previous enemy array. A level of 0 leaves it empty, so the next Update
        // counts no living enemies and wins at once with a reward of 0.
        enemies = new GameObject[level];
        
        for (int k = 0; k < level; k++)
        {
            enemies[k] = Instantiate(people[UnityEngine.Random.Range(0, people.Length)], arenaEnemySpawn[UnityEngine.Random.Range(0, arenaEnemySpawn.Length)].position, transform.rotation);
            enemies[k].GetComponent<People>().peopleType = 2;
            // Integer Random.Range excludes its upper bound, so each enemy gets weapon 1 or 2.
            enemies[k].GetComponent<People>().AddWeap(UnityEngine.Random.Range(1, 3));
        }
        
        StartCoroutine(StartBattle());
    }

    IEnumerator StartBattle()
    {
        yield return new WaitForSeconds(5);
        player.GetComponent<CharacterController>().enabled = true;
        gameScripts.GetComponent<AudioSource>().PlayOneShot(hornSound, 1);
        for (int k = 0; k < enemies.Length; k++)
        {
            enemies[k].GetComponent<People>().RunToPlayer();
        }
    }

    IEnumerator Victory()
    {
        yield return new WaitForSeconds(2);
        gameScripts.GetComponent<AudioSource>().PlayOneShot(hornSound, 1);
        arenaDoor.GetComponent<Door>().isClosed = false;
        yield return new WaitForSeconds(4);
        // For example, level 3 pays 3 × 50 = 150.
        gameScripts.GetComponent<PlayerParams>().GetMoney(curLevel*50);
    }

    private int EnemiesAmount()
    {
        int n = 0;
        for (int k = 0; k < enemies.Length; k++)
        {
            // Any enemy still there whose People.isDead is false counts, so the battle ends only
            // when all of them are dead or removed.
            if (enemies[k] && !enemies[k].GetComponent<People>().isDead)
            {
                n++;
            }
        }
        return n;
    }
}
