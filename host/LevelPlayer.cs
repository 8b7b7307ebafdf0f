// The level's part for the player's own jobs: the walk settings, the hands'
// bob, a push crate, a wall, money, drag objects, pickups, keycards, level doors and
// triggers, and the old ship door, in the region x -60..-20, z -80..-40, on a floor.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void PlayerJobs()
        {
            // Enables pushing and adds GunShake to every hands object before the props are built.
            player.GetComponent<BasicRigidBodyPush>().canPush = true;
            foreach (var h in hands.Values) Add<GunShake>(h);
            hands["handsOldKey"].GetComponent<Animator>().events["Use"] = new[] { "OpenDoor" };

            // The floor's top is at y 0, covering x −60..−20 and z −80..−40.
            Box(Obj("Floor", x: -40, y: -0.5f, z: -60), 40, 1, 40);
            Add<Rigidbody>(Box(Obj("PushCrate", x: -25, y: 0.6f, z: -45)));
            Box(Obj("PlainWall", x: -30, y: 1.5f, z: -45), 2, 3, 0.3f);

            // Money1 sits at x −40 and Money2 at x −45.
            for (int i = 1; i <= 2; i++) Add<Money>(Box(Obj("Money" + i, x: -35 - 5 * i, y: 1.2f, z: -45, tag: "Money"), 0.5f, 0.1f, 0.3f));
            Add<Rigidbody>(Box(Obj("DragBox", x: -50, y: 1, z: -45, tag: "DragObj"), 0.6f, 0.6f, 0.6f), r => r.isKinematic = true);
            // The arm is tagged HitBox under a plain Mannequin parent. Its joint has no connected
            // body set here.
            var arm = Box(Obj("MannequinArm", Obj("Mannequin", x: -55, y: 0, z: -45), 0, 1.2f, 0, "HitBox"), 0.3f, 0.8f, 0.3f);
            Add<Rigidbody>(arm, r => r.isKinematic = true);
            Add<CharacterJoint>(arm);
            Add<HitBox>(arm);

            string[] pickups = { "Flower1", "Flower2", "RareItem" };
            for (int i = 0; i < pickups.Length; i++)
                Add<CollectObj>(Box(Obj(pickups[i], x: -25 - 5 * i, y: 1, z: -55, tag: "CollectObj"), 0.4f, 0.6f, 0.4f),
                    c => c.objType = i == 2 ? ObjType.Rare : ObjType.Regular);
            string[] colors = { "Blue", "Red", "Green", "Yellow" };
            for (int i = 0; i < colors.Length; i++)
                Add<CardKey>(Box(Obj("Keycard" + colors[i], x: -40 - 2.5f * i, y: 1.2f, z: -55), 0.3f, 0.05f, 0.2f), c => c.color = colors[i]);
            Add<OldShipDoor>(Box(Obj("OldShipDoor", x: -55, y: 1.2f, z: -55), 1.2f, 2.4f, 0.2f), d => d.isLocked = true);

            for (int i = 0; i < Levels.Length; i++)
                Add<LevelDoor>(Box(Obj("DoorTo" + Levels[i], x: -58 + 3 * i, y: 1.2f, z: -75), 1, 2, 0.2f), d => d.level = Levels[i]);
            Add<LevelTrigger>(Box(Obj("TriggerToForest", x: -25, y: 1, z: -65), 1, 2, 1, true), t => t.level = "Forest");
            Add<LevelTrigger>(Box(Obj("TriggerToSecretCorridor", x: -35, y: 1, z: -65), 1, 2, 1, true), t => t.level = "SecretCorridor");
        }
    }
}
