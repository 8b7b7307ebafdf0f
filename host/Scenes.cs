// The scenes, built in code in place of Unity's scene files: MainMenu, Loading, and one level
// layout registered under every level name the scripts load. Each job's part of the level is
// built in a file of its own (partial methods below).
using System;
using System.Collections.Generic;
using Cinemachine;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Every name here is registered to the same Level builder, so loading any of them builds
        /// one identical layout from scratch.
        /// </summary>
        public static readonly string[] Levels =
        {
            "SmallTown", "ShipInterior", "Island", "SecretCorridor", "Forest", "TowerInterior", "PlaneInterior",
            "Bunker", "BigCity", "Laboratory", "Town_2", "CastleInterior"
        };

        /// <summary>
        /// Must run before a scene is loaded by name: Engine.RequestLoad logs an error and loads
        /// nothing for a name missing from Engine.scenes. Registering a name again replaces its
        /// builder.
        /// </summary>
        public static void Register()
        {
            Engine.Register("MainMenu", MainMenu);
            Engine.Register("Loading", Loading);
            foreach (var name in Levels) Engine.Register(name, Level);
            // The project's script execution order: the scripts that take E to get the player out
            // run before the camera's Toggler, so the E that gets the player in does not also get
            // them out.
            foreach (var t in new[] { typeof(Bath), typeof(DoorTrigger), typeof(Heli), typeof(MotorBoat) }) Engine.executionOrder[t] = -1;
            // The Input System hands the frame's input to StarterAssetsInputs before any script updates.
            Engine.executionOrder[typeof(StarterAssetsInputs)] = -2;
        }

        // ---- builders, as a scene file would set things ----

        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true)
        {
            // The parent is set before the position, so x, y and z are local to the parent; with
            // no parent they are world coordinates.
            var g = new GameObject(name);
            if (parent != null) g.transform.parent = parent.transform;
            g.transform.localPosition = new Vector3(x, y, z);
            if (tag != null) g.tag = tag;
            // During a scene build ActiveChanged does nothing, so an object made inactive here
            // sends no OnDisable. Engine.Wake later skips it, so its scripts get no Awake or
            // OnEnable until it is activated.
            g.active = active;
            return g;
        }

        public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
        {
            var c = g.AddComponent<T>();
            // set runs before the component is returned. In a scene build Attach sends no Awake,
            // so everything set here is in place when Awake arrives after the build.
            set?.Invoke(c);
            return c;
        }

        /// <summary>
        /// Obj first makes the object as a scene object; Engine.Prefab then marks it and its
        /// children as out of the scene, so finds and the frame loop skip it until Instantiate
        /// copies it.
        /// </summary>
        public static GameObject Prefab(string name) => Engine.Prefab(Obj(name));
        public static AudioClip Clip(string name) => new AudioClip(name);
        /// <summary>
        /// Names count from 1: Clips("doorOpen", 2) gives doorOpen1 and doorOpen2, and an n of 0
        /// gives an empty array.
        /// </summary>
        public static AudioClip[] Clips(string name, int n)
        {
            var clips = new AudioClip[n];
            for (int i = 0; i < n; i++) clips[i] = new AudioClip(name + (i + 1));
            return clips;
        }
        public static Sprite Icon(string name) => new Sprite(name);
        public static TMP_Text Tmp(string name, GameObject parent, string text = "", bool active = true) =>
            Add<TMP_Text>(Obj(name, parent, active: active), t => t.text = text);
        public static GameObject Img(string name, GameObject parent, Sprite sprite = null, bool active = true)
        {
            var g = Obj(name, parent, active: active);
            Add<Image>(g, i => i.sprite = sprite);
            return g;
        }
        /// <summary>
        /// The slider starts at its maximum, so VolumeSlider starts at 1 and MouseSlider at 5.
        /// </summary>
        public static GameObject Slider(string name, GameObject parent, float min, float max) =>
            Add<Slider>(Obj(name, parent), s => { s.minValue = min; s.maxValue = max; s.value = max; }).gameObject;
        public static GameObject Box(GameObject g, float sx = 1, float sy = 1, float sz = 1, bool trigger = false)
        {
            // Returns the object it was given, so calls can wrap Obj directly, as in Box(Obj(...),
            // 2, 1.5f, 4).
            Add<BoxCollider>(g, b => { b.size = new Vector3(sx, sy, sz); b.isTrigger = trigger; });
            return g;
        }
        /// <summary>The Door script as the level's doors have it, with its sound source and clips.</summary>
        public static Door AddDoor(GameObject g, Action<Door> set = null)
        {
            Add<AudioSource>(g);
            return Add<Door>(g, d =>
            {
                d.openYAngle = 90;
                d.doorOpen = Clips("doorOpen", 2); d.doorClose = Clips("doorClose", 2); d.doorCreak = Clips("doorCreak", 1);
                d.doorClosed = Clip("doorClosed"); d.doorKnock = Clip("doorKnock");
                // The caller's set runs after these defaults, so it can change any of them, as the
                // airship door does with isClosed.
                set?.Invoke(d);
            });
        }

        public static GameObject Button(string name, GameObject parent, string label)
        {
            var b = Obj(name, parent);
            Add<ButtonInteract>(b);
            // The label is a child named after the button with Label added, for example
            // NewGameButtonLabel.
            Tmp(name + "Label", b, label);
            return b;
        }

        // ---- MainMenu ----

        static void MainMenu()
        {
            var scripts = Obj("Scripts", tag: "Scripts");
            var canvas = Obj("MenuCanvas");
            var gui = Obj("GuiCanvas");
            var main = Obj("MainPanel", canvas);
            Add<TextBlink>(Tmp("Title", main, "SANDBOX").gameObject, t => { t.regular = new Material("regular"); t.glow = new Material("glow"); });
            Button("NewGameButton", main, "New game");
            Button("ContinueButton", main, "Continue");
            Button("OptionsButton", main, "Options");
            Button("ExitButton", main, "Exit");
            var items = new[] { Obj("ItemRevolver", main), Obj("ItemCar", main), Obj("ItemAirship", main) };
            // Substring(4) drops the Item prefix, so ItemRevolver is labelled Revolver, ItemCar is
            // labelled Car and ItemAirship is labelled Airship.
            for (int i = 0; i < items.Length; i++) Tmp(items[i].name + "Text", items[i], items[i].name.Substring(4));
            var options = Obj("OptionsPanel", canvas);
            var mm = Add<MainMenu>(scripts, m =>
            {
                m.guiCanvas = gui; m.menuCanvas = canvas; m.mainPanel = main; m.optionsPanel = options; m.menuItems = items;
                m.menuItemText = Tmp("MenuItemText", main);
            });
            // The options fields are set after the MainMenu is added; in a scene build its Awake
            // waits until the build ends, so they are in place by then.
            OptionsWidgets(mm, options);
            Add<Pause>(scripts);
        }

        /// <summary>
        /// Used by both the menu scene and the level's pause menu, so both options panels get the
        /// same widgets under the same names.
        /// </summary>
        static void OptionsWidgets(MainMenu m, GameObject options)
        {
            m.volumeSlider = Slider("VolumeSlider", options, 0, 1);
            m.mouseSlider = Slider("MouseSlider", options, 0.1f, 5);
            m.resText = Tmp("ResolutionText", options);
            m.qualityText = Tmp("QualityText", options);
            m.langText = Tmp("LanguageText", options, "English");
            Button("SaveButton", options, "Save");
            Button("BackButton", options, "Back");
        }

        // ---- Loading ----

        static void Loading()
        {
            var radiation = Img("Radiation", Obj("LoadingCanvas"), Icon("radiation"));
            Add<LoadLevel>(Obj("Loader"), l => l.radiation = radiation);
        }

        // ---- the level ----

        public static GameObject moneyPrefab, scripts, player, mainCamera, hud, arena, duelArena, tower, airship;
        /// <summary>
        /// Filled by Level with each hands object under its field name. It is cleared at the start
        /// of each build, so no entry points at an object destroyed by the previous load.
        /// </summary>
        public static readonly Dictionary<string, GameObject> hands = new Dictionary<string, GameObject>();

        /// <summary>
        /// The job methods at the end read the static fields set here (scripts, player, mainCamera,
        /// hud, arena, tower, airship), so they must stay after the code that sets them.
        /// </summary>
        static void Level()
        {
            hands.Clear();
            scripts = Obj("Scripts", tag: "Scripts");
            Add<AudioSource>(scripts);
            player = Obj("Player", x: 0, y: 0, z: -5, tag: "Player");
            player.layer = 2;
            Add<CharacterController>(player, c => c.center = new Vector3(0, 1, 0)); // feet at the position
            Add<StarterAssetsInputs>(player);
            // ~0 has every bit set, so the mask covers all layers.
            Add<BasicRigidBodyPush>(player, p => p.pushLayers = ~0);
            // The camera is a child of the player, 1.6 above its feet, so it moves with the
            // player.
            mainCamera = Obj("MainCamera", player, 0, 1.6f, 0, "MainCamera");
            Add<FirstPersonController>(player, c => c.CinemachineCameraTarget = mainCamera);
            Add<CinemachineFreeLook>(Obj("CarCamera", tag: "CarVCamera"));
            hud = Obj("HUD");
            var menuCanvas = Obj("MenuCanvas");
            var dialogueCanvas = Obj("DialogueCanvas");
            arena = Obj("Arena", x: 0, y: 0, z: 300);
            duelArena = Obj("DuelArena", x: 100, y: 0, z: 300);
            tower = Obj("Tower", x: -300, y: 0, z: 0);
            airship = Obj("Airship", x: -300, y: 30, z: 50);

            var spawns = new Dictionary<string, Transform>();
            string[] spawnNames =
            {
                "houseSpawn", "townToIslandSpawn", "townToCorridorSpawn", "townTaxiSpawn", "townTruckSpawn", "corridorToForestSpawn",
                "corridorToTownSpawn", "forestToCorridorSpawn", "forestToTowerSpawn", "towerToForestSpawn", "islandToShipSpawn",
                "islandToPlaneSpawn", "islandToBunkerSpawn", "bigCityTaxiSpawn", "bigCityToLabSpawn", "town2TruckSpawn", "town2ToCastleSpawn"
            };
            for (int i = 0; i < spawnNames.Length; i++)
            {
                // houseSpawn sits at (2, 0, 3). The others line up at z -20, 4 apart from x -26,
                // so index 1 is at -26 and index 16 at 34. Each spawn turns 15° more than the one
                // before, up to 240° for the last.
                var s = Obj(spawnNames[i], x: i == 0 ? 2 : 4 * i - 30, y: 0, z: i == 0 ? 3 : -20);
                s.transform.rotation = Quaternion.Euler(0, 15 * i, 0);
                spawns[spawnNames[i]] = s.transform;
            }

            var pp = Add<PlayerParams>(scripts, p =>
            {
                p.vCamGunShake = Obj("VCamGunShake", active: false);
                p.vCamExplShake = Obj("VCamExplShake", active: false);
                p.vCamHitShake = Obj("VCamHitShake", active: false);
                p.volumeDeath = Obj("VolumeDeath", active: false);
                p.tower = tower; p.airship = airship;
                p.healthLine = Img("HealthLine", hud).GetComponent<Image>();
                p.moneyText = Tmp("MoneyText", hud);
                p.coins = Clip("coins"); p.fall = Clips("fall", 3);
                p.wobbleNoise = new NoiseSettings { name = "wobble" };
                // Each public PlayerParams field whose name matches a spawn name gets that spawn's
                // transform. A spawn with no matching field stays unused, and renaming a field
                // quietly leaves it unset.
                foreach (var f in typeof(PlayerParams).GetFields())
                    if (spawns.TryGetValue(f.Name, out var t)) f.SetValue(p, t);
            });

            var w = Add<Weapons>(scripts, x =>
            {
                x.gunSprite = Img("GunIcon", hud).GetComponent<Image>();
                x.ammoText = Tmp("AmmoText", hud);
            });
            string[] handNames =
            {
                "hands", "handsRevolver", "handsAK", "handsShotgun", "handsKnife", "handsPistol", "handsGrenade", "handsOldKey", "handsBall",
                "handsM4", "handsBigRevolver", "handsAR15", "handsSniperRifle", "handsTommyGun", "handsDynamite", "handsBasketballBall",
                "handsJerrycan", "handsMilk"
            };
            foreach (var n in handNames)
            {
                // Every hands object sits at the same spot: 0.2 right, 0.2 down and 0.4 ahead of
                // the camera.
                var h = Obj(n, mainCamera, 0.2f, -0.2f, 0.4f);
                Add<Animator>(h);
                Add<AudioSource>(h);
                // GetField gives null when Weapons has no public field of that name, and SetValue
                // then throws, so each handNames entry must match a Weapons field.
                typeof(Weapons).GetField(n).SetValue(w, h);
                hands[n] = h;
            }
            // Every Sprite field of Weapons gets an icon named after the field, so a new Sprite
            // field is filled without being listed.
            foreach (var f in typeof(Weapons).GetFields())
                if (f.FieldType == typeof(Sprite)) f.SetValue(w, Icon(f.Name));
            foreach (var n in new[] { "handsRevolver", "handsAK", "handsShotgun", "handsPistol", "handsM4", "handsBigRevolver", "handsAR15", "handsSniperRifle", "handsTommyGun" })
                Add<Gun>(hands[n], g =>
                {
                    g.isAutomatic = n == "handsAK" || n == "handsM4" || n == "handsAR15" || n == "handsTommyGun";
                    g.isSniper = n == "handsSniperRifle";
                    // Automatic guns hold 30, the shotgun 6 and the others 7, and the reserve is
                    // five magazines: the AK has 30 and 150, the shotgun 6 and 30, the revolver 7
                    // and 35.
                    g.ammoNowMax = g.isAutomatic ? 30 : n == "handsShotgun" ? 6 : 7;
                    g.ammoAllMax = g.ammoNowMax * 5;
                    // Power is 100 for the sniper, 20 for automatic guns and 30 for the rest. The
                    // sniper is not automatic, so its magazine is 7 and its reserve 35.
                    g.gunPower = g.isSniper ? 100 : g.isAutomatic ? 20 : 30;
                    g.ammoText = w.ammoText;
                    // Each AudioClip field of Gun gets a clip named after the field.
                    foreach (var f in typeof(Gun).GetFields()) if (f.FieldType == typeof(AudioClip)) f.SetValue(g, Clip(f.Name));
                });
            Add<Hand>(hands["hands"], h => { h.damage = 10; h.slap = Clip("slap"); h.attack = Clip("attack"); });
            Add<Hand>(hands["handsKnife"], h => { h.damage = 30; h.isKnife = true; h.slap = Clip("slap"); h.attack = Clip("knife"); });
            foreach (var n in new[] { "handsGrenade", "handsBall", "handsDynamite", "handsBasketballBall", "handsMilk" })
                Add<HandsBall>(hands[n], b =>
                {
                    // Only the grenade and the dynamite count as grenades; the ball, basketball
                    // and milk get isGrenade false.
                    b.isGrenade = n == "handsGrenade" || n == "handsDynamite";
                    b.ammoText = w.ammoText;
                    b.handsToy = Obj(n + "Toy", hands[n]);
                    Add<Renderer>(b.handsToy);
                });
            Add<HandsGas>(hands["handsJerrycan"], g => { g.gasPos = Obj("GasPos", hands["handsJerrycan"], 0, 0, 0.5f).transform; g.jet = Clip("jet"); });
            Add<OldKey>(hands["handsOldKey"], k => k.unlockDoor = Clip("unlockDoor"));

            var save = Add<Save>(scripts, s =>
            {
                s.objText = Tmp("FlowersText", hud);
                s.rareText = Tmp("RareText", hud);
                s.cardsText = Tmp("CardsText", hud, active: false);
            });
            Add<ChangeLevel>(scripts);
            Add<GunTrader>(scripts);
            Add<Pause>(scripts);
            var dialogue = Add<Dialogue>(scripts, d =>
            {
                d.guiCanvas = hud; d.dialogueCanvas = dialogueCanvas;
                d.dialogRegular = Obj("DialogRegular", dialogueCanvas);
                d.dialogArena = Obj("DialogArena", dialogueCanvas);
                d.dialogDuel = Obj("DialogDuel", dialogueCanvas);
                d.panelMain = Obj("PanelMain", d.dialogRegular);
                d.panelInteresting = Obj("PanelInteresting", d.dialogRegular);
                d.dialogText = Tmp("DialogText", d.dialogRegular);
                d.panelArenaMain = Obj("PanelArenaMain", d.dialogArena);
                d.panelArenaType = Obj("PanelArenaType", d.dialogArena);
                d.dialogArenaText = Tmp("DialogArenaText", dialogueCanvas); // the arena and duel panels both write it
                d.panelDuelMain = Obj("PanelDuelMain", d.dialogDuel);
                d.panelDuelType = Obj("PanelDuelType", d.dialogDuel);
                d.arena = arena; d.duelArena = duelArena;
            });
            var main = Obj("MainPanel", menuCanvas);
            Button("BackToGameButton", main, "Back to game");
            Button("ToMainMenuButton", main, "Main menu");
            Button("OptionsButton", main, "Options");
            Button("ExitButton", main, "Exit");
            var options = Obj("OptionsPanel", menuCanvas);
            var mm = Add<MainMenu>(scripts, m =>
            {
                m.player = player; m.guiCanvas = hud; m.menuCanvas = menuCanvas; m.mainCamera = mainCamera;
                m.mainPanel = main; m.optionsPanel = options; m.playMenuVolume = Obj("PlayMenuVolume", active: false);
                // The level's menu has no menu items, unlike the menu scene's three.
                m.menuItems = new GameObject[0];
            });
            OptionsWidgets(mm, options);
            Add<Crosshair>(scripts, c => c.dot = Img("Dot", hud, Icon("dot")));
            Add<Spawner>(scripts);
            Add<BirdsSpawner>(scripts);

            moneyPrefab = Prefab("Money");
            // The tag, collider, body and Money script are added after Prefab. Attach sends
            // nothing to an object out of the scene, so this original never wakes and only its
            // Instantiate copies do.
            moneyPrefab.tag = "Money";
            Box(moneyPrefab, 0.3f, 0.1f, 0.3f);
            Add<Rigidbody>(moneyPrefab, r => r.isKinematic = true); // no gravity here: it stays where it is dropped
            Add<Money>(moneyPrefab);

            // VehicleJobs reads the BirdsSpawner added above and the hud, tower and airship
            // fields, so the jobs must stay after them.
            Camera();
            PlayerJobs();
            CombatJobs();
            PeopleJobs();
            PropJobs();
            VehicleJobs();
        }

        /// <summary>The main camera's scripts: interaction, drag, walk cameras, fall.</summary>
        static void Camera()
        {
            Add<Toggler>(mainCamera, t => t.interactSprite = Img("InteractIcon", hud, Icon("interact"), false));
            // The drag joint sits 1.5 ahead of the camera and moves with it as its child.
            var joint = Obj("DragJoint", mainCamera, 0, 0, 1.5f);
            Add<SpringJoint>(joint);
            Add<HingeJoint>(joint);
            Add<DragRigidbody>(mainCamera, d => d.joint = joint);
            Add<CamMoving>(mainCamera, c =>
            {
                c.vCamIdle = Obj("VCamIdle", mainCamera);
                c.vCamWalk = Obj("VCamWalk", mainCamera, active: false);
                c.vCamRun = Obj("VCamRun", mainCamera, active: false);
                c.steps = Clips("step", 3);
            });
            Add<PlayerFall>(mainCamera);
            Add<CinemachineBrain>(mainCamera);
            Box(mainCamera, 0.3f, 0.3f, 0.3f, true);
            // The camera carries a trigger box on a kinematic body, so it has a collider that
            // follows the player without being moved by forces.
            Add<Rigidbody>(mainCamera, r => r.isKinematic = true);
            Add<AudioSource>(mainCamera);
        }

        static partial void PlayerJobs();
        static partial void CombatJobs();
        static partial void PeopleJobs();
        static partial void PropJobs();
        static partial void VehicleJobs();
    }
}
