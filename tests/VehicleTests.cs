// Car, helicopter, motor boat, raft, airship, machine, birds, wire connectors (the mobile build
// is a step of .ci/run).
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using StarterAssets;
using UnityEngine;
using WireBuilder;
using Xunit;

public class VehicleTests : GameTest
{
    /// <summary>
    /// The player's parent shows which seat or vehicle carries them; it is null on foot.
    /// </summary>
    static Transform Parent => Obj("Player").transform.parent;
    /// <summary>
    /// On foot all three components are enabled; while seated, none of them is.
    /// </summary>
    static bool Controls => Get<FirstPersonController>("Player").enabled && Get<CharacterController>("Player").enabled && Get<Toggler>("MainCamera").enabled;
    static CinemachineFreeLook CarCam => Get<CinemachineFreeLook>("CarCamera");
    /// <summary>
    /// Spawned birds are found by their clone name on each access.
    /// </summary>
    static IEnumerable<GameObject> BirdObjects => Engine.SceneObjects().Where(g => g.name == "Bird(Clone)");
    static int Birds => BirdObjects.Count();

    [Fact]
    public void CarGetInDriveHitAndGetOut()
    {
        Start();
        // E at the door trigger seats the player in the car, turns off the walking controls,
        // raises the car camera to priority 15 on its camera point, and shows the driver.
        Run("goto DoorTrigger", "look DoorTrigger", "press E");
        Assert.Equal(Obj("CarSeat").transform, Parent);
        Assert.False(Get<FirstPersonController>("Player").enabled || Get<CharacterController>("Player").enabled || Get<Toggler>("MainCamera").enabled);
        Assert.Equal((15, "CarCameraPos", "CarCameraPos"), (CarCam.Priority, CarCam.Follow.name, CarCam.LookAt.name));
        Assert.True(Obj("CarDriver").active);

        // Over the ramp (Landscape) without a hit, then into two walls less than a second apart.
        string screen = Run("hold S 2.5");
        Assert.Contains("Car: carDrive", screen);
        Assert.Contains("Car: carIdle", screen);
        Assert.DoesNotContain("carHit", screen);
        // After 2.5 seconds of S, the car moves along +z faster than 5.
        Assert.True(Get<Rigidbody>("Car").velocity.z > 5);
        screen = Run("wait 0.4");
        // Two walls less than a second apart log a single hit, and the hit turns on the camera
        // noise. After another 0.6 seconds without a hit, the noise is cleared.
        Assert.Equal(1, Count(screen, "Car: carHit"));
        Assert.NotNull(CarCam.GetRig(1).GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile);
        Assert.DoesNotContain("carHit", Run("wait 0.6"));
        Assert.Null(CarCam.GetRig(1).GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile);

        // E gets out: the parent is cleared, the controls come back, the camera drops to priority
        // 0 with no follow target, and the driver is hidden.
        Run("press E");
        Assert.Null(Parent);
        Assert.True(Controls);
        Assert.Equal((0, null), (CarCam.Priority, CarCam.Follow));
        Assert.False(Obj("CarDriver").active);
    }

    [Fact]
    public void CarReversesSteersAndBrakes()
    {
        Start();
        Run("goto DoorTrigger", "look DoorTrigger", "press E", "hold W+D 1");
        var body = Get<Rigidbody>("Car");
        // Holding W with D moves the car along -z and -x. Once the keys are released, no wheel
        // carries torque or steering.
        Assert.True(body.velocity.z < -1 && body.velocity.x < -0.5);
        Assert.All(Obj("Car").GetComponentsInChildren<WheelCollider>(), w => Assert.Equal((0f, 0f), (w.motorTorque, w.steerAngle)));
        // Space brakes to a full stop within a second.
        Run("hold Space 1");
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void HeliGetInFlyAndGetOut()
    {
        Start();
        // Boarding sets priority 12 following HeliCameraPos and starts the engine sound.
        string screen = Run("goto Heli", "look Heli", "press E");
        Assert.Equal(Obj("HeliSeat").transform, Parent);
        Assert.Equal((12, "HeliCameraPos"), (CarCam.Priority, CarCam.Follow.name));
        Assert.Contains("Heli: heliEngine", screen);
        var rotor = Obj("MainRotor").transform.localRotation;

        // Space climbs, W flies along -z and D yaws, while the rotor turns away from its rest
        // rotation.
        Run("hold Space 1", "hold W 1", "hold D 0.5");
        var heli = Obj("Heli").transform;
        Assert.True(heli.position.y > 2 && heli.position.z < -201);
        Assert.True(Get<Rigidbody>("Heli").angularVelocity.y > 0);
        Assert.NotEqual(rotor, Obj("MainRotor").transform.localRotation);

        // Leaving restores the controls and stops the engine sound.
        Run("press E");
        Assert.Null(Parent);
        Assert.True(Controls);
        Assert.Equal(0, CarCam.Priority);
        Assert.False(Get<AudioSource>("Heli").isPlaying);
    }

    [Fact]
    public void VehiclesTakeNoKeysUntilBoarded()
    {
        Start();
        // Pushing is off so the player cannot shove the vehicles. The keys pressed next to each
        // one must leave all three at their start positions, the rotor still, and no drive sound
        // in the log.
        Get<BasicRigidBodyPush>("Player").canPush = false;
        string screen = Run("goto Heli", "hold W+Space 1", "goto MotorBoat", "hold W 1", "goto DoorTrigger", "hold S 1");
        Assert.Equal(new Vector3(300, 1, -200), Obj("Heli").transform.position);
        Assert.Equal(new Vector3(350, 0, -200), Obj("MotorBoat").transform.position);
        Assert.Equal(new Vector3(250, 0, -200), Obj("Car").transform.position);
        Assert.Equal(new Quaternion(0, 0, 0, 1), Obj("MainRotor").transform.localRotation);
        Assert.DoesNotContain("Drive", screen);
    }

    [Fact]
    public void MotorBoatGetInDriveTurnAndGetOut()
    {
        Start();
        Run("goto MotorBoat", "look MotorBoat", "press E");
        Assert.Equal(Obj("BoatSeat").transform, Parent);
        Assert.Equal(12, CarCam.Priority);

        // Holding W for one second shows foam and the drive sound. Releasing it hides the foam and
        // plays idle within 0.1 seconds, with the boat past x 352.
        Input.SetKey(KeyCode.W, true);
        string screen = Run("wait 1");
        Assert.True(Obj("Foam").active);
        Assert.Contains("MotorBoat: boatDrive", screen);
        Input.SetKey(KeyCode.W, false);
        screen = Run("wait 0.1");
        Assert.False(Obj("Foam").active);
        Assert.Contains("MotorBoat: boatIdle", screen);
        Assert.True(Obj("MotorBoat").transform.position.x > 352);

        // S with D turns the boat more than 10 degrees.
        Run("hold S+D 1");
        Assert.True(Obj("MotorBoat").transform.eulerAngles.y > 10);
        Run("press E");
        Assert.Null(Parent);
        Assert.True(Controls);
        Assert.Equal(0, CarCam.Priority);
    }

    [Fact]
    public void RaftSailsWithThePlayerTurnsAndSailsBack()
    {
        Start();
        // The sail parents the player to the raft. A second E sails one step of 53.8 along -x to
        // 506.2 and leaves the player unparented, behind at x below 510.
        Run("goto Sail", "look Sail", "press E");
        var raft = Obj("Raft").transform;
        Assert.Equal(raft, Parent);
        Run("press E", "wait 4");
        Assert.Equal(560 - 53.8f, raft.position.x, 1);
        Assert.Null(Parent);
        Assert.True(Obj("Player").transform.position.x < 510);

        var rest = Obj("RightPaddle").transform.localRotation;
        // The paddle swings out while the raft turns, and it returns within 3 degrees once the
        // raft faces 180.
        Run("goto RightPaddle", "look RightPaddle", "press E", "wait 0.3");
        Assert.True(Quaternion.Angle(rest, Obj("RightPaddle").transform.localRotation) > 5);
        Run("wait 4");
        Assert.Equal(180, raft.eulerAngles.y, 0);
        Assert.True(Quaternion.Angle(rest, Obj("RightPaddle").transform.localRotation) < 3);

        // After the turn, one sail brings the raft back to 560, and a further sail leaves it
        // there.
        Run("goto Sail", "look Sail", "press E", "wait 4");
        Assert.Equal(560, raft.position.x, 1);
        Run("press E", "wait 4");
        Assert.Equal(560, raft.position.x, 1);
    }

    [Fact]
    public void RaftSailsAtMostFiveSteps()
    {
        Start();
        Run("goto Sail", "look Sail");
        // Six sails move the raft only five steps: 560 - 5 * 53.8 = 291.
        for (int i = 0; i < 6; i++) Run("press E", "wait 4");
        Assert.Equal(560 - 5 * 53.8f, Obj("Raft").transform.position.x, 0);
    }

    [Fact]
    public void AirshipWaitsWithFourKeycardsBoardsAndFliesToItsBase()
    {
        Start();
        // With all four cards, arriving back in SmallTown puts the airship at its first point with
        // its door open.
        foreach (var color in new[] { "Blue", "Red", "Green", "Yellow" }) Use("Keycard" + color);
        Use("DoorToSmallTown");
        Run("wait 1.2");
        var ship = Obj("Airship").transform;
        var door = Get<Door>("AirshipDoor");
        Assert.Equal(Obj("AirshipPos1").transform.position, ship.position);
        Assert.True(door.open && !door.isClosed);

        // Entering the trigger parents the player to the ship, shuts the door, and destroys the
        // trigger so it fires once. The ship nears the second point within 8 seconds and comes
        // within 0.2 of the third after 15 more, then opens the door, enables the borders and
        // releases the player.
        Run("goto AirshipTrigger", "wait 0.05");
        Assert.Equal(ship, Parent);
        Assert.True(!door.open && door.isClosed);
        Assert.Null(Obj("AirshipTrigger"));
        Run("wait 8");
        Assert.True(Vector3.Distance(ship.position, Obj("AirshipPos2").transform.position) < 10);
        Run("wait 15");
        Assert.True(Vector3.Distance(ship.position, Obj("AirshipPos3").transform.position) < 0.2f);
        Assert.False(door.isClosed);
        Assert.True(Obj("BaseBorders").active);
        Assert.Null(Parent);
    }

    [Fact]
    public void AirshipStaysShutWithoutKeycardsUntilQZ()
    {
        Start();
        // Without the cards the trigger does nothing. Q+Z moves the ship to its first point and
        // opens its door.
        Run("goto AirshipTrigger");
        Assert.Equal(new Vector3(-300, 30, 50), Obj("Airship").transform.position);
        Assert.True(Get<Door>("AirshipDoor").isClosed);
        Assert.Null(Parent);
        Run("press Q+Z");
        Assert.Equal(Obj("AirshipPos1").transform.position, Obj("Airship").transform.position);
        Assert.False(Get<Door>("AirshipDoor").isClosed);
    }

    [Fact]
    public void MachinePartsShotDownEndTheGame()
    {
        Start();
        // Each part hit with weapon 13 smokes. With all five down the game is passed, and the end
        // camera takes over without controls. SmallTown then reloads without the tower or the
        // airship, and Q+G clears the passed flag.
        Run("scroll 13", "wait 2");
        for (int i = 1; i <= 5; i++)
        {
            Run("goto MachinePart" + i, "look MachinePart" + i, "press Mouse0", "wait 0.5");
            Assert.True(Obj("Smoke" + i).active);
        }
        Run("wait 2");
        Assert.True(Global.isPassed);
        Run("wait 15");
        Assert.True(Obj("VCamEnd").active);
        Assert.False(Controls);
        Run("wait 3");
        Assert.True(Obj("EndGrenade4").active);
        Assert.Contains("[SmallTown]", Run("wait 13"));
        Assert.False(Obj("Tower").active || Obj("Airship").active);
        Run("press Q+G");
        Assert.False(Global.isPassed);
    }

    [Fact]
    public void MachinePartMovesAndSmokesAfter100DamageAndQVSkipsWithoutPassing()
    {
        Start();
        // The part keeps moving. With weapon 2, three shots leave it without smoke and the fourth
        // makes it smoke, so each shot deals between 25 and 33 of the 100.
        Run("scroll 2", "goto MachinePart1", "wait 2.5");
        var part = Obj("MachinePart1").transform;
        float y = part.localPosition.y;
        Run("wait 0.2");
        Assert.NotEqual(y, part.localPosition.y);
        for (int i = 0; i < 3; i++) Run("look MachinePart1", "press Mouse0", "wait 0.3");
        Assert.False(Obj("Smoke1").active);
        Run("look MachinePart1", "press Mouse0", "wait 0.3");
        Assert.True(Obj("Smoke1").active);

        // Q+V skips to SmallTown within 31 seconds without passing the game, and the tower and
        // airship remain.
        Run("press Q+V");
        Assert.Contains("[SmallTown]", Run("wait 31"));
        Assert.False(Global.isPassed);
        Assert.True(Obj("Tower").active && Obj("Airship").active);
    }

    [Fact]
    public void TwentyBirdsFlyAtTheAirNodesAndFarOnesAreReplaced()
    {
        Start();
        // Twenty birds exist after 0.1 seconds. Each one covers more than 10 units a second toward
        // an AirNode-tagged target.
        Run("wait 0.1");
        Assert.Equal(20, Birds);
        var bird = Obj("Bird(Clone)");
        var at = bird.transform.position;
        Run("wait 1");
        Assert.True(Vector3.Distance(at, bird.transform.position) > 10);
        Assert.Equal("AirNode", bird.GetComponent<Bird>().destObj.tag);

        // At the boat no bird remains; at AirNode1 there are twenty again after 5 seconds.
        Run("goto MotorBoat", "wait 0.1");
        Assert.Equal(0, Birds);
        Run("goto AirNode1", "wait 5");
        Assert.Equal(20, Birds);
        Run("goto WindTower1"); // half the nodes lie past 200 units: no bird is spawned there to go at once
        // Waits in steps of 0.01 seconds, for up to 4 seconds, until a replacement raises the
        // count. After that, every bird must be within 200 of the player.
        for (int left = Birds, i = 0; i < 400 && Birds <= left; i++) game.Run("wait 0.01");
        var player = Obj("Player").transform.position;
        Assert.All(BirdObjects, b => Assert.InRange(Vector3.Distance(b.transform.position, player), 0, 200));
    }

    [Fact]
    public void WireConnectorsAreRegisteredWhileEnabled()
    {
        Start();
        // Both poles register. Disabling one removes it from the static list and enabling it adds
        // it back, while leaving for the main menu empties the list.
        Assert.Contains("WireManager: connectors=[WirePole1, WirePole2]", Run("show WireManager"));
        Get<WireConnector>("WirePole1").enabled = false;
        Assert.Equal("WirePole2", Assert.Single(WireManager.connectors).name);
        Get<WireConnector>("WirePole1").enabled = true;
        Assert.Equal(2, WireManager.connectors.Count);
        Run("press Escape", "click Scripts ToMainMenu", "wait 0.1");
        Assert.Empty(WireManager.connectors);
    }
}
