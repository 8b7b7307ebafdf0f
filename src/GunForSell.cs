/*
 * Shop item that passes its weapon id to GunTrader.BuyWeapon; ids 16 and 18 also remove the item
 * from the scene after the call, whatever the purchase result.
 */
using UnityEngine;

public class GunForSell : MonoBehaviour
{
    private GameObject gameScripts;
    public int weap;

    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    void Update()
    {

    }

    public void SellGun()
    {
        gameScripts.GetComponent<GunTrader>().BuyWeapon(weap);
        if (weap == 16 || weap == 18)
        {
            Destroy(this.gameObject);
        }
    }
}
