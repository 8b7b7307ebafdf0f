// People, spawn points, dialogue, arena, duel arena, wanted level and cops.
using System.Linq;
using System.Reflection;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PeopleTests : GameTest
{
    /// <summary>
    /// Every scene object with a People component, found again on each call so new spawns and
    /// removals are counted.
    /// </summary>
    static GameObject[] Persons => Engine.SceneObjects().Where(g => g.GetComponent<People>() != null).ToArray();
    /// <summary>
    /// Single throws unless exactly one person stands within 1 unit of the point.
    /// </summary>
    static GameObject Near(string point) => Persons.Single(g => Vector3.Distance(g.transform.position, Obj(point).transform.position) < 1);
    string Punch(string name) => Run("goto " + name, "look " + name, "press Mouse0");
    void Kill(string name)
    {
        // Punches at most 15 times and stops early once the target is dead, then asserts the
        // death.
        for (int i = 0; i < 15 && !Get<People>(name).isDead; i++) Punch(name);
        Assert.True(Get<People>(name).isDead);
    }
    /// <summary>
    /// wantedPoints is private, so it is set through reflection on the PlayerParams of the current
    /// scene.
    /// </summary>
    static void WantedPoints(int points) => typeof(PlayerParams).GetField("wantedPoints", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Params, points);
    /// <summary>
    /// Walks up, looks, presses E, and then clicks each named button on Scripts in order.
    /// </summary>
    string Dialogue(string who, params string[] buttons) =>
        Run(new[] { "goto " + who, "look " + who, "press E" }.Concat(buttons.Select(b => "click Scripts " + b)).ToArray());

    [Fact]
    public void CiviliansFleeFightersHitBackTheDeadLieUntilRemovedAndTheKnockedDownStandUp()
    {
        Start();
        // 0 + 1 selects the bare hands.
        Run("scroll 1");
        Assert.Contains("Stranger: scream", Punch("Stranger"));
        Vector3 from = Obj("Stranger").transform.position;
        Run("wait 1");
        // Within one second the civilian has run more than 4 units away.
        Assert.True(Vector3.Distance(from, Obj("Stranger").transform.position) > 4);
        Assert.Equal("Run", Get<Animator>("Stranger").state);

        float health = Params.playerHealth;
        // The brawler answers either with a punch from a leg or hand trigger or with a shot, and
        // either one costs the player health.
        Assert.Matches("(Leg|Hand)Trigger: punch|Brawler: shot", Punch("Brawler") + Run("wait 0.5"));
        Assert.True(Params.playerHealth < health);
        Assert.Same(Obj("Player"), Get<People>("Brawler").destObj);

        // A dead body loses its tag, animator and collider, and all of its rigidbodies go loose as
        // a ragdoll.
        Kill("Brawler");
        var body = Obj("Brawler");
        Assert.Equal("Untagged", body.tag);
        Assert.False(body.GetComponent<Animator>().enabled);
        Assert.False(body.GetComponent<Collider>().enabled);
        Assert.All(body.GetComponentsInChildren<Rigidbody>(), r => Assert.False(r.isKinematic));
        // The body is still there 34 seconds after the kill and gone by 35.1.
        Run("wait 34");
        Assert.NotNull(Obj("Brawler"));
        Run("wait 1.1");
        Assert.Null(Obj("Brawler"));

        Use("DoorTrigger");
        Run("hold S 5");
        // Pedestrian is knocked down into a ragdoll. Within 1.5 seconds it stands again, idle,
        // with its rigidbodies kinematic again.
        Assert.True(Get<RagdollHelper>("Pedestrian").ragdolled);
        Assert.False(Obj("Pedestrian").GetComponentInChildren<Rigidbody>().isKinematic);
        Run("wait 1.5");
        Assert.False(Get<RagdollHelper>("Pedestrian").ragdolled);
        Assert.True(Obj("Pedestrian").GetComponentInChildren<Rigidbody>().isKinematic);
        Assert.Equal("Idle", Get<Animator>("Pedestrian").state);
    }

    [Fact]
    public void WalkersIdleAtANodeThenWalkOn()
    {
        Start();
        Run("goto Node3", "wait 0.1");
        var walker = Near("SpawnWalk").GetComponent<People>();
        var agent = walker.GetComponent<NavMeshAgent>();
        Assert.Equal("Walk", walker.GetComponent<Animator>().state);
        // Placing the walker on its destination node makes it stop and idle. Within at most 30
        // seconds it moves on by more than 2 units.
        walker.transform.position = walker.destObj.transform.position;
        Run("wait 0.1");
        Assert.True(agent.isStopped);
        Assert.Equal("Idle", walker.GetComponent<Animator>().state);
        for (int i = 0; i < 30 && (agent.isStopped || Vector3.Distance(walker.transform.position, walker.destObj.transform.position) < 2); i++) Run("wait 1");
        Assert.False(agent.isStopped);
        Assert.Equal("Walk", walker.GetComponent<Animator>().state);
    }

    [Fact]
    public void PeopleFarFromThePlayerAreRemovedUnlessToldNotTo()
    {
        Start();
        // Far from the player, Stranger and Brawler are removed, but ArenaMaster is kept.
        Run("goto Tower");
        Assert.Null(Obj("Stranger"));
        Assert.Null(Obj("Brawler"));
        Assert.NotNull(Obj("ArenaMaster"));
    }

    [Fact]
    public void SpawnPointsPutPeopleWalkingStandingAndSitting()
    {
        Start();
        int before = Persons.Length;
        Run("goto Node3", "wait 0.1");
        // Arriving at the node adds exactly three people: one walking, one standing and one
        // sitting.
        Assert.Equal(before + 3, Persons.Length);
        var walker = Near("SpawnWalk");
        Assert.False(walker.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal("Idle", Near("SpawnStay").GetComponent<Animator>().state);
        Assert.Equal("Idle", Near("SpawnSit").GetComponent<Animator>().state);
        // A spawned walker is of type 1 or 2.
        Assert.InRange(walker.GetComponent<People>().peopleType, 1, 2);
        Run("wait 3");
        // Three seconds later no more people have been added, and the walker has gone more than 5
        // units from its spawn point.
        Assert.Equal(before + 3, Persons.Length);
        Assert.True(Vector3.Distance(walker.transform.position, Obj("SpawnWalk").transform.position) > 5);
    }

    [Fact]
    public void SpawnPointsStopAtTenButAPriorityPointSpawnsAgainOnceItsPersonIsGone()
    {
        Start();
        // Extra enemies are placed one unit apart on a line, which brings the count to 11, above
        // the cap of ten.
        for (int i = Persons.Length; i < 11; i++) Object.Instantiate(Scripts.GetComponent<Spawner>().enemy, new Vector3(-30 + i, 0, 20), Quaternion.identity);
        Run("goto Node3", "wait 1");
        // With 11 people present, the node adds nobody.
        Assert.Equal(11, Persons.Length);
        Run("goto Node7", "wait 1");
        var first = Near("SpawnPriority");
        Assert.Equal(11, Persons.Length);
        // Removing the person at the priority point makes that point spawn a new one within 0.1
        // seconds, bringing the count back to 11.
        Object.Destroy(first);
        Run("wait 0.1");
        Assert.NotSame(first, Near("SpawnPriority"));
        Assert.Equal(11, Persons.Length);
    }

    [Fact]
    public void DialogueOpensPausesChangesLinesAndCloses()
    {
        Start();
        Dialogue("Stranger");
        // An open dialogue stops time until it is closed.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Obj("PanelMain").activeInHierarchy);
        Assert.Contains("Hey!", Get<TMP_Text>("DialogText").text);
        Run("click Scripts ButtonInteresting");
        Assert.False(Obj("PanelMain").activeInHierarchy);
        Assert.True(Obj("PanelInteresting").activeInHierarchy);
        // The text must contain one of the interesting lines, whichever one was chosen.
        Assert.Contains(Get<Dialogue>("Scripts").dlgInteresting, l => Get<TMP_Text>("DialogText").text.Contains(l));
        Run("click Scripts CloseDialogue");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Obj("DialogueCanvas").active);
    }

    [Theory]
    [InlineData("ArenaMaster", "TypeArenaDialogue", "PanelArenaType", "DialogRegular")]
    [InlineData("DuelMaster", "TypeDuelDialogue", "PanelDuelType", "DialogArena")]
    public void EachQuestTypeOpensItsOwnDialogueAndShowsItsLines(string who, string button, string panel, string other)
    {
        Start();
        Assert.Contains("DialogArenaText: \"<b>Stranger:</b> Hey!", Dialogue(who));
        Assert.Contains("DialogArenaText: \"<b>Stranger:</b> What type?", Run("click Scripts " + button));
        Assert.True(Obj(panel).activeInHierarchy);
        Assert.False(Obj(other).active);
    }

    [Fact]
    public void ArenaLocksTheDoorFightsAndPaysLevelTimesFiftyThoughTheFirstDeadIsRemoved()
    {
        Start();
        // Seeding here fixes which spawn point each of the two enemies uses.
        Random.InitState(3); // the two enemies start at different spawn points
        Run("scroll 1");
        // Level 2 of the arena puts two enemies in, each with weapon 1 or 2.
        Dialogue("ArenaMaster", "TypeArenaDialogue", "ButtonArenaLevel2");
        Assert.Equal(Obj("ArenaSpawn").transform.position, Obj("Player").transform.position);
        // The player is placed at the arena spawn with the controller off until the horn five
        // seconds later.
        Assert.False(Get<CharacterController>("Player").enabled);
        Assert.Contains("ArenaDoor: doorClosed", Use("ArenaDoor"));
        var enemies = Get<Arena>("Arena").enemies;
        Assert.Equal(2, enemies.Length);
        Assert.All(enemies, e => Assert.InRange(e.GetComponent<People>().peopleWeapon, 1, 2));
        Assert.Contains("Scripts: horn", Run("wait 5"));
        Assert.True(Get<CharacterController>("Player").enabled);
        Assert.All(enemies, e => Assert.Same(Obj("Player"), e.GetComponent<People>().destObj));
        Kill("Fighter(Clone)");
        // After 35.1 seconds the first body has been removed, yet the door stays closed while one
        // fighter is alive.
        Run("wait 35.1");
        Assert.Single(Engine.SceneObjects(), g => g.name == "Fighter(Clone)");
        Assert.True(Get<Door>("ArenaDoor").isClosed);
        Kill("Fighter(Clone)");
        // The second kill is followed within 2.1 seconds by the horn and the door opening, and
        // then by the pay: level 2 times 50 = 100.
        Assert.Contains("Scripts: horn", Run("wait 2.1"));
        Assert.False(Get<Door>("ArenaDoor").isClosed);
        float money = Params.playerMoney;
        Assert.Contains("Scripts: coins", Run("wait 4"));
        Assert.Equal(money + 100, Params.playerMoney);
        // Arena kills leave the wanted level at 0.
        Assert.Equal(0, Params.wantedLevel);
    }

    [Fact]
    public void DuelWithSpectatorsWhistleAndOneSharpshooter()
    {
        Start();
        Run("scroll 1");
        // Level 2 of the duel brings one fighter armed with weapon 1, and the player cannot move
        // until the whistle.
        Dialogue("DuelMaster", "TypeDuelDialogue", "ButtonDuelLevel2");
        Assert.True(Obj("Spectators").activeInHierarchy);
        Assert.False(Get<FirstPersonController>("Player").enabled);
        Assert.True(Get<Door>("DuelDoor").isClosed);
        var enemy = Get<People>("Fighter(Clone)");
        Assert.Equal(1, enemy.peopleWeapon);
        Assert.Contains("DuelArena: whistle", Run("wait 5"));
        Assert.True(Get<FirstPersonController>("Player").enabled);
        float health = Params.playerHealth;
        Assert.Contains("Fighter(Clone): shotRevolver", Run("wait 3"));
        // Within 3 seconds of the whistle the fighter shoots, taking at least 115 health.
        Assert.True(Params.playerHealth <= health - 115);
        Kill("Fighter(Clone)");
        Run("wait 2.1");
        Assert.False(Get<Door>("DuelDoor").isClosed);
        float money = Params.playerMoney;
        // Winning the duel also pays 100.
        Run("wait 4");
        Assert.Equal(money + 100, Params.playerMoney);
    }

    [Fact]
    public void AKillInTownRaisesTheWantedLevelAndArmedCopsComeFromAfarGunDrawn()
    {
        Start();
        // 71 points plus 10 for the kill gives 81, which is wanted level 4.
        WantedPoints(71);
        Run("scroll 1");
        Kill("Brawler");
        Assert.Equal(4, Params.wantedLevel);
        Vector3 at = Obj("Player").transform.position;
        Run("wait 0.6");
        var cop = Persons.First(g => g.name == "Cop(Clone)").GetComponent<People>();
        float distance = Vector3.Distance(cop.transform.position, at);
        // The first cop appears 50 to 80 units from where the kill happened, with its revolver
        // drawn.
        Assert.InRange(distance, 50, 80);
        Assert.Equal(1, cop.peopleWeapon);
        Assert.True(cop.revolver.active);
        Run("wait 2");
        // In 2 seconds the cop closes the distance by more than 5 units, and within 4 more seconds
        // it calls out.
        Assert.True(Vector3.Distance(cop.transform.position, at) < distance - 5);
        Assert.Contains("Cop(Clone): police", Run("wait 2") + Run("wait 2"));
    }

    /// <summary>
    /// The kill adds 10 points. 0 + 10 gives level 1 with one cop, 15 + 10 gives level 2 with
    /// three, and 191 + 10 gives level 5 with twelve cops carrying weapon 2.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 1, 0)]
    [InlineData(15, 2, 3, 0)]
    [InlineData(191, 5, 12, 2)]
    public void AKillAddsTenWantedPointsAndCopsComeUpToTheLevelsCapArmedByIt(int points, int level, int cap, int weapon)
    {
        Start();
        WantedPoints(points);
        Run("scroll 1");
        Kill("Brawler");
        Assert.Equal(level, Params.wantedLevel);
        Run("goto Node6", "wait 2.5");
        var cops = Persons.Where(g => g.name == "Cop(Clone)").ToArray();
        Assert.Equal(cap, cops.Length);
        Assert.All(cops, c => Assert.Equal(weapon, c.GetComponent<People>().peopleWeapon));
    }
}
