// J10, J18-J22: people, spawn points, dialogue, arena, duel arena, wanted level and cops.
using System.Linq;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PeopleTests : GameTest
{
    static GameObject[] Persons => Engine.SceneObjects().Where(g => g.GetComponent<People>() != null).ToArray();
    static GameObject Near(string point) => Persons.Single(g => Vector3.Distance(g.transform.position, Obj(point).transform.position) < 1);
    string Punch(string name) => Run("goto " + name, "look " + name, "press Mouse0");
    void Kill(string name)
    {
        for (int i = 0; i < 15 && !Get<People>(name).isDead; i++) Punch(name);
        Assert.True(Get<People>(name).isDead);
    }
    static T Part<T>(string person, string part) => Obj(person).GetComponentsInChildren<T>().First(c => ((Component)(object)c).name == part);
    static void Shoot(GameObject person) => person.GetComponentInChildren<HitBox>().HitMe(1000, true, Obj("Player"));
    string Dialogue(string who, params string[] buttons) =>
        Run(new[] { "goto " + who, "look " + who, "press E" }.Concat(buttons.Select(b => "click Scripts " + b)).ToArray());

    [Fact]
    public void J18_CiviliansFleeFightersHitBackAndTheDeadLieUntilRemoved()
    {
        Start();
        Run("scroll 1");
        Assert.Contains("Stranger: scream", Punch("Stranger"));
        Vector3 from = Obj("Stranger").transform.position;
        Run("wait 1");
        Assert.True(Vector3.Distance(from, Obj("Stranger").transform.position) > 4);
        Assert.Equal("Run", Get<Animator>("Stranger").state);

        float health = Params.playerHealth;
        Assert.Matches("(Leg|Hand)Trigger: punch|Brawler: shot", Punch("Brawler") + Run("wait 0.5"));
        Assert.True(Params.playerHealth < health);
        Assert.Same(Obj("Player"), Get<People>("Brawler").destObj);

        Kill("Brawler");
        var body = Obj("Brawler");
        Assert.Equal("Untagged", body.tag);
        Assert.False(body.GetComponent<Animator>().enabled);
        Assert.False(body.GetComponent<Collider>().enabled);
        Assert.All(body.GetComponentsInChildren<Rigidbody>(), r => Assert.False(r.isKinematic));
        Run("wait 34");
        Assert.NotNull(Obj("Brawler"));
        Run("wait 1.1");
        Assert.Null(Obj("Brawler"));
    }

    [Fact]
    public void HitBoxesScaleTheHitAndADeathDropsMoneyOnce()
    {
        Start();
        Part<HitBox>("Stranger", "Spine").HitMe(50, false, Obj("Player"));
        Assert.False(Get<People>("Stranger").isDead);
        Random.InitState(14);
        Part<HitBox>("Brawler", "Head").HitMe(50, false, Obj("Player"));
        Assert.True(Get<People>("Brawler").isDead);
        var money = Engine.SceneObjects().Where(g => g.name == "Money(Clone)").ToArray();
        Assert.Equal(9, money.Length);
        Assert.All(money, m => Assert.Equal(2, m.transform.position.y));
        Shoot(Obj("Brawler"));
        Assert.Equal(9, Engine.SceneObjects().Count(g => g.name == "Money(Clone)"));
        Assert.Equal(1, Params.wantedLevel);
    }

    [Fact]
    public void WalkersIdleAtANodeThenWalkOn()
    {
        Start();
        Run("goto Node3", "wait 0.1");
        var walker = Near("SpawnWalk").GetComponent<People>();
        var agent = walker.GetComponent<NavMeshAgent>();
        Assert.Equal("Walk", walker.GetComponent<Animator>().state);
        walker.transform.position = walker.destObj.transform.position;
        Run("wait 0.1");
        Assert.True(agent.isStopped);
        Assert.Equal("Idle", walker.GetComponent<Animator>().state);
        for (int i = 0; i < 30 && (agent.isStopped || Vector3.Distance(walker.transform.position, walker.destObj.transform.position) < 2); i++) Run("wait 1");
        Assert.False(agent.isStopped);
        Assert.Equal("Walk", walker.GetComponent<Animator>().state);
    }

    [Fact]
    public void ACarKnocksAPersonDownAndTheyStandUpAgain()
    {
        Start();
        var car = new GameObject("TestCar") { tag = "Car" };
        car.AddComponent<BoxCollider>();
        car.AddComponent<Rigidbody>().isKinematic = true;
        car.transform.position = new Vector3(-10, 0.5f, 20);
        Run("wait 0.1");
        Assert.True(Get<RagdollHelper>("Stranger").ragdolled);
        Assert.False(Get<Animator>("Stranger").enabled);
        Assert.False(Part<Rigidbody>("Stranger", "Spine").isKinematic);
        Run("wait 1.5");
        Assert.False(Get<RagdollHelper>("Stranger").ragdolled);
        Assert.True(Get<Animator>("Stranger").enabled);
        Assert.True(Part<Rigidbody>("Stranger", "Spine").isKinematic);
        Assert.Equal("Idle", Get<Animator>("Stranger").state);
    }

    [Fact]
    public void PeopleFarFromThePlayerAreRemovedUnlessToldNotTo()
    {
        Start();
        Run("goto Tower");
        Assert.Null(Obj("Stranger"));
        Assert.Null(Obj("Brawler"));
        Assert.NotNull(Obj("ArenaMaster"));
    }

    [Fact]
    public void J19_SpawnPointsPutPeopleWalkingStandingAndSitting()
    {
        Start();
        int before = Persons.Length;
        Run("goto Node3", "wait 0.1");
        Assert.Equal(before + 3, Persons.Length);
        var walker = Near("SpawnWalk");
        Assert.False(walker.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal("Idle", Near("SpawnStay").GetComponent<Animator>().state);
        Assert.Equal("Idle", Near("SpawnSit").GetComponent<Animator>().state);
        Assert.InRange(walker.GetComponent<People>().peopleType, 1, 2);
        Run("wait 3");
        Assert.Equal(before + 3, Persons.Length);
        Assert.True(Vector3.Distance(walker.transform.position, Obj("SpawnWalk").transform.position) > 5);
    }

    [Fact]
    public void SpawnPointsStopAtTenButAPriorityPointSpawnsAgainOnceItsPersonIsGone()
    {
        Start();
        for (int i = Persons.Length; i < 11; i++) Object.Instantiate(Scripts.GetComponent<Spawner>().enemy, new Vector3(-30 + i, 0, 20), Quaternion.identity);
        Run("goto Node3", "wait 1");
        Assert.Equal(11, Persons.Length);
        Run("goto Node7", "wait 1");
        var first = Near("SpawnPriority");
        Assert.Equal(11, Persons.Length);
        Object.Destroy(first);
        Run("wait 0.1");
        Assert.NotSame(first, Near("SpawnPriority"));
        Assert.Equal(11, Persons.Length);
    }

    [Fact]
    public void J20_DialogueOpensPausesChangesLinesAndCloses()
    {
        Start();
        Dialogue("Stranger");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Obj("PanelMain").activeInHierarchy);
        Assert.Contains("Hey!", Get<TMP_Text>("DialogText").text);
        Run("click Scripts ButtonInteresting");
        Assert.False(Obj("PanelMain").activeInHierarchy);
        Assert.True(Obj("PanelInteresting").activeInHierarchy);
        Assert.Contains(Get<Dialogue>("Scripts").dlgInteresting, l => Get<TMP_Text>("DialogText").text.Contains(l));
        Run("click Scripts CloseDialogue");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Obj("DialogueCanvas").active);
    }

    [Theory]
    [InlineData("ArenaMaster", "TypeArenaDialogue", "PanelArenaType", "DialogRegular")]
    [InlineData("DuelMaster", "TypeDuelDialogue", "PanelDuelType", "DialogArena")]
    public void EachQuestTypeOpensItsOwnDialogueAndTheDeadOpenNone(string who, string button, string panel, string other)
    {
        Start();
        Dialogue(who, button);
        Assert.True(Obj(panel).activeInHierarchy);
        Assert.False(Obj(other).active);
        Run("click Scripts CloseDialogue");
        Shoot(Obj("Stranger"));
        Dialogue("Stranger");
        Get<People>("Stranger").OpenDialogue();
        Assert.False(Obj("DialogueCanvas").active);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void J21_ArenaLocksTheDoorFightsAndPaysLevelTimesFifty()
    {
        Start();
        Run("scroll 1");
        Dialogue("ArenaMaster", "TypeArenaDialogue", "ButtonArenaLevel1");
        Assert.Equal(Obj("ArenaSpawn").transform.position, Obj("Player").transform.position);
        Assert.False(Get<CharacterController>("Player").enabled);
        Assert.Contains("ArenaDoor: doorClosed", Run("goto ArenaDoor", "look ArenaDoor", "press E"));
        Assert.InRange(Get<People>("Fighter(Clone)").peopleWeapon, 1, 2);
        Assert.Contains("Scripts: horn", Run("wait 5"));
        Assert.True(Get<CharacterController>("Player").enabled);
        Assert.Same(Obj("Player"), Get<People>("Fighter(Clone)").destObj);
        Kill("Fighter(Clone)");
        Assert.Contains("Scripts: horn", Run("wait 2.1"));
        Assert.False(Get<Door>("ArenaDoor").isClosed);
        float money = Params.playerMoney;
        Assert.Contains("Scripts: coins", Run("wait 4"));
        Assert.Equal(money + 50, Params.playerMoney);
        Assert.Equal(0, Params.wantedLevel);
    }

    [Fact]
    public void ArenaSpawnsOneArmedEnemyPerLevelAndEndsWhenAllAreDead()
    {
        Start();
        Dialogue("ArenaMaster", "TypeArenaDialogue", "ButtonArenaLevel3");
        var enemies = Get<Arena>("Arena").enemies;
        Assert.Equal(3, enemies.Length);
        Assert.All(enemies, e => Assert.InRange(e.GetComponent<People>().peopleWeapon, 1, 2));
        Shoot(enemies[0]);
        Shoot(enemies[1]);
        Run("wait 6.1");
        Assert.True(Params.isArena);
        Assert.True(Get<Door>("ArenaDoor").isClosed);
        float money = Params.playerMoney;
        Shoot(enemies[2]);
        Run("wait 6.1");
        Assert.False(Params.isArena);
        Assert.Equal(money + 150, Params.playerMoney);
    }

    [Fact]
    public void J22_DuelWithSpectatorsWhistleAndOneSharpshooter()
    {
        Start();
        Run("scroll 1");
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
        Assert.True(Params.playerHealth <= health - 115);
        Kill("Fighter(Clone)");
        Run("wait 2.1");
        Assert.False(Get<Door>("DuelDoor").isClosed);
        float money = Params.playerMoney;
        Run("wait 4");
        Assert.Equal(money + 100, Params.playerMoney);
    }

    [Fact]
    public void J10_AKillInTownRaisesTheWantedLevelAndACopComesFromAfar()
    {
        Start();
        Run("scroll 1");
        Kill("Brawler");
        Assert.Equal(1, Params.wantedLevel);
        Vector3 at = Obj("Player").transform.position;
        Run("wait 0.6");
        var cop = Persons.Single(g => g.name == "Cop(Clone)");
        Assert.InRange(Vector3.Distance(cop.transform.position, at), 50, 80);
        Assert.Equal(0, cop.GetComponent<People>().peopleWeapon);
        float distance = Vector3.Distance(cop.transform.position, at);
        Run("wait 2");
        Assert.True(Vector3.Distance(cop.transform.position, at) < distance - 5);
        Assert.Contains("Cop(Clone): police", Run("wait 2") + Run("wait 2"));
    }

    [Theory]
    [InlineData(10, 1, 1)]
    [InlineData(25, 2, 3)]
    [InlineData(81, 4, 7)]
    [InlineData(201, 5, 12)]
    public void WantedPointsSetLevelAndCopCapButNotInAnArena(int points, int level, int cops)
    {
        Start();
        Params.isArena = true;
        Params.WantedUp(points);
        Assert.Equal(0, Params.wantedLevel);
        Params.isArena = false;
        Params.WantedUp(points);
        Assert.Equal(level, Params.wantedLevel);
        Assert.Equal(cops, Params.maxCops);
    }

    [Theory]
    [InlineData(25, 3, 0)]
    [InlineData(90, 7, 1)]
    [InlineData(210, 12, 2)]
    public void CopsComeUpToTheCapArmedByTheWantedLevel(int points, int cap, int weapon)
    {
        Start();
        Params.WantedUp(points);
        Run("goto Node6", "wait 2.5");
        var cops = Persons.Where(g => g.name == "Cop(Clone)").ToArray();
        Assert.Equal(cap, cops.Length);
        Assert.All(cops, c => Assert.Equal(weapon, c.GetComponent<People>().peopleWeapon));
    }
}
