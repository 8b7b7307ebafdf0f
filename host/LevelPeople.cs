// The level's people: the civilian, fighter and cop prefabs with their hitboxes,
// trigger boxes, weapons and animation events, the money prefab, the people in town, the nodes
// they walk between, the spawn points, the Spawner's prefabs, the dialogue buttons, the arena and
// the duel arena.
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds three person prefabs at the origin: type 1 civilian, 2 fighter and 3 cop. The
        /// Spawner gets only the cop and the fighter. These must exist before Point and the arenas,
        /// which hand them out.
        /// </summary>
        static partial void PeopleJobs()
        {
            var civilian = Engine.Prefab(Person("Civilian", 0, 0, 1));
            var fighter = Engine.Prefab(Person("Fighter", 0, 0, 2));
            var cop = Engine.Prefab(Person("Cop", 0, 0, 3));
            var spawner = scripts.GetComponent<Spawner>();
            spawner.cop = cop;
            spawner.enemy = fighter;

            // Eight x,z pairs; GetLength(0) is 8, so the nodes are named Node1 to Node8, tagged
            // PeopleNode.
            float[,] nodes = { { -60, 10 }, { -30, 60 }, { 0, 95 }, { 30, 60 }, { 60, 10 }, { 0, 30 }, { -90, -40 }, { 90, -40 } };
            for (int i = 0; i < nodes.GetLength(0); i++) Obj("Node" + (i + 1), x: nodes[i, 0], z: nodes[i, 1], tag: "PeopleNode");

            // These two town people, types 1 and 2, are not marked isNotToDelete, unlike the
            // masters below.
            Person("Stranger", -10, 20, 1);
            Person("Brawler", 10, 20, 2);
            // Both masters stand at z 45, mirrored at x −45 and x 45. Both are civilians (type 1)
            // with a quest type.
            foreach (var (n, x, q) in new[] { ("ArenaMaster", -45, QuestType.Arena), ("DuelMaster", 45, QuestType.DuelArena) })
            {
                var m = Person(n, x, 45, 1).GetComponent<People>();
                m.questType = q;
                m.isNotToDelete = true;
            }

            // Every spawn point gets the civilian and fighter prefabs plus the cop. Only
            // SpawnPriority is marked priority.
            void Point(string name, float x, float z, SpawnType type, bool priority) =>
                Add<SpawnPoint>(Obj(name, x: x, z: z), s => { s.people = new[] { civilian, fighter }; s.cop = cop; s.spawnType = type; s.isPriority = priority; });
            Point("SpawnWalk", -25, 35, SpawnType.Walk, false);
            Point("SpawnStay", 25, 35, SpawnType.Stay, false);
            Point("SpawnSit", 0, 40, SpawnType.Sit, false);
            Point("SpawnPriority", -20, -10, SpawnType.Stay, true);

            var d = scripts.GetComponent<Dialogue>();
            Button("InterestingButton", d.panelMain, "What are you doing?");
            Button("ArenaButton", d.panelArenaMain, "I want to fight");
            Button("DuelButton", d.panelDuelMain, "I want a duel");
            foreach (var panel in new[] { d.panelArenaType, d.panelDuelType })
                for (int i = 1; i <= 5; i++) Button(panel.name + "Level" + i, panel, "Level " + i);
            // Every one of the six panels gets its own Bye button, named after the panel.
            foreach (var panel in new[] { d.panelMain, d.panelInteresting, d.panelArenaMain, d.panelArenaType, d.panelDuelMain, d.panelDuelType })
                Button(panel.name + "Bye", panel, "Bye");

            Add<Arena>(arena, a =>
            {
                a.arenaDoor = ArenaDoor("ArenaDoor", arena);
                a.people = new[] { fighter };
                a.arenaSpawn = Obj("ArenaSpawn", arena, 0, 0, -10).transform;
                // Three enemy spawns face the player's spawn at local z −10.
                a.arenaEnemySpawn = new[] { Obj("ArenaEnemySpawn1", arena, -8, 0, 10).transform, Obj("ArenaEnemySpawn2", arena, 8, 0, 10).transform, Obj("ArenaEnemySpawn3", arena, 0, 0, 14).transform };
                a.hornSound = Clip("horn");
            });
            Add<DuelArena>(duelArena, a =>
            {
                a.arenaDoor = ArenaDoor("DuelDoor", duelArena);
                a.people = new[] { fighter };
                a.spectators = Obj("Spectators", duelArena, 0, 2, 0);
                // All three spectators share the name "Spectator", so Find by name returns only
                // one of them.
                for (int i = 0; i < 3; i++) Obj("Spectator", a.spectators, 4 * i - 4, 0, 15);
                a.arenaSpawn = Obj("DuelSpawn", duelArena, 0, 0, -8).transform;
                a.arenaEnemySpawn = Obj("DuelEnemySpawn", duelArena, 0, 0, 8).transform;
                // Sets the world rotation to face −z, toward the player's spawn at local z −8.
                a.arenaEnemySpawn.rotation = Quaternion.Euler(0, 180, 0);
                a.arenaAudio = Add<AudioSource>(duelArena);
                a.whistleSound = Clip("whistle");
            });
        }

        static GameObject ArenaDoor(string name, GameObject parent)
        {
            // A 2 × 2.5 × 0.2 box tagged Door at local z −20. Its centre is 1.25 up, so its bottom
            // sits at the parent's origin height.
            var door = Box(Obj(name, parent, 0, 1.25f, -20, "Door"), 2, 2.5f, 0.2f);
            AddDoor(door);
            return door;
        }

        /// <summary>A person as its prefab holds it: animator with the clips' events, agent, ragdoll, hitboxes, fists, feet, guns.</summary>
        static GameObject Person(string name, float x, float z, int type)
        {
            var p = Obj(name, x: x, z: z, tag: "People");
            var anim = Add<Animator>(p);
            anim.events["hitType=0"] = new[] { "Kick", "EndAttack" };
            anim.events["hitType=1"] = new[] { "Hook", "EndAttack" };
            // hitType 2 and 3 share one array instance holding Shot.
            anim.events["hitType=2"] = anim.events["hitType=3"] = new[] { "Shot", "EndAttack" };
            Add<NavMeshAgent>(p);
            Add<RagdollHelper>(p);
            Add<AudioSource>(p);
            // The body's trigger: what E aims at, and what a car (tag Car) drives into.
            Add<BoxCollider>(p, b => { b.size = new Vector3(0.4f, 1.8f, 0.4f); b.center = new Vector3(0, 0.9f, 0); b.isTrigger = true; });
            var body = Obj("Body", p);
            // The first Part made, the Spine, becomes the body that every later part joints to.
            // Spine must therefore be built first and gets no joint itself.
            Rigidbody spine = null;
            GameObject Part(string n, float px, float py, float w, float h, float factor)
            {
                // The width w is used for both x and z.
                var g = Box(Obj(n, p, px, py, 0, "HitBox"), w, h, w);
                var r = Add<Rigidbody>(g, b => { b.isKinematic = true; b.mass = 10; b.drag = 5; }); // drag: comes to rest as on the ground
                if (spine != null) Add<CharacterJoint>(g, j => j.connectedBody = spine);
                spine ??= r;
                // The factor is 2 for the head, 1 for spine and hips, and 0.5 for each leg.
                Add<HitBox>(g, hb => hb.hitBoxFactor = factor);
                return g;
            }
            Part("Spine", 0, 1.35f, 0.6f, 0.5f, 1);
            Part("Head", 0, 1.75f, 0.3f, 0.3f, 2);
            Part("Hips", 0, 0.85f, 0.3f, 0.5f, 1);
            Part("LegL", -0.12f, 0.3f, 0.2f, 0.6f, 0.5f);
            Part("LegR", 0.12f, 0.3f, 0.2f, 0.6f, 0.5f);
            GameObject Limb(string n, float py)
            {
                // A trigger placed one unit in front of the person, at height py.
                var g = Obj(n, p, 0, py, 1);
                Add<AudioSource>(g);
                Add<TriggerBox>(g, t => t.punches = Clips("punch", 3));
                return g;
            }
            Add<People>(p, s =>
            {
                s.peopleType = type;
                s.peopleBody = body;
                s.legTriggerBox = Limb("LegTrigger", 0.4f);
                s.handTriggerBox = Limb("HandTrigger", 1.4f);
                s.revolver = Obj("Revolver", p, 0.3f, 1.3f, 0.5f);
                s.m4 = Obj("M4", p, 0.3f, 1.3f, 0.5f);
                // moneyPrefab is read when Person runs, so a person made before it is set keeps
                // the earlier value.
                s.money = moneyPrefab;
                s.screams = Clips("scream", 3);
                s.policeScreams = Clips("police", 3);
                s.shotRevolver = Clip("shotRevolver");
                s.shotM4 = Clip("shotM4");
            });
            return p;
        }
    }
}
