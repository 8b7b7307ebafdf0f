// Doors, roll doors, drawers, elevators, microwave and food, tap and bath, bowling, clock and wind towers.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PropTests : GameTest
{
    /// <summary>
    /// Angle in degrees between the local rotation and identity, so a door turned 88 degrees on its
    /// hinge reads 88 whatever the axis.
    /// </summary>
    static float Turned(string name) => Quaternion.Angle(Obj(name).transform.localRotation, Quaternion.identity);
    static Vector3 At(string name) => Obj(name).transform.position;
    /// <summary>
    /// Name of the renderer's material, used to tell a lit button from an unlit one.
    /// </summary>
    static string Material(string name) => Get<Renderer>(name).material.name;
    static string Text(string name) => Get<Text>(name).text;

    [Fact]
    public void DoorOpensAndClosesWithItsSoundsAndTurnsItsHandles()
    {
        Start();
        // Opening plays the open sound. After a second both the door and its handle are turned 85
        // to 90 degrees.
        Assert.Contains("FrontDoor: doorOpen", Use("FrontDoor"));
        Run("wait 1");
        Assert.InRange(Turned("FrontDoor"), 85, 90);
        Assert.InRange(Turned("FrontDoorHandle2"), 85, 90);
        // A second E closes it with the close sound and brings the door and handle back within a
        // degree of rest.
        Assert.Contains("FrontDoor: doorClose", Run("press E", "wait 2"));
        Assert.InRange(Turned("FrontDoor"), 0, 1);
        Assert.InRange(Turned("FrontDoorHandle"), 0, 1);
    }

    [Fact]
    public void LockedDoorsSoundClosedOrKnockOnceInThreeSeconds()
    {
        Start();
        // The locked door only plays a sound and never turns.
        Assert.Contains("LockedDoor: doorClosed", Use("LockedDoor") + Run("wait 1"));
        Assert.Equal(0, Turned("LockedDoor"));
        // Presses at about 0, 0 and 2.5 seconds give a single knock; a press at about 3 seconds
        // knocks again. The neighbour's door never turns either.
        Assert.Equal(1, Count(Use("NeighbourDoor") + Run("press E", "wait 2.5", "press E"), "doorKnock"));
        Assert.Contains("NeighbourDoor: doorKnock", Run("wait 0.5", "press E"));
        Assert.Equal(0, Turned("NeighbourDoor"));
    }

    [Fact]
    public void RollDoorsOpenWhileThePlayerIsInTheTriggerAndCloseWhenTheyLeave()
    {
        Start();
        // Standing in the trigger opens the doors one unit each way, left to -26.5 and right to
        // -23.5 in z. Once the player leaves, they are back at -25.5 and -24.5.
        Run("goto RollDoorTrigger", "wait 1.2");
        Assert.Equal(-26.5f, At("RollDoorLeft").z, 3);
        Assert.Equal(-23.5f, At("RollDoorRight").z, 3);
        Run("goto FrontDoor", "wait 1.2");
        Assert.Equal(-25.5f, At("RollDoorLeft").z, 3);
        Assert.Equal(-24.5f, At("RollDoorRight").z, 3);
    }

    [Fact]
    public void ARigidbodyStillInsideKeepsThemOpenUntilItLeavesToo()
    {
        Start();
        // The crate rolls into the trigger along +z at 2 units a second.
        Get<Rigidbody>("RollCrate").velocity = new Vector3(0, 0, 2);
        Run("goto RollDoorTrigger", "wait 1.5", "goto FrontDoor", "wait 0.5");
        // After the player leaves, the crate is the only object in the list, so the doors stay
        // open.
        Assert.Equal(new[] { Obj("RollCrate") }, Get<RollDoorTrigger>("RollDoorTrigger").trigObjects);
        Assert.Equal(-26.5f, At("RollDoorLeft").z, 3);
        // Once the crate rolls out, the list empties and the doors close.
        Run("wait 2.5");
        Assert.Empty(Get<RollDoorTrigger>("RollDoorTrigger").trigObjects);
        Assert.Equal(-25.5f, At("RollDoorLeft").z, 3);
    }

    [Fact]
    public void DrawerSlidesOpenAndShutWithItsSound()
    {
        Start();
        // The drawer slides 0.4 along x, from -130 to -129.6 and back, while the other drawer
        // stays put. Both moves play the same sound.
        Assert.Contains("Drawer2: drawer", Use("Drawer2"));
        Run("wait 0.5");
        Assert.Equal(-129.6f, At("Drawer2").x, 3);
        Assert.Equal(-130f, At("Drawer1").x, 3);
        Assert.Contains("Drawer2: drawer", Run("look Drawer2", "press E", "wait 0.5"));
        Assert.Equal(-130f, At("Drawer2").x, 3);
    }

    [Fact]
    public void ElevatorCarriesThePlayerAndTheCrateUpAndOpensItsDoors()
    {
        Start();
        // The call button stays lit while the car is summoned. It dims on arrival after about 9.2
        // seconds, when the ground floor door has opened to -1.5.
        Use("CallButton1");
        Assert.Equal("bright", Material("CallButton1"));
        Run("wait 9.2");
        Assert.Equal("dim", Material("CallButton1"));
        Assert.Equal(-1.5f, At("CallButton1Door1").z, 3);
        // Pressing floor 2 lights its button and first closes the car door to -0.5 while the car
        // is still at 0.
        Use("ElevatorButton2");
        Assert.Equal("bright", Material("ElevatorButton2"));
        Run("wait 3.5");
        Assert.Equal(-0.5f, At("ElevatorDoor1").z, 3);
        Assert.Equal(0f, At("Elevator").y);
        // The bell sounds on arrival. Car, player and crate are lifted by the same 7.253, with the
        // crate 0.4 higher as on the ground floor.
        Assert.Contains("Elevator: elevatorBell", Run("wait 7"));
        Assert.Equal(7.253f, At("Elevator").y, 3);
        Assert.Equal(7.253f, At("Player").y, 3);
        Assert.Equal(7.653f, At("ElevatorCrate").y, 3);
        Assert.Equal("dim", Material("ElevatorButton2"));
        Assert.Equal(2, Get<Elevator>("Elevator").currFloor);
        // A second later the car and floor doors stand open, and seven more seconds close the
        // floor door again.
        Run("wait 1");
        Assert.Equal(-1.5f, At("ElevatorDoor1").z, 3);
        Assert.Equal(-1.5f, At("CallButton2Door1").z, 3);
        Run("wait 7");
        Assert.Equal(-0.5f, At("CallButton2Door1").z, 3);
    }

    [Fact]
    public void AButtonWhileItRunsIsIgnoredAndAPlayerOutsideStaysBehind()
    {
        Start();
        Use("ElevatorButton2");
        // Moving to the terminal leaves the player outside the car.
        Run("goto Terminal");
        // A call from floor 1 while the car travels to floor 2 is ignored. After 10.5 seconds the
        // car and crate are up and the player is still at ground level. A new call then brings the
        // car down with the crate.
        Use("CallButton1");
        Run("wait 10.5");
        Assert.Equal(7.253f, At("Elevator").y, 3);
        Assert.Equal(7.653f, At("ElevatorCrate").y, 3);
        Assert.Equal(0f, At("Player").y);
        Use("CallButton1");
        Run("wait 10.5");
        Assert.Equal(0f, At("Elevator").y);
        Assert.Equal(0.4f, At("ElevatorCrate").y, 3);
    }

    [Fact]
    public void TwoStopElevatorTakesThePlayerFromFloor1To10()
    {
        Start();
        Use("BaseCallButton1");
        Run("wait 2.2");
        // These doors sit 15 units further along z, so subtracting 15 compares them with the same
        // -1.5 open and -0.5 closed values as the first lift.
        Assert.Equal(-1.5f, At("BaseCallButton1Door1").z - 15, 3);
        Assert.Equal("dim", Material("BaseCallButton1"));
        Assert.Null(Obj("Player").transform.parent);
        // Pressing floor 10 parents the player to the car so it carries them. On arrival, about 34
        // seconds later, the parent is cleared and every door there is open.
        Use("BaseButton10");
        Assert.Equal(Obj("BaseElevator").transform, Obj("Player").transform.parent);
        Run("wait 1.5");
        Assert.Equal(-0.5f, At("BaseCallButton1Door1").z - 15, 3);
        Run("wait 15");
        Assert.InRange(At("Player").y, 0.7f, 0.8f);
        Run("wait 17.5");
        Assert.Equal(1.55254f, At("BaseElevator").y, 4);
        Assert.Equal(1.55254f, At("Player").y, 4);
        Assert.Null(Obj("Player").transform.parent);
        Assert.Equal("dim", Material("BaseButton10"));
        Assert.Equal(-1.5f, At("BaseCallButton10Door1").z - 15, 3);
        Assert.Equal(-1.5f, At("BaseElevatorDoor1").z - 15, 3);
    }

    [Fact]
    public void MicrowaveWarmsTheFoodInsideWithTheDoorLockedThenBeepsAndUnlocks()
    {
        Start();
        Use("MicrowaveDoor");
        // Cold food cannot be eaten, so using the pizza does nothing.
        Assert.DoesNotContain("eating", Use("Pizza"));
        // Holding Mouse0 at the pizza drags it into the microwave, whose trigger list then holds
        // both the burger and the pizza.
        Input.SetKey(KeyCode.Mouse0, true);
        Run("wait 0.1", "look Microwave", "hold Mouse0 1");
        Assert.Equal(new[] { Obj("Burger"), Obj("Pizza") }, Get<Microwave>("Microwave").trigObjects);
        // With the door shut and one time step set, Play starts the noise and locks the door, so
        // using the door only plays the closed sound.
        Use("MicrowaveDoor");
        Use("MWRight");
        string screen = Use("MWPlay");
        Assert.Contains("Microwave: noise", screen);
        Assert.True(Get<Door>("MicrowaveDoor").isClosed);
        Assert.Contains("MicrowaveDoor: doorClosed", Use("MicrowaveDoor"));
        // The screen counts down and the food turns warm after about six seconds. After the finish
        // sound the door unlocks, opens with E, and the warm burger is eaten and removed.
        Assert.Contains("text MWText: \"0:06\"", Run("wait 3"));
        Assert.Equal("Cold", Text("BurgerText"));
        Run("wait 3");
        Assert.Equal("Warm", Text("BurgerText"));
        Assert.Equal("Warm", Text("PizzaText"));
        Assert.Contains("Microwave: finish", Run("wait 4.5"));
        Assert.False(Get<Door>("MicrowaveDoor").isClosed);
        Assert.Contains("MicrowaveDoor: doorOpen", Run("press E", "wait 1"));
        Assert.Contains("Scripts: eating", Use("Burger"));
        Assert.Null(Obj("Burger"));
    }

    [Fact]
    public void TimeStepsStopAtTheirEndsAndStopOpenDoorColdFoodAndRemovedFoodDoNothing()
    {
        Start();
        // Stepping left at 0:00 stays at 0:00, and 32 steps right stop at 5:00. After Stop resets
        // the time, seven steps give 1:10, so one step is 10 seconds and 32 steps would otherwise
        // reach 5:20.
        Use("MWLeft");
        Assert.Equal("0:00", Text("MWText"));
        for (int i = 0; i < 32; i++) Use("MWRight");
        Assert.Equal("5:00", Text("MWText"));
        Use("MWStop");
        for (int i = 0; i < 7; i++) Use("MWRight");
        Assert.Equal("1:10", Text("MWText"));
        Use("MWLeft");
        Assert.Equal("1:00", Text("MWText"));
        // The view still rests on the left button, so E steps down again to 0:50.
        Run("press E");
        Assert.Equal("0:50", Text("MWText"));

        Use("MicrowaveDoor");
        // The food is dragged away until the trigger list is empty. With the door open, Play makes
        // no microwave sound.
        Run("wait 1", "goto Pizza", "look Burger");
        Input.SetKey(KeyCode.Mouse0, true);
        Run("wait 0.1", "look Pizza", "hold Mouse0 1");
        Assert.Empty(Get<Microwave>("Microwave").trigObjects);
        Assert.DoesNotContain("Microwave:", Use("MWPlay") + Run("wait 6"));
        // Closed again, the microwave runs for six seconds. Stop once pauses at 0:43 and unlocks
        // the door with the burger still cold and uneaten. Stop a second time clears the time to
        // 0:00.
        Use("MicrowaveDoor");
        Use("MWPlay");
        Run("wait 6");
        Use("MWStop");
        Assert.False(Get<Door>("MicrowaveDoor").isClosed);
        Assert.Equal("0:43", Text("MWText"));
        Assert.Equal("Cold", Text("BurgerText"));
        Assert.DoesNotContain("eating", Use("Burger"));
        Assert.NotNull(Obj("Burger"));
        Use("MWStop");
        Assert.Equal("0:00", Text("MWText"));
    }

    [Fact]
    public void TapFillsTheBathAndOnlyThenTheBathSeatsThePlayerUntilE()
    {
        Start();
        // The empty bath refuses the player, so the camera stays on the player.
        Use("Bath");
        Assert.Equal(Obj("Player").transform, Obj("MainCamera").transform.parent);
        // The tap starts its sound and jet, and 33 seconds fill the water to a local height of
        // 0.32 to 0.33.
        string screen = Use("WaterTap");
        Assert.Contains("WaterTap: waterTap", screen);
        Assert.True(Obj("WaterJet").active);
        Run("wait 33");
        Assert.InRange(Obj("BathWater").transform.localPosition.y, 0.32f, 0.33f);
        // A full bath seats the player: the camera is detached and moved to BathCameraPos with the
        // character controller off, until E restores both.
        Use("Bath");
        Assert.Null(Obj("MainCamera").transform.parent);
        Assert.Equal(At("BathCameraPos"), At("MainCamera"));
        Assert.False(Get<CharacterController>("Player").enabled);
        Run("wait 0.5", "press E");
        Assert.Equal(Obj("Player").transform, Obj("MainCamera").transform.parent);
        Assert.True(Get<CharacterController>("Player").enabled);
    }

    [Fact]
    public void TapOffStopsTheJetAndDrainsAndTheBathRefusesAgain()
    {
        Start();
        Use("WaterTap");
        Run("wait 33");
        // A second use of the tap stops the jet and the sound. The water drains below 0.31 within
        // 1.5 seconds, low enough that the bath refuses again.
        Use("WaterTap");
        Assert.False(Obj("WaterJet").active);
        Assert.False(Get<AudioSource>("WaterTap").isPlaying);
        Run("wait 1.5");
        Assert.InRange(Obj("BathWater").transform.localPosition.y, 0.3f, 0.31f);
        Use("Bath");
        Assert.Equal(Obj("Player").transform, Obj("MainCamera").transform.parent);
    }

    [Fact]
    public void TerminalPutsThePinsAndTheBallBackAtRest()
    {
        Start();
        Vector3 pin = At("Pin2"), ball = At("BowlingBall");
        foreach (var n in new[] { "Pin2", "BowlingBall" })
        {
            // Both bodies get the same push and spin, so both must be reset.
            Get<Rigidbody>(n).velocity = new Vector3(-3, 0, 1);
            Get<Rigidbody>(n).angularVelocity = new Vector3(0, 0, 2);
        }
        Run("wait 1");
        Assert.NotEqual(pin, At("Pin2"));
        // The terminal puts the pin and ball back at their saved positions, resets the pin
        // rotation, and zeroes velocity and spin.
        Use("Terminal");
        Assert.Equal(pin, At("Pin2"));
        Assert.Equal(ball, At("BowlingBall"));
        Assert.Equal(Quaternion.identity, Obj("Pin2").transform.rotation);
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Pin2").velocity);
        Assert.Equal(Vector3.zero, Get<Rigidbody>("BowlingBall").angularVelocity);
    }

    [Fact]
    public void ClockStepsSixDegreesASecondAndWindTowersTurn()
    {
        Start();
        // The hand moves in whole steps. At 0.9 seconds it is still at 0; at 3.1 seconds three
        // steps of 6 give 18 degrees, and its y stays at 90.
        Run("goto Clock", "wait 0.9");
        Assert.Equal(0f, Obj("SecondHand").transform.localEulerAngles.z);
        Run("wait 2.2");
        Assert.Equal(18f, Obj("SecondHand").transform.localEulerAngles.z, 3);
        Assert.Equal(90f, Obj("SecondHand").transform.localEulerAngles.y, 3);
        // In the same 3.1 seconds both rotors turn between 30 and 32 degrees.
        Assert.InRange(Obj("WindRotor1").transform.localEulerAngles.z, 30, 32);
        Assert.InRange(Obj("WindRotor2").transform.localEulerAngles.z, 30, 32);
    }
}
