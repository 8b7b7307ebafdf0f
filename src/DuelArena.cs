/*
 * Runs a one-on-one arena fight. StartArena locks the arena door, moves and freezes the player,
 * and spawns a random armed opponent; after a five-second countdown, the player is released and
 * the opponent is sent in. Update then checks the opponent's death flag each frame. On death, it
 * clears the arena flag on PlayerParams, and Victory reopens the door and pays a reward. isBattle
 * links the two phases, so death is only checked between StartArena and the kill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StarterAssets;

public class DuelArena : MonoBehaviour
{
    private GameObject player;
    private GameObject gameScripts;

    public GameObject arenaDoor;

    public GameObject[] people;
    public GameObject enemy;
    public GameObject spectators;

    public Transform arenaSpawn;
    public Transform arenaEnemySpawn;

    int curLevel;

    public AudioSource arenaAudio;
    public AudioClip whistleSound;

    private bool isBattle;


    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");

        spectators.active = false;
    }

    void Update()
    {
        if (isBattle == true)
        {
            // enemy here is the instance spawned by StartArena, not a prefab.
            if (enemy.GetComponent<People>().isDead == true)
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
        // Both movement components stay off until StartBattle turns them back on five seconds
        // later.
        player.GetComponent<CharacterController>().enabled = false;
        player.GetComponent<FirstPersonController>().enabled = false;
        arenaDoor.GetComponent<Door>().open = false;
        arenaDoor.GetComponent<Door>().isClosed = true;
        spectators.active = true;
        curLevel = level;

        enemy = Instantiate(people[Random.Range(0, people.Length)], arenaEnemySpawn.position, arenaEnemySpawn.rotation);
        enemy.GetComponent<People>().peopleType = 2;
        enemy.GetComponent<People>().AddWeap(1);
        enemy.GetComponent<People>().shotPower = 120;

        StartCoroutine(StartBattle());
    }

    IEnumerator StartBattle()
    {
        yield return new WaitForSeconds(5);
        player.GetComponent<CharacterController>().enabled = true;
        player.GetComponent<FirstPersonController>().enabled = true;
        arenaAudio.PlayOneShot(whistleSound, 1f);
        enemy.GetComponent<People>().RunToPlayer();
    }

    IEnumerator Victory()
    {
        yield return new WaitForSeconds(2);
        arenaDoor.GetComponent<Door>().isClosed = false;
        yield return new WaitForSeconds(4);
        // The reward arrives six seconds after the kill and scales with the level passed to
        // StartArena; for example, level 3 pays 150.
        gameScripts.GetComponent<PlayerParams>().GetMoney(curLevel * 50);
    }
}
