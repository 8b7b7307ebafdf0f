/*
 * Sells weapons by id. BuyWeapon matches the id to a price; if PlayerParams shows at least that
 * much money, it adds the weapon through Weapons and passes the price to GiveMoney. Both
 * components are looked up on this same object, and GunForSell reaches this component through the
 * Scripts-tagged object. No feedback is given when money is short; the call simply returns. This
 * method does not check whether the weapon is already owned, so repeated calls with the same id
 * charge again each time.
 */
using UnityEngine;

public class GunTrader : MonoBehaviour
{
    /// <summary>
    /// Prices, looked up by the cases of BuyWeapon.
    /// </summary>
    int costRevolver = 200;
    int costAK = 650;
    int costPistol = 250;
    int costShotgun = 420;
    int costKnife = 10;
    int costGrenade = 50;
    int costBottle = 10;
    int costToyPistol = 10;
    int costGasJerrycan = 50;
    int costAR15 = 700;
    int costBigRevolver = 250;
    int costSniperRifle = 500;
    int costTommyGun = 700;
    int costM4 = 700;
    int costDynamite = 50;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void BuyWeapon(int weap)
    {
        // Ids map to prices as follows: 2 revolver, 3 AK, 4 shotgun, 5 knife, 6 pistol, 7 grenade,
        // 9 bottle, 10 M4, 11 big revolver, 12 AR15, 13 sniper rifle, 14 tommy gun, 15 dynamite,
        // 17 gas jerrycan. Any id without a case, such as 1 or 8, does nothing.
        switch (weap)
        {
            case 2:
                // The check is inclusive, so exactly 200 money buys the revolver; with less,
                // neither the weapon nor the charge happens.
                if (GetComponent<PlayerParams>().playerMoney >= costRevolver)
                {
                    // The weapon is added before the price is passed to GiveMoney, and every paid
                    // case uses this same order.
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costRevolver);
                }
                break;
            case 3:
                if (GetComponent<PlayerParams>().playerMoney >= costAK)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costAK);
                }
                break;
            case 4:
                if (GetComponent<PlayerParams>().playerMoney >= costShotgun)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costShotgun);
                }
                break;
            case 5:
                if (GetComponent<PlayerParams>().playerMoney >= costKnife)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costKnife);
                }
                break;
            case 6:
                if (GetComponent<PlayerParams>().playerMoney >= costPistol)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costPistol);
                }
                break;
            case 7:
                if (GetComponent<PlayerParams>().playerMoney >= costGrenade)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costGrenade);
                }
                break;
            case 9:
                if (GetComponent<PlayerParams>().playerMoney >= costBottle)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costBottle);
                }
                break;
            case 10:
                if (GetComponent<PlayerParams>().playerMoney >= costM4)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costM4);
                }
                break;
            case 11:
                if (GetComponent<PlayerParams>().playerMoney >= costBigRevolver)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costBigRevolver);
                }
                break;
            case 12:
                if (GetComponent<PlayerParams>().playerMoney >= costAR15)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costAR15);
                }
                break;
            case 13:
                if (GetComponent<PlayerParams>().playerMoney >= costSniperRifle)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costSniperRifle);
                }
                break;
            case 14:
                if (GetComponent<PlayerParams>().playerMoney >= costTommyGun)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costTommyGun);
                }
                break;
            case 15:
                if (GetComponent<PlayerParams>().playerMoney >= costDynamite)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costDynamite);
                }
                break;
            case 16:
                // Ids 16, 18 and 19 are given out with no charge, as long as money is not
                // negative.
                if (GetComponent<PlayerParams>().playerMoney >= 0)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                }
                break;
            case 17:
                if (GetComponent<PlayerParams>().playerMoney >= costGasJerrycan)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                    GetComponent<PlayerParams>().GiveMoney(costGasJerrycan);
                }
                break;
            case 18:
                if (GetComponent<PlayerParams>().playerMoney >= 0)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                }
                break;
            case 19:
                if (GetComponent<PlayerParams>().playerMoney >= 0)
                {
                    GetComponent<Weapons>().AddWeapon(weap);
                }
                break;
        }
    }
}
