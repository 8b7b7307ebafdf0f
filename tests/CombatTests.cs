// Weapon inventory, guns, melee, throwables, gas, shop.
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// Looked up again on every access, so it always reads the Weapons component on the current
    /// scene's Scripts object, even after a restart.
    /// </summary>
    static Weapons Weapons => Scripts.GetComponent<Weapons>();
    /// <summary>
    /// These two read the HUD, so wheel checks see what the player sees rather than the Weapons
    /// fields alone.
    /// </summary>
    static string Ammo => Get<TMP_Text>("AmmoText").text;
    static string Icon => Get<Image>("GunIcon").sprite.name;
    /// <summary>
    /// peopleHealth is private, so it is read through reflection from the People component of the
    /// named object and unboxed as a float.
    /// </summary>
    static float Health(string person) => (float)typeof(People).GetField("peopleHealth", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Get<People>(person));

    /// <summary>Turns the wheel that many steps and lets the drawn hands start.</summary>
    void Take(int position) => Run("scroll " + position, "wait 0.05");

    /// <summary>
    /// Scroll steps add to the current index and wrap around the 19-slot list. For example, 3 + 4 +
    /// 1 = 8 and then -8 brings it to 0. One more step down gives 18, and one step up from 18 gives
    /// 0 again.
    /// </summary>
    [Fact]
    public void TheWheelCyclesAndWrapsWithHandsIconAndAmmoText()
    {
        Start();
        // The inventory holds every index from 0 to 18 in order, and the wrap tests below depend
        // on that count of 19.
        Assert.Equal(Enumerable.Range(0, 19), Weapons.allWeapons);
        Take(3);
        Assert.True(Obj("handsAK").active);
        Assert.Equal("akIco", Icon);
        Assert.Equal("30/150", Ammo);
        Take(4);
        Assert.Equal("grenadeIco", Icon);
        Assert.Equal("4", Ammo);
        Take(1);
        // Slot 8 shows a single space as its ammo text.
        Assert.Equal(" ", Ammo);
        // The two steps run without the wait in Take, so the hands checks below see the switch as
        // soon as it happens.
        Run("scroll -8", "scroll -1");
        Assert.True(Obj("handsMilk").active);
        Assert.False(Obj("handsOldKey").active);
        Assert.Equal(18, Weapons.currWeapon);
        Run("scroll 1");
        Assert.Equal("emptyIco", Icon);
        Assert.Equal(0, Weapons.currWeapon);
    }

    /// <summary>
    /// Each blocked state is set and then cleared before the next, so a scroll that fails is blamed
    /// on that one state only.
    /// </summary>
    [Fact]
    public void NoScrollingWhilePausedInACarOrDead()
    {
        Start();
        Run("press Escape", "scroll 2");
        Assert.Equal(0, Weapons.currWeapon);
        Run("click Scripts BackToGame");
        Params.isInCar = true;
        Run("scroll 2");
        Assert.Equal(0, Weapons.currWeapon);
        Params.isInCar = false;
        Params.isDead = true;
        Run("scroll -2");
        Assert.Equal(0, Weapons.currWeapon);
        Params.isDead = false;
        Run("scroll -2");
        // Once no flag blocks input, -2 from slot 0 wraps to 19 - 2 = 17.
        Assert.Equal(17, Weapons.currWeapon);
    }

    /// <summary>
    /// B on its own leaves the magazine at 3. Only Q held together with B refills it and adds
    /// throwables, and the weapon count stays at 19.
    /// </summary>
    [Fact]
    public void QAndBRefillGunsAndAddThrowablesButBAloneDoesNot()
    {
        Start();
        Get<Gun>("handsAK").ammoNow = 3;
        Run("press B");
        Assert.Equal(3, Get<Gun>("handsAK").ammoNow);
        Run("press Q+B");
        Assert.Equal(30, Get<Gun>("handsAK").ammoNow);
        Assert.Equal(7, Get<HandsBall>("handsGrenade").ballCount);
        Assert.Equal(5, Get<HandsBall>("handsDynamite").ballCount);
        Assert.Equal(19, Weapons.allWeapons.Count);
    }

    [Fact]
    public void AShotBleedsAndHurtsAPersonSparksAndPushesACrateAndBreaksAMachinePart()
    {
        Start();
        // Slot 3 holds the AK.
        Take(3);
        // Holding S backs the player off the Victim before aiming, so the shot starts from range.
        string screen = Run("goto Victim", "hold S 0.5", "look Victim", "press Mouse0");
        Assert.Contains("handsAK: shot", screen);
        // One AK body hit leaves the Victim at 60 health.
        Assert.Equal(60f, Health("Victim"));
        Assert.NotNull(Obj("Blood(Clone)"));
        // The blood jet is parented to the Hips bone, so it moves with the body.
        Assert.Equal("Hips", Obj("BloodJet(Clone)").transform.parent.name);
        Assert.True(Obj("VCamGunShake").active);
        // The gun shake camera turns itself off within 0.3 seconds.
        Run("wait 0.3");
        Assert.False(Obj("VCamGunShake").active);
        Run("look Crate", "press Mouse0", "wait 0.05");
        Assert.NotNull(Obj("HitSparks(Clone)"));
        // A bullet pushes a rigidbody hard: the crate is moving faster than 30 units per second
        // right after the hit.
        Assert.True(Get<Rigidbody>("Crate").velocity.magnitude > 30);
        // Holding fire for a second is enough to break the machine part and turn on its smoke.
        Run("goto MachinePart1", "look MachinePart1", "hold Mouse0 1");
        Assert.True(Obj("Smoke1").active);
    }

    [Fact]
    public void AutomaticsFireWhileHeldWithTheShotDelayOthersOncePerClickNoneWhilePaused()
    {
        Start();
        Take(3);
        // The AK fires while the button is held. Allowing 8 to 10 shots per second of holding puts
        // the delay between shots near a tenth of a second.
        int shots = Count(Run("hold Mouse0 1"), "handsAK: shot");
        Assert.InRange(shots, 8, 10);
        // Each shot uses one round of the 30-round magazine, so the count left must match exactly.
        Assert.Equal(30 - shots, Get<Gun>("handsAK").ammoNow);
        // 3 + 3 moves the wheel to slot 6, the pistol.
        Run("scroll 3", "wait 0.2");
        // The pistol fires once per click, both when the button is held and when it is pressed
        // twice in one frame batch.
        Assert.Equal(1, Count(Run("hold Mouse0 1"), "handsPistol: shot"));
        Assert.Equal(1, Count(Run("press Mouse0", "press Mouse0"), "handsPistol: shot"));
        Run("press Escape");
        // While paused, a click fires nothing.
        Assert.Equal(0, Count(Run("press Mouse0"), "shot"));
    }

    [Fact]
    public void RReloadsANotFullMagazineThroughItsAnimationEventsAnEmptyOneClicks()
    {
        Start();
        Take(3);
        var ak = Get<Gun>("handsAK");
        // A full magazine does not reload, so no magazine events fire.
        Assert.DoesNotContain("magazine", Run("press R"));
        ak.ammoNow = 4;
        string screen = Run("press R");
        Assert.Contains("handsAK: magazineOut", screen);
        Assert.Contains("handsAK: magazineIn", screen);
        // The reload pulls the 26 missing rounds from the reserve: 4 + 26 = 30, and 150 - 26 =
        // 124.
        Assert.Equal((30, 124), (ak.ammoNow, ak.ammoAll));
        Assert.False(Get<Animator>("handsAK").GetBool("isReload"));
        ak.ammoNow = 0;
        // With an empty magazine, a click only plays the trigger sound.
        screen = Run("press Mouse0");
        Assert.Contains("handsAK: trigger", screen);
        Assert.DoesNotContain("shot", screen);
        // 3 - 1 moves to slot 2, the revolver, which has its own reload event.
        Run("scroll -1", "wait 0.05");
        Get<Gun>("handsRevolver").ammoNow = 1;
        Assert.Contains("handsRevolver: revolverReload", Run("press R"));
    }

    [Fact]
    public void HitBoxesScaleTheHitAndADeathDropsMoneyOnce()
    {
        Start();
        // Slot 6 is the pistol.
        Take(6);
        Run("goto Victim", "look LegL", "press Mouse0");
        // A leg hit leaves 70 health.
        Assert.Equal(70f, Health("Victim"));
        // Seeding here makes the money drop repeatable, so the count of 9 below does not change
        // from run to run.
        Random.InitState(14);
        Run("look Head", "wait 0.2", "press Mouse0");
        // A head hit takes 120 and drives health below zero, to -50.
        Assert.Equal(-50f, Health("Victim"));
        var money = Engine.SceneObjects().Where(g => g.name == "Money(Clone)").ToArray();
        Assert.Equal(9, money.Length);
        // Every coin is placed at height 2.
        Assert.All(money, m => Assert.Equal(2, m.transform.position.y));
        Run("look Hips", "wait 0.2", "press Mouse0");
        // A hit on the dead body still takes 60 health, but the money count stays at 9, so a death
        // drops money only once.
        Assert.Equal(-110f, Health("Victim"));
        Assert.Equal(9, Engine.SceneObjects().Count(g => g.name == "Money(Clone)"));
    }

    [Fact]
    public void HandsAndKnifeHitTheHitboxInFrontAndTheKnifeBleeds()
    {
        Start();
        // Slot 1 is the bare hands, which slap for 10 and draw no blood.
        Take(1);
        string screen = Run("goto Victim", "look Victim", "press Mouse0");
        Assert.Contains("hands: slap", screen);
        Assert.Equal(90f, Health("Victim"));
        Assert.Null(Obj("Blood(Clone)"));
        // 1 + 4 moves to slot 5, the knife. Its hit takes the Victim from 90 down to 60 and does
        // draw blood.
        Take(4);
        screen = Run("goto Victim", "look Victim", "press Mouse0");
        Assert.Contains("handsKnife: knife", screen);
        Assert.Contains("handsKnife: slap", screen);
        Assert.Equal(60f, Health("Victim"));
        Assert.NotNull(Obj("Blood(Clone)"));
    }

    [Fact]
    public void NothingInFrontPlaysTheSwingButNoSlap()
    {
        Start();
        Take(1);
        // With no hitbox in front, the swing animation plays but the slap event never fires.
        string screen = Run("goto Wall", "look Wall", "press Mouse0");
        Assert.Contains("hands: attack", screen);
        Assert.DoesNotContain("slap", screen);
    }

    [Fact]
    public void AGrenadeExplodesAfterThreeSecondsBreakingThrowingAndShakingThenGoes()
    {
        Start();
        // Slot 7 is the grenade.
        Take(7);
        // At 2.9 seconds the grenade and the door are still whole. The explosion comes within the
        // next 0.2 seconds.
        Run("goto BlastBox", "look BlastBox", "press Mouse0", "wait 2.9");
        Assert.True(Obj("Grenade(Clone)").GetComponent<Renderer>().enabled);
        Assert.True(Get<BoxCollider>("BlastDoor").enabled);
        Assert.Contains("Grenade(Clone): explosion", Run("wait 0.2"));
        Assert.NotNull(Obj("Explosion(Clone)"));
        Assert.True(Obj("VCamExplShake").active);
        Assert.False(Get<BoxCollider>("BlastDoor").enabled);
        Assert.False(Get<Door>("BlastDoor").enabled);
        Assert.True(Get<Renderer>("BlastDoorPiece").enabled);
        Assert.False(Get<MeshCollider>("BlastBox").enabled);
        Assert.True(Get<Renderer>("BlastBoxPiece1").enabled);
        Assert.False(Get<Renderer>("BlastBox").enabled);
        // Loose pieces in the blast become solid colliders and are thrown outward.
        foreach (var piece in new[] { "Brick1", "Plank" })
        {
            Assert.False(Get<MeshCollider>(piece).isTrigger);
            Assert.True(Get<Rigidbody>(piece).velocity.magnitude > 0);
        }
        Assert.False(Get<Renderer>("BlastGlass").enabled);
        Assert.True(Get<Renderer>("BlastGlassPiece3").enabled);
        Assert.False(Get<Rigidbody>("BlastGlassPiece3").isKinematic);
        Assert.True(Get<People>("Bystander").isDead);
        // A bystander caught in the blast dies, and the ragdoll is thrown.
        Assert.True(Obj("Bystander").GetComponentInChildren<Rigidbody>().velocity.magnitude > 1);
        Assert.True(Get<Rigidbody>("BlastCar").velocity.magnitude > 10);
        Assert.Equal(4, Get<HandsBall>("handsGrenade").ballCount);
        // The grenade clone is still there 12.9 seconds after the throw and gone by 13.2.
        Run("wait 9.8");
        Assert.NotNull(Obj("Grenade(Clone)"));
        Run("wait 0.3");
        Assert.Null(Obj("Grenade(Clone)"));
    }

    [Fact]
    public void ABallBouncesWithSoundAndSmallDamageAndBreaksGlassAhead()
    {
        Start();
        // Slot 9 is the ball.
        Take(9);
        string screen = Run("goto Victim", "look Victim", "press Mouse0", "wait 0.3");
        Assert.Contains("Ball(Clone): ballHit", screen);
        // A ball hit takes 15 health, and the ball is shown in hand again afterwards.
        Assert.Equal(85f, Health("Victim"));
        Assert.True(Get<Renderer>("handsBallToy").enabled);
        // A ball thrown at a glass pane breaks it, and its pieces come loose.
        Run("goto GlassPane", "look GlassPane", "press Mouse0", "wait 0.2");
        Assert.False(Get<Renderer>("GlassPane").enabled);
        Assert.True(Get<Renderer>("GlassPanePiece1").enabled);
        Assert.False(Get<Rigidbody>("GlassPanePiece4").isKinematic);
    }

    [Fact]
    public void EachThrowableThrowsItsToyAndPlainBallsGoAfterTwentySecondsButTheBasketball()
    {
        // Each Take adds to the current slot: 9 is the ball, +6 is 15 dynamite, +1 is 16
        // basketball, +2 is 18 milk, and -11 is 7 grenade.
        Start();
        Take(9);
        Run("press Mouse0");
        Take(6);
        Run("press Mouse0");
        Take(1);
        Run("press Mouse0");
        Take(2);
        Run("press Mouse0");
        Take(-11);
        Run("press Mouse0", "wait 0.1");
        foreach (var toy in new[] { "Ball", "Dynamite", "Basketball", "Milk", "Grenade" }) Assert.NotNull(Obj(toy + "(Clone)"));
        // After 20 seconds the ball and milk clones are removed, but the basketball stays.
        Run("wait 20");
        Assert.Null(Obj("Ball(Clone)"));
        Assert.Null(Obj("Milk(Clone)"));
        Assert.NotNull(Obj("Basketball(Clone)"));
    }

    [Fact]
    public void TheJerrycanJetsGasThatGassesAPersonAndGoesAfterTenSeconds()
    {
        Start();
        // Slot 17 is the jerrycan.
        Take(17);
        string screen = Run("goto Victim", "look Victim", "press Mouse0", "wait 0.05");
        Assert.Contains("handsJerrycan: jet", screen);
        Assert.NotNull(Obj("Gas(Clone)"));
        Assert.True(Get<People>("Victim").isGas);
        // The gas cloud is still there 9.85 seconds after the jet and gone by 10.15.
        Run("wait 9.8");
        Assert.NotNull(Obj("Gas(Clone)"));
        Run("wait 0.3");
        Assert.Null(Obj("Gas(Clone)"));
    }

    [Fact]
    public void OneJetASecondAndTheGasHitsAtMostOnceEachHalfSecond()
    {
        Start();
        // Turning off the Victim's agent keeps it standing inside the first cloud, so later gas
        // hits can be timed.
        Get<NavMeshAgent>("Victim").enabled = false;
        Take(17);
        Run("goto Victim", "look Victim", "press Mouse0", "wait 0.05");
        var victim = Get<People>("Victim");
        // The flag is cleared after the first hit. It can only come back through a later hit from
        // the same cloud.
        victim.isGas = false;
        // A press 0.05 seconds after the first jet makes no second jet, and 0.3 seconds later the
        // cloud has not hit again.
        Assert.Equal(0, Count(Run("press Mouse0", "wait 0.3"), "jet"));
        Assert.False(victim.isGas);
        Assert.Single(Engine.SceneObjects(), g => g.name == "Gas(Clone)");
        // By 0.55 seconds after the first hit the cloud has hit again, so hits are at least half a
        // second apart.
        Run("wait 0.2");
        Assert.True(victim.isGas);
        Run("wait 0.5");
        // Just over a second after the first jet, a press makes a second jet and a second cloud.
        Assert.Equal(1, Count(Run("press Mouse0", "wait 0.05"), "jet"));
        Assert.Equal(2, Engine.SceneObjects().Count(g => g.name == "Gas(Clone)"));
    }

    [Fact]
    public void BuyingTakesThePriceAndAddsTheWeaponTheFreeBallsLeaveTheShelf()
    {
        Start();
        Get<Gun>("handsAK").ammoNow = 3;
        // Buying a gun you already own refills its magazine to 30.
        Use("SellAK");
        Assert.Equal(30, Get<Gun>("handsAK").ammoNow);
        string screen = Use("SellBall");
        // The price is taken at once: 99999 - 650 for the AK - 10 for the ball = 99339.
        Assert.Contains("\"99339$\"", screen);
        Assert.Contains("Scripts: coins", screen);
        Use("SellGrenade");
        Assert.Equal(5, Get<HandsBall>("handsGrenade").ballCount);
        Use("SellBasketball");
        Use("SellMilk");
        // The free basketball and milk remove their own shelf objects when taken.
        Assert.Null(Obj("SellBasketball"));
        Assert.Null(Obj("SellMilk"));
        // The basketball and milk cost nothing, so only the AK, the ball and the grenade count:
        // 99999 - 650 - 10 - 50 = 99289.
        Assert.Equal(99999 - 650 - 10 - 50, Params.playerMoney);
    }

    [Fact]
    public void EachPriceIsTakenAndTooLittleMoneyBuysNothing()
    {
        Start();
        var prices = new (string item, int price)[]
        {
            ("Revolver", 200), ("AK", 650), ("Shotgun", 420), ("Knife", 10), ("Pistol", 250), ("Grenade", 50), ("Ball", 10), ("M4", 700),
            ("BigRevolver", 250), ("AR15", 700), ("SniperRifle", 500), ("TommyGun", 700), ("Dynamite", 50), ("Basketball", 0), ("Jerrycan", 50), ("Milk", 0)
        };
        // Each purchase must take exactly its listed price from the money before it, so a price of
        // 0 leaves the money unchanged.
        foreach (var (item, price) in prices)
        {
            float before = Params.playerMoney;
            Use("Sell" + item);
            Assert.Equal(before - price, Params.playerMoney);
        }
        // 40 is below the grenade price of 50, so the grenade purchase must fail with no coin
        // sound, no money taken and no grenade added.
        Params.playerMoney = 40;
        Get<HandsBall>("handsGrenade").ballCount = 4;
        Assert.DoesNotContain("coins", Use("SellGrenade"));
        Assert.Equal(40, Params.playerMoney);
        Assert.Equal(4, Get<HandsBall>("handsGrenade").ballCount);
        // The knife still fits the 40, leaving 40 - 10 = 30.
        Use("SellKnife");
        Assert.Equal(30, Params.playerMoney);
    }
}
