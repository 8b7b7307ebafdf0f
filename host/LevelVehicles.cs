// The level's vehicles, the tower's machine, the airship, birds, wire connectors and the mobile
// controls, in the region x 200..600, z -300..300, and on the Tower and Airship.
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem.UI;
using WireBuilder;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Defines the partial method declared in Scenes; Level calls it last, so scripts (with its
        /// BirdsSpawner), hud, tower and airship already exist when it runs.
        /// </summary>
        static partial void VehicleJobs()
        {
            Car();
            Heli();
            Boat();
            Raft();
            Airship();
            Machine();
            Birds();
            // All three connectors stand at height 6 and z -50, 20 apart in x; WireSpare is built
            // inactive, so during the build its WireConnector gets no Awake or OnEnable.
            foreach (var (n, x, on) in new[] { ("WirePole1", 520f, true), ("WirePole2", 540f, true), ("WireSpare", 560f, false) })
                Add<WireConnector>(Obj(n, null, x, 6, -50, active: on));
            Add<InputSystemUIInputModule>(Add<MultiplayerEventSystem>(Obj("MultiplayerEventSystem")).gameObject);
            Add<MobileDisableAutoSwitchControls>(Obj("MobileControls", hud));
        }

        /// <summary>A non-kinematic body, as a vehicle's Rigidbody is set in a scene (no gravity here).</summary>
        static Rigidbody Body(GameObject g, float mass, float drag, float angularDrag) =>
            Add<Rigidbody>(g, r => { r.mass = mass; r.drag = drag; r.angularDrag = angularDrag; });

        /// <summary>
        /// Adds one AudioSource per clip name in argument order, so the car's sources hold
        /// carDrive, carIdle and carHit in that order.
        /// </summary>
        static void Sounds(GameObject g, params string[] clips)
        {
            foreach (var c in clips) Add<AudioSource>(g, a => a.clip = Clip(c));
        }

        static void Car()
        {
            var car = Box(Obj("Car", null, 250, 0, -200, "Car"), 2, 1.5f, 4);
            // The box is 1.5 high, so raising its centre by 0.75 puts its bottom at the car's
            // origin instead of half below it.
            car.GetComponent<BoxCollider>().center = new Vector3(0, 0.75f, 0);
            Body(car, 1000, 0.5f, 1);
            Sounds(car, "carDrive", "carIdle", "carHit");
            var c = Add<Car>(car, x => { x.carSpeed = 1500; x.carHit = Clip("carHit"); });
            for (int i = 0; i < 4; i++)
            {
                // Even i goes to x -1 and odd i to x 1; i below 2 goes to z 1.5 and the rest to z
                // -1.5. Wheel 0 is at (-1, 1.5), 1 at (1, 1.5), 2 at (-1, -1.5) and 3 at (1,
                // -1.5).
                float wx = i % 2 == 0 ? -1 : 1, wz = i < 2 ? 1.5f : -1.5f;
                // Indexing needs Car to hold wheelColliders and wheelMeshes arrays of at least
                // four already; AddComponent only swaps a null array for an empty one, where index
                // 0 would throw.
                c.wheelColliders[i] = Add<WheelCollider>(Obj("WheelCollider" + i, car, wx, 0.4f, wz)).transform;
                c.wheelMeshes[i] = Obj("WheelMesh" + i, car, wx, 0.4f, wz).transform;
            }
            var door = Box(Obj("DoorTrigger", car, -1.5f, 1, 0, "DoorTrigger"), 0.5f, 1.5f, 1.5f, true);
            Add<DoorTrigger>(door, d =>
            {
                d.car = car;
                d.playerSpawn = Obj("CarSeat", car, -0.5f, 0.3f, 0);
                d.peopleMesh = Obj("CarDriver", car, -0.5f, 0.8f, 0);
                d.cameraPos = Obj("CarCameraPos", car, 0, 2, 0).transform;
            });
            // A person standing in the car's way, at a node of their own.
            Person("Pedestrian", 250, -165, 0).GetComponent<People>().isNotToDelete = true;
            Obj("PedestrianNode", null, 250, 0, -165, "PeopleNode");
            // Ahead of the car: ground it may run over, then two walls less than a second apart.
            Box(Obj("CarRamp", null, 250, 0, -190, "Landscape"), 4, 0.5f, 2);
            Box(Obj("CarWall1", null, 250, 1, -183), 4, 2, 1);
            Box(Obj("CarWall2", null, 250, 1, -181), 4, 2, 1);
        }

        static void Heli()
        {
            var heli = Box(Obj("Heli", null, 300, 1, -200), 2, 2, 4);
            Body(heli, 1000, 1, 2);
            Sounds(heli, "heliEngine");
            Add<Heli>(heli, h =>
            {
                h.heliSpeed = 10000;
                h.playerSpawn = Obj("HeliSeat", heli, 0, 0, 0.5f).transform;
                h.cameraPos = Obj("HeliCameraPos", heli, 0, 2, 0).transform;
                h.mainRotor = Obj("MainRotor", heli, 0, 1.2f, 0).transform;
                h.tailRotor = Obj("TailRotor", heli, 0, 0.5f, -2.5f).transform;
            });
        }

        static void Boat()
        {
            var boat = Box(Obj("MotorBoat", null, 350, 0, -200), 4, 1, 2);
            Body(boat, 500, 0.5f, 3);
            Sounds(boat, "boatDrive", "boatIdle", "boatHit");
            Add<MotorBoat>(boat, b =>
            {
                b.boatSpeed = 3000;
                // The foam starts inactive. The foam, the motor and the force point sit at x -2,
                // the end of a hull 4 long, and the force point is 0.3 lower.
                b.foam = Obj("Foam", boat, -2, 0, 0, active: false);
                b.playerSpawn = Obj("BoatSeat", boat, -1, 0.3f, 0).transform;
                b.cameraPos = Obj("BoatCameraPos", boat, 0, 2, 0).transform;
                b.cOfMass = Obj("BoatCenterOfMass", boat, 0, -0.3f, 0).transform;
                b.motor = Obj("BoatMotor", boat, -2, 0, 0).transform;
                b.forcePos = Obj("BoatForcePos", boat, -2, -0.3f, 0).transform;
            });
        }

        static void Raft()
        {
            // The raft has no collider or Rigidbody of its own; the sail and both paddles are its
            // children and each keeps a reference back to it.
            var raft = Obj("Raft", null, 560, 0, 200);
            Add<Sail>(Box(Obj("Sail", raft, 0.5f, 1.5f, 0)), s => s.raft = raft);
            GameObject Oar(string name, float z, float angle)
            {
                var p = Box(Obj(name, raft, 0, 1, z), 0.5f, 1, 0.5f);
                Add<Paddle>(p, x => { x.raft = raft; x.paddle = p; x.angle = angle; });
                return p;
            }
            // The right paddle is at z -2 with angle -180 and the left at z 2 with 180; Raft is
            // added after both, so its fields can take them.
            var right = Oar("RightPaddle", -2, -180);
            var left = Oar("LeftPaddle", 2, 180);
            Add<Raft>(raft, r => { r.rightPaddle = right; r.leftPaddle = left; });
        }

        static void Airship()
        {
            var door = Box(Obj("AirshipDoor", airship, -3, 1, 0, "Door"), 0.2f, 2, 1.5f);
            AddDoor(door, d => d.isClosed = true);
            Add<Airship>(airship, a =>
            {
                a.door = door;
                a.baseBorders = Obj("BaseBorders", null, 350, 30, 250, active: false);
                a.pos1 = Obj("AirshipPos1", null, 250, 0, 250).transform;
                a.pos2 = Obj("AirshipPos2", null, 300, 30, 250).transform;
                a.pos3 = Obj("AirshipPos3", null, 350, 30, 250).transform;
            });
            Add<AirshipTrigger>(Box(Obj("AirshipTrigger", airship, -4.5f, 1, 0), 3, 3, 3, true), t => t.airship = airship);
        }

        static void Machine()
        {
            var machine = Obj("Machine", tower, 0, 2, 0);
            var m = Add<Machine>(machine, x =>
            {
                x.rotPart = Obj("MachineRotor", machine, 0, 2, 0);
                x.vCamEnd = Obj("VCamEnd", tower, 20, 10, 0, active: false);
                x.camPosEnd = Obj("CamPosEnd", tower, 20, 10, 0).transform;
                x.granades = new GameObject[4];
            });
            var blast = Prefab("EndExplosion");
            for (int i = 0; i < m.granades.Length; i++)
            {
                // Grenade i sits at z 6i - 9 from the tower, giving -9, -3, 3 and 9. All start
                // inactive and all share the one EndExplosion prefab made above.
                var g = m.granades[i] = Obj("EndGrenade" + (i + 1), tower, 2, 3, 6 * i - 9, active: false);
                Box(g, 0.3f, 0.3f, 0.3f);
                Add<Rigidbody>(g);
                Add<AudioSource>(g);
                Add<Renderer>(g);
                Add<Ball>(g, b => { b.isGrenade = true; b.ballHit = Clip("ballHit"); b.explosion = Clip("explosion"); b.explosionSystem = blast; });
            }
            for (int i = 0; i < 5; i++)
            {
                var p = Box(Obj("MachinePart" + (i + 1), machine, 0, 0, 6 * i - 12));
                Add<AudioSource>(p, a => { a.spatialBlend = 1; a.maxDistance = 30; });
                // The lambda reads i, which is one variable for the whole loop, but Add runs the
                // lambda before returning, so part i gets Smoke(i+1). The parts sit at z -12, -6,
                // 0, 6 and 12.
                Add<MachinePart>(p, x => { x.machine = machine; x.whoosh = Clip("whoosh"); x.smoke = Obj("Smoke" + (i + 1), p, active: false); });
            }
        }

        static void Birds()
        {
            var bird = Prefab("Bird");
            Add<Bird>(bird);
            // GetComponent gives null if scripts has no BirdsSpawner, and this line would then
            // throw; Level adds one before it calls VehicleJobs.
            scripts.GetComponent<BirdsSpawner>().bird = bird;
            // Places eight nodes on a circle of radius 60 round the world origin at height 50, 45°
            // apart: i 0 is at (60, 50, 0) and i 2 at about (0, 50, 60).
            for (int i = 0; i < 8; i++)
                Obj("AirNode" + (i + 1), null, 60 * Mathf.Cos(i * Mathf.PI / 4), 50, 60 * Mathf.Sin(i * Mathf.PI / 4), "AirNode");
        }
    }
}
