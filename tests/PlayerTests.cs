// Walk and look, interact, damage and death, money, drag, collect and save,
// keycards, level change, old ship door.
using System.IO;
using System.Linq;
using StarterAssets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    static Save Saved => Scripts.GetComponent<Save>();
    /// <summary>
    /// Holds or releases each listed key in turn; a key keeps that state across later Run calls
    /// until it is set again, which is how the walk and drag steps keep moving through several
    /// waits.
    /// </summary>
    static void Keys(bool down, params KeyCode[] keys) { foreach (var k in keys) Input.SetKey(k, down); }

    [Fact]
    public void WalkRunLookAndPush()
    {
        Start();
        Run("goto PushCrate");
        // Both values are read before any input, so the later checks compare against the player's
        // resting position and the idle hand pose.
        Vector3 start = Obj("Player").transform.position, hands = Obj("handsRevolver").transform.localPosition;
        // Scroll 2 selects the revolver hands whose bob is checked below.
        Run("scroll 2");
        Keys(true, KeyCode.W);
        Run("wait 0.2");
        Assert.True(Obj("VCamWalk").active);
        // Walking must move the hands away from their idle local position within 0.2 seconds.
        Assert.NotEqual(hands, Obj("handsRevolver").transform.localPosition);
        Keys(true, KeyCode.LeftShift);
        Run("wait 0.1");
        Assert.True(Obj("VCamRun").active);
        Assert.False(Obj("VCamWalk").active);
        Keys(false, KeyCode.W, KeyCode.LeftShift);
        // Half a second after release is enough for the idle camera to return and for the hands to
        // settle exactly where they started.
        Run("wait 0.5");
        Assert.False(Obj("VCamRun").active);
        Assert.True(Obj("VCamIdle").active);
        Assert.True(hands == Obj("handsRevolver").transform.localPosition);
        // The crate in front of the player must have been pushed by the walk, so it now has a
        // nonzero velocity.
        Assert.NotEqual(Vector3.zero, Get<Rigidbody>("PushCrate").velocity);

        // Counts footstep sounds by splitting the log on the step line: n occurrences give n + 1
        // pieces, so "a step b step c" gives 3 pieces and 2 steps. Walking one second gives two
        // steps and running gives four.
        Assert.Equal(2, Run("hold W 1").Split("MainCamera: step").Length - 1);
        Assert.Equal(4, Run("hold W+LeftShift 1").Split("MainCamera: step").Length - 1);
        // The total distance over the short walk, the one-second walk and the one-second run must
        // land in this narrow band, which pins both speeds down together.
        Assert.InRange(Vector3.Distance(start, Obj("Player").transform.position), 11.3f, 11.5f);

        float yaw = Obj("Player").transform.eulerAngles.y;
        // A mouse move of 150 across and -150 up must turn the body 10 degrees and pitch the
        // camera 10 degrees.
        Run("mouse 150 -150");
        // The modulo keeps the expected yaw in 0..360, the range Unity reports; a yaw of 355
        // expects 5. Precision 2 allows for float drift.
        Assert.Equal((yaw + 10) % 360, Obj("Player").transform.eulerAngles.y, 2);
        Assert.Equal(10f, Obj("MainCamera").transform.localEulerAngles.x, 2);
    }

    [Fact]
    public void NoPushWithCanPushOff()
    {
        Start();
        // With pushing switched off, the same walk into the crate must leave it at rest.
        Get<BasicRigidBodyPush>("Player").canPush = false;
        Run("goto PushCrate", "hold W 0.5");
        Assert.Equal(Vector3.zero, Get<Rigidbody>("PushCrate").velocity);
    }

    [Theory]
    [InlineData("Money1", "Scripts: coins")]
    [InlineData("Flower1", "Flowers collected: 1/100")]
    [InlineData("RareItem", "Rare collected: 1/20")]
    [InlineData("KeycardBlue", "Keycards collected: 1/4")]
    [InlineData("DoorToIsland", "[Loading]")]
    [InlineData("OldShipDoor", "[SmallTown]")]
    public void IconForEachKindAndEUsesIt(string name, string after)
    {
        // Each row stands in front of one kind of interactable. The second value is text the log
        // must show after E: a sound line, a collect message, or the name of the scene that is
        // loaded or kept.
        Start();
        Run("goto " + name, "look " + name, "wait 0.05");
        Assert.True(Obj("InteractIcon").active);
        // For the old ship door the expected text is the current scene, because the locked door
        // keeps the player in SmallTown.
        Assert.Contains(after, Run("press E"));
    }

    [Fact]
    public void NoIconForWallNothingDragObjectOrWhilePaused()
    {
        Start();
        Run("goto PlainWall", "look PlainWall", "wait 0.05");
        // A plain wall shows no icon, and pressing E at it must leave the starting money of 99999
        // untouched.
        Assert.False(Obj("InteractIcon").active);
        Run("press E");
        Assert.Equal(99999f, Params.playerMoney);
        // Turning the view straight up leaves nothing in sight, which must clear the icon.
        Run("mouse 0 1200", "wait 0.05");
        Assert.False(Obj("InteractIcon").active);
        Run("goto DragBox", "look DragBox", "wait 0.05");
        // Drag objects are handled with the mouse, not E, so they get no icon.
        Assert.False(Obj("InteractIcon").active);
        // Pausing with Escape must hide the icon even while the player looks at a money pickup.
        Run("goto Money1", "look Money1", "wait 0.05", "press Escape");
        Assert.False(Obj("InteractIcon").active);
    }

    [Fact]
    public void ACopsPunchesLowerHealthAndBarThenDeathThrowsCameraAndReloads()
    {
        Start();
        Params.maxCops = 1;
        Run("goto PushCrate", "goto PlainWall"); // a cop comes from the east, the wall at the player's back
        // Waits in steps of 0.1 seconds, for up to 200 steps or 20 seconds, until the first punch
        // lowers health from its full 10000.
        for (int i = 0; i < 200 && Params.playerHealth == 10000; i++) Run("wait 0.1");
        // One punch therefore costs between 15 and 24 points.
        Assert.InRange(Params.playerHealth, 9976, 9985);
        // The bar follows health divided by 100, and Unity clamps fillAmount to 1, so a health of
        // about 9980 still shows a full bar.
        Assert.Equal(1f, Get<Image>("HealthLine").fillAmount);
        // Dropping health to 30 makes the next punch leave it between 6 and 15, and a later punch
        // within half a second becomes fatal.
        Params.playerHealth = 30;
        Assert.Contains("Trigger: punch", Run("wait 0.25"));
        Assert.InRange(Params.playerHealth, 6, 15);
        // Below 100 the fill is health / 100; a health of 10 gives a fill of 0.1.
        Assert.Equal(Params.playerHealth / 100, Get<Image>("HealthLine").fillAmount, 4);
        Assert.True(Obj("VCamHitShake").active);

        // On death the fall sound plays. The camera is detached with a non-kinematic body so it
        // drops freely, and the controller and hit shake are switched off.
        Assert.Contains("Scripts: fall", Run("wait 0.5"));
        Assert.True(Params.isDead);
        Assert.Equal(0f, Get<Image>("HealthLine").fillAmount);
        Assert.Null(Obj("MainCamera").transform.parent);
        Assert.False(Get<Rigidbody>("MainCamera").isKinematic);
        Assert.False(Get<FirstPersonController>("Player").enabled);
        Assert.False(Obj("VCamHitShake").active);
        Assert.True(Obj("VolumeDeath").active);
        // Death loads the loading scene after about 2.8 seconds and reaches SmallTown within
        // another 1.1. The player then has full health and stands at the house spawn.
        Assert.Contains("[Loading]", Run("wait 2.8"));
        Assert.Contains("[SmallTown]", Run("wait 1.1"));
        Assert.Equal(10000f, Params.playerHealth);
        Assert.Equal(Obj("houseSpawn").transform.position, Obj("Player").transform.position);
    }

    [Fact]
    public void MoneyPickupsAddAndPlayCoins()
    {
        Start();
        Assert.Contains("Scripts: coins", Use("Money1"));
        Use("Money2");
        // Both pickups are destroyed once used.
        Assert.Null(Obj("Money1"));
        Assert.Null(Obj("Money2"));
        // The two rewards together must add between 2000 and 2 * 99999 to the starting 99999.
        Assert.InRange(Params.playerMoney, 99999 + 2000, 99999 + 2 * 99999);
        // The label shows the amount followed by a dollar sign.
        Assert.Equal(Params.playerMoney + "$", Get<TMPro.TMP_Text>("MoneyText").text);
    }

    [Theory]
    [InlineData("DragBox", true, false)]
    [InlineData("MannequinArm", false, true)]
    [InlineData("PlainWall", false, false)]
    public void DragPullsTheBodyToTheTurnedViewAndReleaseLetsGo(string name, bool spring, bool hinge)
    {
        Start();
        // Distance from the drag joint to the target, recomputed on each call.
        float Gap() => Vector3.Distance(Obj("DragJoint").transform.position, Obj(name).transform.position);
        Run("goto " + name, "look " + name);
        // Holding Mouse0 starts a drag. The 450 turn then swings the view, so a held body must
        // follow the joint.
        Keys(true, KeyCode.Mouse0);
        Run("wait 0.1", "mouse 450 0", "wait 0.5");
        Rigidbody body = Get<Rigidbody>(name);
        // The box hangs on the spring joint and the mannequin arm on the hinge joint. The wall
        // gets neither, so both joints stay unconnected.
        Assert.Equal(spring ? body : null, Get<SpringJoint>("DragJoint").connectedBody);
        Assert.Equal(hinge ? body : null, Get<HingeJoint>("DragJoint").connectedBody);
        // Only a held body ends up within 0.1 of the joint after the turn.
        Assert.Equal(spring || hinge, Gap() < 0.1f);
        Keys(false, KeyCode.Mouse0);
        Run("wait 0.1", "mouse 450 0", "wait 0.5");
        // After release the same turn must leave every target more than 0.5 away, which shows that
        // nothing still follows.
        Assert.True(Gap() > 0.5f);
    }

    [Fact]
    public void CollectCountsShowsSavesAndReloadRemoves()
    {
        Start();
        Assert.Contains("Flowers collected: 1/100", Use("Flower2"));
        Assert.Contains("Rare collected: 1/20", Use("RareItem"));
        // The collect message clears after about three seconds.
        Assert.DoesNotContain("Rare collected", Run("wait 3.1"));
        // Each collected object adds one line of the form level_type_Obj index, in the order of
        // collection.
        Assert.Equal(new[] { "SmallTown_Regular_Obj 1", "SmallTown_Rare_Obj 2" },
            File.ReadAllLines(Path.Combine(Application.persistentDataPath, "SaveData.sav")));

        // A round trip to the island checks persistence. The island's own Flower2 exists and the
        // counts stay (1, 1). Back in SmallTown both collected items are removed, the uncollected
        // Flower1 stays, and the label shows the restored count.
        Use("DoorToIsland");
        Run("wait 1.1");
        Assert.NotNull(Obj("Flower2"));
        Assert.Equal((1, 1), (Saved.regularAmount, Saved.rareAmount));
        Use("DoorToSmallTown");
        Run("wait 1.1");
        Assert.Null(Obj("Flower2"));
        Assert.Null(Obj("RareItem"));
        Assert.NotNull(Obj("Flower1"));
        Assert.Equal((1, 1), (Saved.regularAmount, Saved.rareAmount));
        Assert.Equal("Flowers collected: 1/100", Get<TMPro.TMP_Text>("FlowersText").text);
    }

    [Fact]
    public void LoadSplitsUnderscoredNamesAndRemovesOnlySameLevelSameType()
    {
        // The file is written before Start, so the level load reads it. The level name itself
        // contains an underscore, and the last line fits no save format.
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, "SaveData.sav"),
            new[] { "Town_2_Regular_Obj 0", "Town_2_Rare_Obj 1", "Island_Rare_Obj 2", "not a save line" });
        Start("Town_2");
        Assert.Null(Obj("Flower1"));
        Assert.NotNull(Obj("Flower2"));
        Assert.NotNull(Obj("RareItem"));
        // Only Town_2 lines remove objects, yet the counts include the island's rare line, giving
        // one regular and two rare. The malformed line is passed over without failing the load.
        Assert.Equal((1, 2), (Saved.regularAmount, Saved.rareAmount));
    }

    [Fact]
    public void KeycardsAddAndShowCountQAndCAddAllFour()
    {
        Start();
        string[] all = { "Blue", "Red", "Green", "Yellow" };
        // The range [..3] takes the first three colours, so the yellow card is the fourth.
        foreach (var color in all[..3]) Use("Keycard" + color);
        Assert.Contains("Keycards collected: 4/4", Use("KeycardYellow"));
        Assert.Null(Obj("KeycardRed"));
        Assert.DoesNotContain("Keycards collected", Run("wait 3.1"));
        // C alone leaves the four collected cards as they are. Q+C appends all four again, so the
        // list ends with the colours twice, in order.
        Run("press C");
        Assert.Equal(all, Params.cardKeys);
        Run("press Q+C");
        Assert.Equal(all.Concat(all), Params.cardKeys);
    }

    [Fact]
    public void DoorAndTriggerKeepMoneyWeaponsKeycardsAndSpawnByLevelLeft()
    {
        Start();
        Use("Money1");
        Use("KeycardBlue");
        float money = Params.playerMoney;
        // The door goes through the loading scene and reaches Town_2 after 1.1 seconds.
        Assert.Contains("[Loading]", Use("DoorToTown_2"));
        Assert.Contains("[Town_2]", Run("wait 1.1"));
        // Money, keycards and the 19 weapons 0..18 carry over. The player stands at the truck
        // spawn used for arrivals from SmallTown, and the level that was left is recorded.
        Assert.Equal(money, Params.playerMoney);
        Assert.Equal(new[] { "Blue" }, Params.cardKeys);
        Assert.Equal(Enumerable.Range(0, 19), Scripts.GetComponent<Weapons>().allWeapons);
        Assert.Equal(Obj("town2TruckSpawn").transform.position, Obj("Player").transform.position);
        Assert.Equal("SmallTown", Global.lastLevel);

        // Walking into a level trigger works like a door: the secret corridor loads, money is
        // kept, and the player starts at (0, 0, -5).
        Run("goto TriggerToSecretCorridor", "hold W 0.5", "wait 1.1");
        Assert.Equal("SecretCorridor", Application.loadedLevelName);
        Assert.Equal(new Vector3(0, 0, -5), Obj("Player").transform.position);
        Assert.Equal(money, Params.playerMoney);
    }

    [Theory]
    [InlineData("ShipInterior", "SmallTown", "townToIslandSpawn")]
    [InlineData("SecretCorridor", "SmallTown", "townToCorridorSpawn")]
    [InlineData("BigCity", "SmallTown", "townTaxiSpawn")]
    [InlineData("Town_2", "SmallTown", "townTruckSpawn")]
    [InlineData("SmallTown", "SecretCorridor", "corridorToTownSpawn")]
    [InlineData("Forest", "SecretCorridor", "corridorToForestSpawn")]
    [InlineData("SecretCorridor", "Forest", "forestToCorridorSpawn")]
    [InlineData("TowerInterior", "Forest", "forestToTowerSpawn")]
    [InlineData("ShipInterior", "Island", "islandToShipSpawn")]
    [InlineData("PlaneInterior", "Island", "islandToPlaneSpawn")]
    [InlineData("Bunker", "Island", "islandToBunkerSpawn")]
    [InlineData("SmallTown", "BigCity", "bigCityTaxiSpawn")]
    [InlineData("Laboratory", "BigCity", "bigCityToLabSpawn")]
    [InlineData("SmallTown", "Town_2", "town2TruckSpawn")]
    [InlineData("CastleInterior", "Town_2", "town2ToCastleSpawn")]
    public void SpawnForEachPairOfLevels(string from, string to, string spawn)
    {
        // Each row starts in one level, uses its door to another, and expects the player at the
        // named spawn with its position and rotation. For example, going from ShipInterior to
        // SmallTown lands at townToIslandSpawn.
        Start(from);
        Use("DoorTo" + to);
        Run("wait 1.1");
        Assert.Equal(to, Application.loadedLevelName);
        Assert.Equal(Obj(spawn).transform.position, Obj("Player").transform.position);
        Assert.Equal(Obj(spawn).transform.rotation, Obj("Player").transform.rotation);
    }

    [Fact]
    public void TriggerIgnoresBodiesOtherThanThePlayer()
    {
        Start();
        // A crate moved into the forest trigger must not load the forest; the scene stays
        // SmallTown.
        Obj("PushCrate").transform.position = Obj("TriggerToForest").transform.position;
        Get<Rigidbody>("PushCrate").velocity = Vector3.forward;
        Assert.Contains("[SmallTown]", Run("wait 0.5"));
    }

    [Fact]
    public void OldShipDoorLockedThenTheOldKeyUnlocksItAndETravels()
    {
        Start();
        // The log still names SmallTown after E, so the locked door does nothing.
        Assert.Contains("[SmallTown]", Use("OldShipDoor"));
        // Scroll 8 selects the old key hands.
        Run("scroll 8");
        Assert.True(Obj("handsOldKey").active);
        // Using the key while facing the door plays its use animation and unlocks it; only after
        // that does E load ShipInterior.
        Assert.Contains("handsOldKey: unlockDoor", Run("press Mouse0"));
        Assert.Equal("Use", Get<Animator>("handsOldKey").state);
        Assert.False(Get<OldShipDoor>("OldShipDoor").isLocked);
        Assert.Contains("[Loading]", Run("press E"));
        Assert.Contains("[ShipInterior]", Run("wait 1.1"));
    }

    [Fact]
    public void TheKeyOnAnotherObjectLeavesTheDoorLocked()
    {
        Start();
        // Using the key at the wall instead leaves the door locked.
        Run("scroll 8", "goto PlainWall", "look PlainWall", "press Mouse0");
        Assert.True(Get<OldShipDoor>("OldShipDoor").isLocked);
    }

    [Theory]
    [InlineData("Island", "", "ShipInterior")]
    [InlineData("ShipInterior", "SmallTown", "Island")]
    [InlineData("ShipInterior", "Island", "SmallTown")]
    [InlineData("ShipInterior", "", "SmallTown")]
    public void TheDoorsRuleOfLevels(string level, string last, string to)
    {
        // Set before Start so the loaded level sees it. From the island the door leads to the
        // ship. From the ship it leads to the island only after SmallTown, and otherwise to
        // SmallTown.
        Global.lastLevel = last;
        Start(level);
        Run("scroll 8", "goto OldShipDoor", "look OldShipDoor", "press Mouse0", "press E", "wait 1.1");
        Assert.Equal(to, Application.loadedLevelName);
    }
}
