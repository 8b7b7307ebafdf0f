// The level's props: doors, roll doors, drawers, the two elevators, the microwave
// and food, the tap and bath, the bowling lane and the ambient clock and wind towers. They stand in
// the region x = -200..-120, facing +x, so that the player walks up to them from the town.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void PropJobs()
        {
            var dim = new Material("dim");
            var bright = new Material("bright");
            GameObject Prop(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz, string tag = null, bool trigger = false)
            {
                var g = Box(Obj(name, parent, x, y, z, tag), sx, sy, sz, trigger);
                Add<AudioSource>(g);
                return g;
            }

            GameObject Door(string name, float z, bool closed = false, bool knocking = false)
            {
                var d = Box(Obj(name, null, -130, 0, z, "Door"), 0.1f, 2, 1);
                d.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
                AddDoor(d, x =>
                {
                    x.isClosed = closed; x.isKnocking = knocking;
                    x.bunkerHandle = Obj(name + "Handle", d, 0.06f, 1, 0.4f); x.bunkerHandle2 = Obj(name + "Handle2", d, -0.06f, 1, 0.4f);
                });
                return d;
            }

            GameObject RollDoor(string name, GameObject parent, float x, float y, float z, float zOffset) =>
                Add<RollDoor>(Obj(name, parent, x, y, z), r => { r.zOffset = zOffset; r.speed = 1; }).gameObject;

            GameObject Light(string name, GameObject parent, float x, float y, float z) =>
                Add<Renderer>(Box(Obj(name, parent, x, y, z), 0.1f, 0.1f, 0.1f), r => r.material = dim).gameObject;

            // A call button beside the shaft at a floor's height, with that floor's two shaft doors.
            GameObject CallButton(string name, GameObject shaft, float y, GameObject cabin, int floor)
            {
                var b = Light(name, shaft, 1.6f, y + 1.2f, 2);
                Add<ElevatorCallButton>(b, c =>
                {
                    c.elevator = cabin; c.floor = floor; c.dim = dim; c.bright = bright;
                    c.door1 = RollDoor(name + "Door1", shaft, 1.7f, y + 1, -0.5f, -1);
                    c.door2 = RollDoor(name + "Door2", shaft, 1.7f, y + 1, 0.5f, 1);
                });
                return b;
            }

            // Doors: a plain one with handles, a neighbour's that knocks, a locked one.
            Door("FrontDoor", -40);
            Door("NeighbourDoor", -37, closed: true, knocking: true);
            Door("LockedDoor", -34, closed: true);

            // A double roll door and the passage trigger in front of it; a crate beside it.
            Add<RollDoorTrigger>(Box(Obj("RollDoorTrigger", x: -132, y: 1, z: -25), 3, 2, 3, true), t =>
                t.rollDoors = new[] { RollDoor("RollDoorLeft", null, -133.6f, 1, -25.5f, -1), RollDoor("RollDoorRight", null, -133.6f, 1, -24.5f, 1) });
            Add<Rigidbody>(Box(Obj("RollCrate", x: -132, y: 0.5f, z: -29, tag: "DragObj"), 0.8f, 0.8f, 0.8f));

            // Two drawers of a chest, sliding out toward the room (+x).
            foreach (var (n, z) in new[] { ("Drawer1", -15.4f), ("Drawer2", -14.6f) })
            {
                var d = Prop(n, null, -130, 0.8f, z, 0.4f, 0.2f, 0.6f, "Drawer");
                d.transform.rotation = Quaternion.Euler(0, 90, 0);
                Add<Drawer>(d, x => { x.xOffset = 0.4f; x.drawerSnd = Clip("drawer"); });
            }

            // An elevator between floor 1 and floor 2 (7.253 up): the cabin is the trigger that
            // counts the player and the objects in it; each floor has shaft doors and a call button.
            var shaft = Obj("ElevatorShaft", x: -135, y: 0, z: 0);
            var cabin = Prop("Elevator", shaft, 0, 0, 0, 3, 2.5f, 3, trigger: true);
            cabin.GetComponent<BoxCollider>().center = new Vector3(0, 1.25f, 0);
            Add<Rigidbody>(Box(Obj("ElevatorCrate", cabin, -0.8f, 0.4f, -0.8f, "DragObj"), 0.6f, 0.6f, 0.6f));
            Add<Elevator>(cabin, e =>
            {
                e.elevatorDoor1 = RollDoor("ElevatorDoor1", cabin, 1.5f, 1, -0.5f, -1);
                e.elevatorDoor2 = RollDoor("ElevatorDoor2", cabin, 1.5f, 1, 0.5f, 1);
                e.playerPos = Obj("ElevatorPlayerPos", cabin);
                e.elevatorBell = Clip("elevatorBell");
                e.elevatorButtons = new[] { Light("ElevatorButton1", cabin, -1.45f, 1.2f, -0.3f), Light("ElevatorButton2", cabin, -1.45f, 1.2f, 0.3f) };
                for (int i = 0; i < 2; i++)
                    Add<ElevatorButton>(e.elevatorButtons[i], b => { b.elevator = cabin; b.floor = i + 1; b.dim = dim; b.bright = bright; });
                e.callButton1 = CallButton("CallButton1", shaft, 0, cabin, 1);
                e.callButton12 = CallButton("CallButton2", shaft, 7.253f, cabin, 2);
            });

            // The two-stop elevator: floor 1 at the shaft's origin, floor 10 at 1.55254 up.
            var shaft2 = Obj("BaseElevatorShaft", x: -135, y: 0, z: 15);
            var cabin2 = Obj("BaseElevator", shaft2);
            Add<BaseElevator>(cabin2, e =>
            {
                e.elevatorDoor1 = RollDoor("BaseElevatorDoor1", cabin2, 1.5f, 1, -0.5f, -1);
                e.elevatorDoor2 = RollDoor("BaseElevatorDoor2", cabin2, 1.5f, 1, 0.5f, 1);
                e.elevatorButtons = new[] { Light("BaseButton1", cabin2, -1.45f, 1.2f, -0.3f), Light("BaseButton10", cabin2, -1.45f, 1.2f, 0.3f) };
                for (int i = 0; i < 2; i++)
                    Add<ElevatorButton>(e.elevatorButtons[i], b => { b.elevator = cabin2; b.floor = i == 0 ? 1 : 10; b.dim = dim; b.bright = bright; });
                e.callButton1 = CallButton("BaseCallButton1", shaft2, 0, cabin2, 1);
                e.callButton2 = CallButton("BaseCallButton10", shaft2, 1.55254f, cabin2, 10);
            });

            // The microwave: its inside a trigger that rays pass (layer 2), door, four buttons in
            // a column, the time text; a burger inside and a pizza beside it, each with its
            // Cold/Warm label, that can be dragged.
            var mw = Add<AudioSource>(Box(Obj("Microwave", x: -130.3f, y: 1, z: 30), 0.4f, 0.3f, 0.5f, true)).gameObject;
            mw.layer = 2;
            var mwDoor = Door("MicrowaveDoor", 29.9f);
            mwDoor.transform.localPosition = new Vector3(-130, 0.75f, 29.9f);
            mwDoor.GetComponent<BoxCollider>().size = new Vector3(0.05f, 0.4f, 0.5f);
            mwDoor.GetComponent<BoxCollider>().center = new Vector3(0, 0.25f, 0);
            var microwave = Add<Microwave>(mw, m =>
            {
                m.door = mwDoor;
                m.mwText = Add<Text>(Obj("MWText", mw));
                m.beep = Clip("beep"); m.noise = Clip("noise"); m.finish = Clip("finish");
            });
            var buttons = new[] { "MWLeft", "MWRight", "MWPlay", "MWStop" };
            for (int i = 0; i < 4; i++)
            {
                var b = Box(Obj(buttons[i], x: -130, y: 1.25f - 0.15f * i, z: 30.4f, tag: buttons[i]), 0.1f, 0.1f, 0.1f);
                if (i == 0) Add<MWLeft>(b, x => x.microwave = microwave);
                if (i == 1) Add<MWRight>(b, x => x.microwave = microwave);
                if (i == 2) Add<MWPlay>(b, x => x.microwave = microwave);
                if (i == 3) Add<MWStop>(b, x => x.microwave = microwave);
            }
            foreach (var (n, x) in new[] { ("Burger", -130.3f), ("Pizza", -130.3f) })
            {
                var food = Box(Obj(n, x: x, y: n == "Burger" ? 1 : 0.8f, z: n == "Burger" ? 30 : 31, tag: "DragObj"), 0.2f, 0.1f, 0.2f);
                Add<Rigidbody>(food, r => r.isKinematic = true);
                Add<Food>(food, f => { f.textObj = Add<Text>(Obj(n + "Text", food), t => t.text = "Cold").gameObject; f.eating = Clip("eating"); });
            }

            // The bath with its water (which the tap raises) and the seat's camera position, and
            // the tap at its foot; the seat looks down the bath (+z).
            var bath = Box(Obj("Bath", x: -131, y: 0.3f, z: 42), 0.8f, 0.6f, 1.8f);
            var water = Obj("BathWater", bath);
            Add<Bath>(bath, b => b.cameraPos = Obj("BathCameraPos", bath, 0, 0.5f, -0.6f).transform);
            var tap = Prop("WaterTap", null, -130.5f, 0.9f, 43.2f, 0.1f, 0.1f, 0.1f, "WaterTap");
            Add<WaterTap>(tap, t => { t.waterJet = Obj("WaterJet", tap); t.bathWater = water; t.waterTap = Clip("waterTap"); t.isBath = true; });
            bath.GetComponent<Bath>().waterTap = tap;

            // The bowling terminal, its lane behind it (-x) with three pins and the ball.
            Add<Bowling>(Box(Obj("Terminal", x: -130, y: 1, z: 60, tag: "Terminal"), 0.3f, 0.4f, 0.3f), b =>
            {
                b.pins = new GameObject[3];
                for (int i = 0; i < 3; i++) b.pins[i] = Add<Rigidbody>(Box(Obj("Pin" + (i + 1), x: -150 - (i == 1 ? 0.4f : 0), y: 0.2f, z: 61 + 0.3f * i), 0.1f, 0.4f, 0.1f)).gameObject;
                b.ball = Add<Rigidbody>(Box(Obj("BowlingBall", x: -134, y: 0.15f, z: 61.3f), 0.3f, 0.3f, 0.3f)).gameObject;
            });

            // A wall clock with its second hand, and two wind towers' rotors.
            Add<Clock>(Obj("Clock", x: -130, y: 2, z: 75), c => c.seconds = Obj("SecondHand", c.gameObject).transform);
            Add<WindTower>(Obj("WindRotor1", Obj("WindTower1", x: -160, y: 0, z: 85), 0, 12, 0));
            Add<WindTower>(Obj("WindRotor2", Obj("WindTower2", x: -175, y: 0, z: 85), 0, 12, 0));

        }
    }
}
