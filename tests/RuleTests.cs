/*
 * Checks the rules behind the jobs: budget and refunds, how each unit picks its target, the
 * damage, healing and splash of each attack type, death, the result panels and saved progress,
 * level wrapping, the start of the fight, and pausing. Most tests drive the game through Play's
 * commands. The combat tests instead call the Idle, Run and Attack state behaviours of a unit's
 * Animator directly, with a null animator and a hand-set normalized time, so that one strike can
 * be measured alone. Teams and Strike are the helpers for that.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests
{
    // The team counts, after gathering the teams anew when asked.
    static (int, int) Teams(bool gather = false)
    {
        // Clear empties the team lists so that gathering again counts the units as they now stand;
        // without gather, the counts are returned as last gathered, such as (0, 0) before any
        // fight.
        if (gather)
        {
            MonsterManager.Instance.Clear();
            MonsterManager.Instance.GetRedTeam();
            MonsterManager.Instance.GetBlueTeam();
        }
        return (MonsterManager.Instance.GetRedCount(), MonsterManager.Instance.GetBlueCount());
    }

    // Budget
    [Fact]
    public void AUnitThatCostsMoreThanIsLeftIsRefusedAndTheTipShowsForTwoSeconds()
    {
        Play.Open();
        // Unit9 takes all 20 of Level 1's budget, so the Unit1 tap is refused, the cost tip
        // appears and the budget reads 00.
        string screen = Play.Do("click Unit9", "tap 5 5", "click Unit1", "tap 6 6");
        Assert.Contains("Showing: Cost tip, Fight, Star1\n", screen);
        Assert.Contains("budget 00 ", screen);
        Assert.Single(Play.Units("Red"));
        // The tip is still showing after 1.9 seconds and is gone by 2.1.
        Assert.Contains("Cost tip", Play.Do("wait 1.9"));
        Assert.DoesNotContain("Cost tip", Play.Do("wait 0.2"));
    }

    [Fact]
    public void UndoRefundsAShootUnitsCostReadFromItsSecondChild()
    {
        Play.Open(9);
        // Unit5 costs 15, so 60 drops to 45 and A restores 60.
        Assert.Contains("budget 45 ", Play.Do("click Unit5", "tap 5 5"));
        Assert.Contains("budget 60 ", Play.Do("key A"));
        Assert.Empty(Play.Units("Red"));
    }

    // Targeting, through the Idle and Run states
    [Fact]
    public void UnitsTargetTheNearestEnemyTheFarthestForRangedAndTheWeakestNonHealerAllyForHealers()
    {
        Play.Open(9);
        // Red gets a Soldier at (30, 8), a ranged Unit3 at (30, 9) and a healer Unit2 at (5, 5);
        // no target is set until the fight starts.
        Play.Do("click Unit1", "tap 30 8", "click Unit3", "tap 30 9", "click Unit2", "tap 5 5");
        Monster[] red = Play.Units("Red"), blue = Play.Units("Blue");
        Assert.All(red, m => Assert.Null(m.attackTarget));
        // At 40 and 10, red[0] and blue[2] become the weakest allies on their sides, so the
        // healers red[2] and blue[0] must pick them.
        red[0].monsterInfo.HP = 40;
        blue[2].monsterInfo.HP = 10;
        Play.Do("click Fight", "wait 0.02");
        Targets();
        // Entering Idle picks again, by the same rules.
        foreach (Monster m in red.Concat(blue))
        {
            // The target is cleared first, so Idle's entry has to choose it again.
            m.attackTarget = null;
            m.GetComponent<Animator>().GetBehaviours<Idle>()[0].OnStateEnter(null, new AnimatorStateInfo(), 0);
        }
        Targets();

        void Targets()
        {
            // red[0] and blue[1] take the nearest enemy, the ranged red[1] takes the farthest,
            // blue[5], and each healer takes its weakest non-healer ally.
            Assert.Equal(blue[0].gameObject, red[0].attackTarget);
            Assert.Equal(blue[5].gameObject, red[1].attackTarget);
            Assert.Equal(red[0].gameObject, red[2].attackTarget);
            Assert.Equal(red[2].gameObject, blue[1].attackTarget);
            Assert.Equal(blue[2].gameObject, blue[0].attackTarget);
        }
    }

    // Attacks, struck by the attacker's Attack state at its hit point
    static void Strike(Monster attacker, Monster target)
    {
        attacker.attackTarget = target.gameObject;
        Attack attack = attacker.GetComponent<Animator>().GetBehaviours<Attack>()[0];
        attack.OnStateEnter(null, new AnimatorStateInfo(), 0);
        // Entering the state and then one update at 0.5, the hit point, gives exactly one hit per
        // call, as the single-hit numbers in the tests below show.
        attack.OnStateUpdate(null, new AnimatorStateInfo { normalizedTime = 0.5f }, 0);
    }

    [Fact]
    public void AHealersNegativeAttackHealsWithinMaxHP()
    {
        Play.Open();
        Monster ally = Play.Units("Blue").Single(), healer = Play.Spawn(1, "Blue", 30, 8);
        Play.Do("wait 0.02");
        ally.monsterInfo.HP = 70;
        // Prefab 1 is the healer, spawned on Blue; its attack heals 15, so 70 becomes 85 and then
        // 100, and its effect plays at the healed unit.
        Strike(healer, ally);
        Assert.Equal(85, ally.monsterInfo.HP);
        Assert.Equal(ally.transform.position, healer.GetComponent<ParticleManager>().particleArray[0].transform.position);
        Strike(healer, ally);
        Assert.Equal(100, ally.monsterInfo.HP);
    }

    [Fact]
    public void Type3SplashesEnemiesNearTheAttackerButNotTheStruckUnit()
    {
        Play.Open();
        // The two runs are 20 apart along z, beyond the splash reach seen here, where a unit 10
        // away takes nothing.
        foreach ((string side, string enemy, float z) in new[] { ("Red", "Blue", 0f), ("Blue", "Red", 20f) })
        {
            Monster brute = Play.Spawn(3, side, 0, z);
            Monster struck = Play.Spawn(0, enemy, 1, z), near = Play.Spawn(0, enemy, 3, z), far = Play.Spawn(0, enemy, 10, z);
            Play.Do("wait 0.02");
            Teams(true);
            Strike(brute, struck);
            // With the brute at x 0, the struck unit at 1 takes only its 15 with no splash on top,
            // the enemy at 3 takes 6, and the one at 10 takes none.
            Assert.Equal((85f, 94f, 100f), (struck.monsterInfo.HP, near.monsterInfo.HP, far.monsterInfo.HP));
        }
    }

    [Fact]
    public void Types4And5SplashTheStruckUnitsTeammatesNearIt()
    {
        Play.Open();
        foreach ((int kind, string side, string enemy, float z) in new[] { (4, "Red", "Blue", 0f), (5, "Blue", "Red", 20f) })
        {
            GameObject shooter = Object.Instantiate(Player.buttonManager.prefab[kind], new Vector3(0, 0, z), Quaternion.identity);
            // A shoot prefab may keep its Monster on its second child rather than its root, and
            // the side's tag goes on whichever object holds it.
            Monster attacker = shooter.GetComponent<Monster>() ?? shooter.transform.GetChild(1).GetComponent<Monster>();
            attacker.gameObject.tag = side;
            Monster struck = Play.Spawn(0, enemy, 20, z), near = Play.Spawn(0, enemy, 22, z), far = Play.Spawn(0, enemy, 27, z);
            Play.Do("wait 0.02");
            Teams(true);
            Strike(attacker, struck);
            float hit = attacker.monsterInfo.Attack;
            // Around the struck unit at x 20, the teammate 2 away loses 8 and the one 7 away loses
            // nothing, while the struck unit loses the attacker's own Attack.
            Assert.Equal((100 - hit, 92f, 100f), (struck.monsterInfo.HP, near.monsterInfo.HP, far.monsterInfo.HP));
            ParticleSystem[] effects = attacker.GetComponent<ParticleManager>().particleArray;
            Assert.True(effects[0].isPlaying && effects[1].isPlaying);
            // Both effects play, but the first is moved onto the struck unit only for type 4.
            Assert.Equal(kind == 4, effects[0].transform.position == struck.transform.position);
        }
    }

    [Fact]
    public void Type6DealsABonusAtHalfHealthOrLessAndHealsTheAttackerWithinItsMaxHP()
    {
        Play.Open();
        Monster berserker = Play.Spawn(6, "Red", 30, 8), struck = Play.Units("Blue").Single();
        Play.Do("wait 0.02");
        // From HP 100 the berserker deals 16 and gains 8 (108). Against a unit at 50, half health,
        // it deals 24 and reaches 116. The third strike would give 124 but stops at the maximum of
        // 120.
        berserker.monsterInfo.HP = 100;
        Strike(berserker, struck);
        Assert.Equal((84f, 108f), (struck.monsterInfo.HP, berserker.monsterInfo.HP));
        struck.monsterInfo.HP = 50;
        Strike(berserker, struck);
        Assert.Equal((26f, 116f), (struck.monsterInfo.HP, berserker.monsterInfo.HP));
        Strike(berserker, struck);
        Assert.Equal(120, berserker.monsterInfo.HP);
    }

    // Death
    [Fact]
    public void AUnitAtHP0GoesToDeathFromIdleAndRunWithItsTargetInRange()
    {
        Play.Open();
        Play.Do("click Unit1", "tap 33 8", "tap 33 9", "click Fight");
        Monster[] red = Play.Units("Red");
        foreach (Monster m in red)
        {
            m.monsterInfo.HP = 0;
            m.attackTarget = Play.Units("Blue").Single().gameObject;
        }
        // Both Soldiers have HP 0 and a target, so one Idle update at 0.5 and one Run update must
        // each lead to Death.
        red[0].GetComponent<Animator>().GetBehaviours<Idle>()[0].OnStateUpdate(null, new AnimatorStateInfo { normalizedTime = 0.5f }, 0);
        red[1].GetComponent<Animator>().GetBehaviours<Run>()[0].OnStateUpdate(null, new AnimatorStateInfo(), 0);
        Play.Do("wait 0.02");
        Assert.All(red, m => Assert.IsType<Death>(m.GetComponent<Animator>().state));
    }

    // Result
    [Fact]
    public void DefeatShowsWhenThePlayersUnitsAreGoneAlsoWhenBothSidesAre()
    {
        Play.Open();
        Play.Do("click Unit5", "tap 10 10", "click Fight");
        Play.Kill("Red");
        // Once the shoot unit from Unit5 is dead, the Defeat panel appears within 1.1 seconds and
        // nothing tagged Shoot is left.
        Assert.Contains("Defeat panel", Play.Do("wait 1.1"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Shoot"));
        Play.Do("click Reset", "click Unit1", "tap 10 10", "click Fight");
        Play.Kill("Red");
        Play.Kill("Blue");
        // When both sides die at once, Defeat shows rather than Victory, and progress stays at -1.
        string screen = Play.Do("wait 0.1");
        Assert.Contains("Defeat panel", screen);
        Assert.DoesNotContain("Victory", screen);
        Assert.Equal("-1", FileSave.Read());
    }

    [Fact]
    public void VictoryOnAnEarlierLevelKeepsTheSavedProgress()
    {
        Play.Open(5);
        // With 5 saved, Level 7 opens; clearing the earlier Level 3 leaves the file at 5 rather
        // than lowering it.
        Play.Do("click Menu", "click Levels", "click Level3", "click Unit1", "tap 10 10", "click Fight");
        Play.Kill("Blue");
        Assert.Contains("Victory panel", Play.Do("wait 0.1"));
        Assert.Equal("5", FileSave.Read());
    }

    // Levels
    [Fact]
    public void NextLevelWrapsToTheFirstAfterTheTwentieth()
    {
        Play.Open(18);
        // With 18 saved, Level 20 opens; clearing it saves 19, and Next wraps to Level 1 with its
        // budget of 20.
        Play.Do("click Unit1", "tap 10 10", "click Fight");
        Play.Kill("Blue");
        Play.Do("wait 0.1");
        Assert.Equal("19", FileSave.Read());
        Assert.Contains("Level 1  budget 20 ", Play.Do("click Next"));
    }

    [Fact]
    public void LevelSelectMarksEveryLevelClearedOnceTheLastIsSaved()
    {
        Play.Open(19);
        // With 19 saved, all twenty levels read Cleared and Level20 still loads.
        Assert.Contains("Levels: " + string.Join(" ", Enumerable.Repeat("Cleared", 20)) + "\n", Play.Do("click Menu", "click Levels"));
        Assert.Contains("Level 20 ", Play.Do("click Level20"));
    }

    // Fight start
    [Fact]
    public void TheFightDoesNotStartWithoutAUnitOfThePlayers()
    {
        Play.Open();
        // Without a red unit, Fight changes nothing: its button stays, Blue stays Idle and no team
        // is gathered.
        string screen = Play.Do("click Fight", "wait 1");
        Assert.Contains("Showing: Fight\n", screen);
        Assert.Contains(" Blue Idle ", screen);
        Assert.Equal((0, 0), Teams());
    }

    [Fact]
    public void AutoGathersTheTeamsAlreadyInTheSceneAtStart()
    {
        Play.Open();
        Play.Do("click Unit1", "tap 10 10");
        // A GameStart with Auto set, added after a unit is placed, gathers both teams after a 0.02
        // wait without the Fight button being clicked.
        new GameObject("Auto").AddComponent<GameStart>().Auto = true;
        Play.Do("wait 0.02");
        Assert.Equal((1, 1), Teams());
    }

    // Menu
    [Fact]
    public void PauseStopsUnitsAndTimeBasedEffects()
    {
        Play.Open();
        string paused = Play.Do("click Unit1", "tap 10 10", "click Fight", "wait 0.5", "click Menu");
        // While paused, a second of waiting leaves the whole screen text unchanged, unit states
        // and positions included; after Resume, a tenth of a second changes it.
        Assert.Equal(paused, Play.Do("wait 1"));
        Assert.NotEqual(paused, Play.Do("click Resume", "wait 0.1"));
    }
}
