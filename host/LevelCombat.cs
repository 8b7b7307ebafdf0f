// The level's part for weapons and combat: the hands' prefabs and animation event tables,
// a person to hit (built as the people are), a crate, a wall, a machine part, glass panes, a blast
// yard (door, box, bricks, glass, a bystander, a car) and a shelf of weapons for sale, in the
// region x 20..60, z -80..-40.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void CombatJobs()
        {
            var blood = Prefab("Blood");
            var bloodJet = Prefab("BloodJet");
            var sparks = Prefab("HitSparks");
            var explosion = Prefab("Explosion");

            // Thrown toys: a box with a body, its sound and the Ball script; grenades are heavy enough to land near.
            GameObject Toy(string name, bool grenade, float mass, bool keep = false)
            {
                var t = Box(Obj(name), 0.3f, 0.3f, 0.3f);
                Add<Rigidbody>(t, r => r.mass = mass);
                Add<AudioSource>(t);
                Add<Renderer>(t);
                Add<Ball>(t, b => { b.isGrenade = grenade; b.isNotToRemove = keep; b.ballHit = Clip("ballHit"); b.explosion = Clip("explosion"); b.explosionSystem = explosion; });
                return Engine.Prefab(t);
            }

            // The hands: prefabs and the events their animation clips send.
            foreach (var g in mainCamera.GetComponentsInChildren<Gun>())
            {
                g.blood = blood; g.bloodJet = bloodJet; g.hitParticle = sparks;
                g.GetComponent<Animator>().events["isReload"] = g.name.Contains("Revolver") ? new[] { "RevolverOpen", "RevolverReload", "ReloadEnd" }
                    : g.name == "handsShotgun" ? new[] { "PumpOut", "InsertShell", "PumpIn", "ReloadEnd" } : new[] { "MagazineOut", "MagazineIn", "ReloadEnd" };
            }
            foreach (var n in new[] { "hands", "handsKnife" })
            {
                var h = hands[n].GetComponent<Hand>();
                h.blood = blood; h.bloodJet = bloodJet;
                hands[n].GetComponent<Animator>().events["isSlap"] = new[] { "PlayAttack", "PlaySlap" };
            }
            var toys = new[] { ("handsGrenade", Toy("Grenade", true, 6)), ("handsBall", Toy("Ball", false, 1)), ("handsDynamite", Toy("Dynamite", true, 6)),
                ("handsBasketballBall", Toy("Basketball", false, 1, true)), ("handsMilk", Toy("Milk", false, 1)) };
            foreach (var (n, toy) in toys)
            {
                hands[n].GetComponent<HandsBall>().newToy = toy;
                hands[n].GetComponent<Animator>().events["isDrop"] = new[] { "DropToy", "RendererOn" };
            }
            var gas = Box(Obj("Gas"), 3, 3, 3, true);
            gas.layer = 2;
            Add<ParticleSystem>(gas);
            Add<Yellow>(gas);
            hands["handsJerrycan"].GetComponent<HandsGas>().gasSystem = Engine.Prefab(gas);
            hands["handsJerrycan"].GetComponent<Animator>().events["isSlap"] = new[] { "GasHit" };

            Person("Victim", 25, -45, 0).GetComponent<People>().isNotToDelete = true;
            Obj("VictimNode", null, 25, 0, -45, "PeopleNode");

            // Targets: a loose crate, a wall.
            Add<Rigidbody>(Box(Obj("Crate", null, 30, 0.5f, -45)));
            Box(Obj("Wall", null, 34, 1, -45), 1, 2, 0.3f);

            // Glass: the pane's own renderer, its hidden pieces under a group, each a frozen body.
            void Glass(string name, float x, float z)
            {
                var pane = Obj(name, null, x, 1, z);
                Add<Renderer>(pane);
                var group = Obj(name + "Pieces", pane);
                for (int i = 0; i < 4; i++)
                {
                    var piece = Box(Obj(name + "Piece" + (i + 1), group, i % 2 * 0.5f - 0.25f, i / 2 * 0.5f - 0.25f, 0, "GlassPiece"), 0.5f, 0.5f, 0.05f);
                    Add<Rigidbody>(piece, r => r.isKinematic = true);
                    Add<Renderer>(piece, r => r.enabled = false);
                }
            }
            Glass("GlassPane", 25, -63);

            // The blast yard: a door, a breakable box, bricks and another piece, glass, a bystander, a car.
            var door = Box(Obj("BlastDoor", null, 36, 1, -72, "Door"), 1, 2, 0.1f);
            Add<Rigidbody>(door, r => r.isKinematic = true);
            Add<Renderer>(door);
            AddDoor(door);
            Add<Renderer>(Obj("BlastDoorPiece", door), r => r.enabled = false);
            var box = Obj("BlastBox", null, 40, 0.5f, -72, "MainBox");
            Add<MeshCollider>(box);
            Add<Rigidbody>(box, r => r.isKinematic = true);
            Add<Renderer>(box);
            for (int i = 0; i < 2; i++) Add<Renderer>(Obj("BlastBoxPiece" + (i + 1), box), r => r.enabled = false);
            for (int i = 0; i < 4; i++)
            {
                var brick = Obj(i < 3 ? "Brick" + (i + 1) : "Plank", null, 42 + i, 0.2f, -74, i < 3 ? "BrickPiece" : "OtherPiece");
                brick.transform.localScale = new Vector3(0.4f, 0.2f, 0.2f);
                Add<MeshCollider>(brick, c => c.isTrigger = true);
                Add<Rigidbody>(brick, r => r.isKinematic = true);
            }
            Glass("BlastGlass", 46, -72);
            Person("Bystander", 40, -77, 0).GetComponent<People>().isNotToDelete = true;
            var car = Box(Obj("BlastCar", null, 45, 0.8f, -78, "Car"), 2, 1.5f, 4);
            Add<Rigidbody>(car, r => r.mass = 1000);
            for (int i = 0; i < 3; i++) Add<AudioSource>(car);
            var wheels = new Transform[4];
            var meshes = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                wheels[i] = Obj("BlastCarWheel" + (i + 1), car, i % 2 * 1.6f - 0.8f, -0.4f, i / 2 * 2.8f - 1.4f).transform;
                Add<WheelCollider>(wheels[i].gameObject);
                meshes[i] = Obj("BlastCarWheelMesh" + (i + 1), car).transform;
            }
            Add<Car>(car, c => { c.wheelColliders = wheels; c.wheelMeshes = meshes; c.carHit = Clip("carHit"); });

            // The shelf of weapons for sale (E buys through GunForSell and the Scripts' GunTrader).
            string[] sale = { "Revolver", "AK", "Shotgun", "Knife", "Pistol", "Grenade", "Ball", "M4", "BigRevolver", "AR15", "SniperRifle", "TommyGun", "Dynamite", "Basketball", "Jerrycan", "Milk" };
            int[] ids = { 2, 3, 4, 5, 6, 7, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18 };
            for (int i = 0; i < sale.Length; i++)
                Add<GunForSell>(Box(Obj("Sell" + sale[i], null, 21 + 2.4f * i, 1, -55), 0.5f, 0.5f, 0.5f), g => g.weap = ids[i]);
        }
    }
}
