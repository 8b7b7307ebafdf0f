/*
 * Keeps the player's owned weapons and tools as a list of numeric ids, lets the mouse wheel cycle
 * through that list, and shows the matching hands model and HUD icon. Start and a Q+B key combo
 * grant ids through AddWeapon, which adds each id to the list once but refills its Gun ammo or
 * adds one to a HandsBall count on every call. currWeapon is a position in allWeapons, not an id,
 * and DrawWeapon maps the id at a position to one hands object and one sprite after HideAllWeap
 * has switched all of them off. IsInfinity reads currWeapon, so currWeapon must be set before
 * DrawWeapon for the ammo text to follow the shown item.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class Weapons : MonoBehaviour
{
    GameObject player;
    GameObject mainCamera;
    public GameObject hands;                                
    public GameObject handsRevolver;                       
    public GameObject handsAK;                               
    public GameObject handsShotgun;                          
    public GameObject handsKnife;
    public GameObject handsPistol;
    public GameObject handsGrenade;
    public GameObject handsOldKey;
    public GameObject handsBall;
    public GameObject handsM4;
    public GameObject handsBigRevolver;
    public GameObject handsAR15;
    public GameObject handsSniperRifle;
    public GameObject handsTommyGun;
    public GameObject handsDynamite;
    public GameObject handsBasketballBall;
    public GameObject handsJerrycan;
    public GameObject handsMilk;
    /// <summary>
    /// Index into allWeapons, not a weapon id; CurrWeaponNum turns it into the id. It must stay
    /// within 0..allWeapons.Count-1, or CurrWeaponNum and DrawWeapon throw.
    /// </summary>
    public int currWeapon = 0;
    public Image gunSprite;
    public Sprite emptyIco;
    public Sprite faceIco;
    public Sprite handIco;
    public Sprite revolverIco;
    public Sprite akIco;
    public Sprite pistolIco;
    public Sprite shotgunIco;
    public Sprite knifeIco;
    public Sprite grenadeIco;
    public Sprite oldKeyIco;
    public Sprite ballIco;
    public Sprite M4Ico;
    public Sprite bigRevolverIco;
    public Sprite AR15Ico;
    public Sprite sniperRifleIco;
    public Sprite tommyGunIco;
    public Sprite dynamiteIco;
    public Sprite basketballBallIco;
    public Sprite jerrycanIco;
    public Sprite milkIco;
    /// <summary>
    /// Set to a single space when the shown item needs no ammo, and left unchanged otherwise.
    /// </summary>
    public TMP_Text ammoText; 

    /// <summary>
    /// Owned weapon ids in pickup order, each id at most once; DrawWeapon matches ids 0 to 18. Id 0
    /// is added first in Start, so position 0 shows the empty slot.
    /// </summary>
    public List<int> allWeapons = new List<int>();

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        // Turns off every hands object before any is drawn, so only the one chosen by DrawWeapon
        // stays visible.
        HideAllWeap();

        // Ids 0 and 1 are added first so they sit at positions 0 and 1 of the list.
        AddWeapon(0);
        AddWeapon(1);

        //--For testing all weapons--
        AddWeapon(2);
        AddWeapon(3);
        AddWeapon(4);
        AddWeapon(5);
        AddWeapon(6);
        AddWeapon(7);
        // Repeats add no second list entry but raise the count again: id 7 three times leaves one
        // grenade entry with ballCount raised by 3, and id 15 twice raises the dynamite count by
        // 2.
        AddWeapon(7);
        AddWeapon(7);
        AddWeapon(8);
        AddWeapon(9);
        AddWeapon(10);
        AddWeapon(11);
        AddWeapon(12);
        AddWeapon(13);
        AddWeapon(14);
        AddWeapon(15);
        AddWeapon(15);
        AddWeapon(16);
        AddWeapon(17);
        AddWeapon(18);
        for (int i = 0; i < Global.weaps.Count; i++) //для добавления квестового оружия
        {
            // Ids already owned are not listed again but still get their ammo or count refilled.
            AddWeapon(Global.weaps[i]);
        }
        // Shows position 0 while currWeapon is still 0, so the icon and IsInfinity refer to the
        // same entry.
        DrawWeapon(0);
    }

    void Update()
    {

        // Holding Q and pressing B grants the same set of ids again, refilling every gun and
        // adding to the throwable counts.
        if (Input.GetKey(KeyCode.Q) == true && Input.GetKeyDown(KeyCode.B) == true)
        {
            AddWeapon(2);
            AddWeapon(3);
            AddWeapon(4);
            AddWeapon(5);
            AddWeapon(6);
            AddWeapon(7);
            AddWeapon(7);
            AddWeapon(7);
            AddWeapon(8);
            AddWeapon(9);
            AddWeapon(10);
            AddWeapon(11);
            AddWeapon(12);
            AddWeapon(13);
            AddWeapon(14);
            AddWeapon(15);
            AddWeapon(15);
            AddWeapon(16);
            AddWeapon(17);
            AddWeapon(18);
        }

        // Scrolling is ignored while paused, in the MainMenu scene, while in a car or while dead.
        if (!GetComponent<Pause>().isPause && Application.loadedLevelName != "MainMenu" &&
            GetComponent<PlayerParams>().isInCar == false && GetComponent<PlayerParams>().isDead == false)
        {
            // Wheel down steps back one position and wraps from 0 to the last; with 19 entries,
            // position 0 becomes 18.
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                if (currWeapon > 0)
                {
                    currWeapon--;
                }
                else
                {
                    currWeapon = allWeapons.Count - 1;
                }
                DrawWeapon(currWeapon);
            }

            // Wheel up steps forward one position and wraps from the last position back to 0.
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {

                if (currWeapon < allWeapons.Count - 1)
                {
                    currWeapon++;
                }
                else
                {
                    currWeapon = 0;
                }
                DrawWeapon(currWeapon);
            }
        }
    }

    /// <summary>
    /// Takes a list position, stores the id found there in currWeapon and draws that position. When
    /// RemoveWeapon calls it with 0, currWeapon gets allWeapons[0], which is 0 while id 0 stays
    /// first in the list.
    /// </summary>
    public void ChangeWeapon(int weapon)
    {
        currWeapon = allWeapons[weapon];
        DrawWeapon(weapon);
    }

    /// <summary>
    /// Takes a list position. Each id enables at most one hands object and picks one icon; id 0
    /// only shows the empty icon and enables no hands. An id outside 0..18 leaves every object
    /// hidden and the icon unchanged.
    /// </summary>
    public void DrawWeapon(int weapon)
    {
        HideAllWeap();
        if (allWeapons[weapon] == 0)
        {
            gunSprite.GetComponent<Image>().sprite = emptyIco;
        }
        if (allWeapons[weapon] == 1)
        {
            gunSprite.GetComponent<Image>().sprite = handIco;
            hands.active = true;
        }
        if (allWeapons[weapon] == 2)
        {
            gunSprite.GetComponent<Image>().sprite = revolverIco;
            handsRevolver.active = true;
        }
        if (allWeapons[weapon] == 3)
        {
            gunSprite.GetComponent<Image>().sprite = akIco;
            handsAK.active = true;
        }
        if (allWeapons[weapon] == 4)
        {
            gunSprite.GetComponent<Image>().sprite = shotgunIco;
            handsShotgun.active = true;
        }
        if (allWeapons[weapon] == 5)
        {
            gunSprite.GetComponent<Image>().sprite = knifeIco;
            handsKnife.active = true;
        }
        if (allWeapons[weapon] == 6)
        {
            gunSprite.GetComponent<Image>().sprite = pistolIco;
            handsPistol.active = true;
        }
        if (allWeapons[weapon] == 7)
        {
            gunSprite.GetComponent<Image>().sprite = grenadeIco;
            handsGrenade.active = true;
        }
        if (allWeapons[weapon] == 8)
        {
            gunSprite.GetComponent<Image>().sprite = oldKeyIco;
            handsOldKey.active = true;
        }
        if (allWeapons[weapon] == 9)
        {
            gunSprite.GetComponent<Image>().sprite = ballIco;
            handsBall.active = true;
        }
        if (allWeapons[weapon] == 10)
        {
            gunSprite.GetComponent<Image>().sprite = M4Ico;
            handsM4.active = true;
        }
        if (allWeapons[weapon] == 11)
        {
            gunSprite.GetComponent<Image>().sprite = bigRevolverIco;
            handsBigRevolver.active = true;
        }
        if (allWeapons[weapon] == 12)
        {
            gunSprite.GetComponent<Image>().sprite = AR15Ico;
            handsAR15.active = true;
        }
        if (allWeapons[weapon] == 13)
        {
            gunSprite.GetComponent<Image>().sprite = sniperRifleIco;
            handsSniperRifle.active = true;
        }
        if (allWeapons[weapon] == 14)
        {
            gunSprite.GetComponent<Image>().sprite = tommyGunIco;
            handsTommyGun.active = true;
        }
        if (allWeapons[weapon] == 15)
        {
            gunSprite.GetComponent<Image>().sprite = dynamiteIco;
            handsDynamite.active = true;
        }
        if (allWeapons[weapon] == 16)
        {
            gunSprite.GetComponent<Image>().sprite = basketballBallIco;
            handsBasketballBall.active = true;
        }
        if (allWeapons[weapon] == 17)
        {
            gunSprite.GetComponent<Image>().sprite = jerrycanIco;
            handsJerrycan.active = true;
        }
        if (allWeapons[weapon] == 18)
        {
            gunSprite.GetComponent<Image>().sprite = milkIco;
            handsMilk.active = true;
        }
        // Checks currWeapon, not the weapon argument, so the text matches the drawn item only when
        // both point at the same entry.
        if (IsInfinity())
        {
            ammoText.text = " ";
        }
    }

    /// <summary>
    /// Every hands field must be assigned, or the first unassigned one throws and the ones after it
    /// stay as they were.
    /// </summary>
    public void HideAllWeap()
    {
        hands.active = false;
        handsRevolver.active = false;
        handsAK.active = false;
        handsShotgun.active = false;
        handsKnife.active = false;
        handsPistol.active = false;
        handsGrenade.active = false;
        handsOldKey.active = false;
        handsBall.active = false;
        handsM4.active = false;
        handsBigRevolver.active = false;
        handsAR15.active = false;
        handsSniperRifle.active = false;
        handsTommyGun.active = false;
        handsDynamite.active = false;
        handsBasketballBall.active = false;
        handsJerrycan.active = false;
        handsMilk.active = false;
    }

    /// <summary>
    /// Gun ids 2, 3, 4, 6 and 10 to 14 get both loaded and reserve ammo reset to their maxima on
    /// every call, owned or not. Ids 7, 15 and 16 add one to their HandsBall count. All other ids
    /// only join the list.
    /// </summary>
    public void AddWeapon(int weap)
    {
        if (!WeaponContains(weap))
        {
            allWeapons.Add(weap);
        }

        if (weap == 2) { handsRevolver.GetComponent<Gun>().ammoNow = handsRevolver.GetComponent<Gun>().ammoNowMax; handsRevolver.GetComponent<Gun>().ammoAll = handsRevolver.GetComponent<Gun>().ammoAllMax; }
        if (weap == 3) { handsAK.GetComponent<Gun>().ammoNow = handsAK.GetComponent<Gun>().ammoNowMax; handsAK.GetComponent<Gun>().ammoAll = handsAK.GetComponent<Gun>().ammoAllMax; }
        if (weap == 4) { handsShotgun.GetComponent<Gun>().ammoNow = handsShotgun.GetComponent<Gun>().ammoNowMax; handsShotgun.GetComponent<Gun>().ammoAll = handsShotgun.GetComponent<Gun>().ammoAllMax; }
        if (weap == 6) { handsPistol.GetComponent<Gun>().ammoNow = handsPistol.GetComponent<Gun>().ammoNowMax; handsPistol.GetComponent<Gun>().ammoAll = handsPistol.GetComponent<Gun>().ammoAllMax; }
        if (weap == 7) { handsGrenade.GetComponent<HandsBall>().ballCount++; }
        if (weap == 10) { handsM4.GetComponent<Gun>().ammoNow = handsM4.GetComponent<Gun>().ammoNowMax; handsM4.GetComponent<Gun>().ammoAll = handsM4.GetComponent<Gun>().ammoAllMax; }
        if (weap == 11) { handsBigRevolver.GetComponent<Gun>().ammoNow = handsBigRevolver.GetComponent<Gun>().ammoNowMax; handsBigRevolver.GetComponent<Gun>().ammoAll = handsBigRevolver.GetComponent<Gun>().ammoAllMax; }
        if (weap == 12) { handsAR15.GetComponent<Gun>().ammoNow = handsAR15.GetComponent<Gun>().ammoNowMax; handsAR15.GetComponent<Gun>().ammoAll = handsAR15.GetComponent<Gun>().ammoAllMax; }
        if (weap == 13) { handsSniperRifle.GetComponent<Gun>().ammoNow = handsSniperRifle.GetComponent<Gun>().ammoNowMax; handsSniperRifle.GetComponent<Gun>().ammoAll = handsSniperRifle.GetComponent<Gun>().ammoAllMax; }
        if (weap == 14) { handsTommyGun.GetComponent<Gun>().ammoNow = handsTommyGun.GetComponent<Gun>().ammoNowMax; handsTommyGun.GetComponent<Gun>().ammoAll = handsTommyGun.GetComponent<Gun>().ammoAllMax; }
        if (weap == 15) { handsDynamite.GetComponent<HandsBall>().ballCount++; }
        if (weap == 16) { handsBasketballBall.GetComponent<HandsBall>().ballCount++; }
    }

    /// <summary>
    /// Drops the first entry equal to the id, if there is one, then always switches through
    /// ChangeWeapon(0), even when nothing was removed.
    /// </summary>
    public void RemoveWeapon(int weap)
    {
        for (int i = 0; i < allWeapons.Count; i++)
        {
            if (allWeapons[i] == weap)
            {
                allWeapons.Remove(allWeapons[i]);
                break;
            }
        }

        ChangeWeapon(0);
    }

    /// <summary>
    /// Linear scan that gives the same result as allWeapons.Contains.
    /// </summary>
    bool WeaponContains(int weap)
    {
        for (int i = 0; i < allWeapons.Count; i++)
        {
            if (allWeapons[i] == weap)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Throws if currWeapon lies outside the list, for example after the list has shrunk below it.
    /// </summary>
    public int CurrWeaponNum()
    {
        return allWeapons[currWeapon];
    }

    /// <summary>
    /// True for ids 0, 1, 5, 8, 9, 16, 17 and 18, the items DrawWeapon shows without ammo text.
    /// </summary>
    public bool IsInfinity()
    {
        if (CurrWeaponNum() == 0 || CurrWeaponNum() == 1 || CurrWeaponNum() == 5 || CurrWeaponNum() == 8 ||
            CurrWeaponNum() == 9 || CurrWeaponNum() == 16 || CurrWeaponNum() == 17 || CurrWeaponNum() == 18)
        {
            return true;
        }
        return false;
    }
}
