using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests
{
    static (int, int) Teams() => (MonsterManager.Instance.GetRedCount(), MonsterManager.Instance.GetBlueCount());

    // Budget
    [Fact]
    public void AUnitThatCostsMoreThanIsLeftIsRefusedAndTheTipShowsForTwoSeconds()
    {
        Play.Open();
        string screen = Play.Do("click Unit9", "tap 5 5", "click Unit1", "tap 6 6");
        Assert.Contains("Showing: Cost tip, Fight, Star1\n", screen);
        Assert.Contains("budget 00 ", screen);
        Assert.Single(Play.Units("Red"));
        Assert.Contains("Cost tip", Play.Do("wait 1.9"));
        Assert.DoesNotContain("Cost tip", Play.Do("wait 0.2"));
    }

    [Fact]
    public void UndoRefundsAShootUnitsCostReadFromItsSecondChild()
    {
        Play.Open(9);
        Assert.Contains("budget 45 ", Play.Do("click Unit5", "tap 5 5"));
        Assert.Contains("budget 60 ", Play.Do("key A"));
        Assert.Empty(Play.Units("Red"));
    }

    // Targeting
    [Fact]
    public void UnitsTargetTheNearestEnemyTheFarthestForRangedAndTheWeakestNonHealerAllyForHealers()
    {
        Play.Open();
        Monster soldier = Play.Spawn(0, "Red", 0, 0), archer = Play.Spawn(2, "Red", 0, 0);
        Monster healer = Play.Spawn(1, "Red", 0, 0), hurtHealer = Play.Spawn(1, "Red", 0, 0);
        Monster near = Play.Spawn(0, "Blue", 5, 0);
        soldier.monsterInfo.HP = 40;
        hurtHealer.monsterInfo.HP = 10;
        Assert.Null(soldier.FindShortDistance());
        MonsterManager.Instance.GetRedTeam();
        MonsterManager.Instance.GetBlueTeam();
        Assert.Equal(near.gameObject, soldier.FindShortDistance());
        Assert.Equal(Play.Units("Blue").Single(m => m != near).gameObject, archer.FindLongDistance());
        healer.FindCureMonster();
        Assert.Equal(soldier.gameObject, healer.attackTarget);
    }

    // Attacks
    [Fact]
    public void HealingIsCappedAtMaxHP()
    {
        Play.Open();
        Monster m = Play.Units("Blue").Single();
        m.monsterInfo.HP = 90;
        m.gameObject.SendMessage("ReduceBlood", -20f);
        Assert.Equal(100, m.monsterInfo.HP);
        m.gameObject.SendMessage("ReduceBlood", 30f);
        Assert.Equal(70, m.monsterInfo.HP);
    }

    [Fact]
    public void Type3SplashesEnemiesNearTheAttackerButNotTheStruckUnit()
    {
        Play.Open();
        Monster brute = Play.Spawn(3, "Red", 0, 0);
        Monster struck = Play.Spawn(0, "Blue", 1, 0), near = Play.Spawn(0, "Blue", 3, 0), far = Play.Spawn(0, "Blue", 10, 0);
        MonsterManager.Instance.GetBlueTeam();
        struck.gameObject.SendMessage("ReduceOwnBlood", brute);
        Assert.Equal((85f, 94f, 100f), (struck.monsterInfo.HP, near.monsterInfo.HP, far.monsterInfo.HP));
    }

    [Fact]
    public void Types4And5SplashTheStruckUnitsTeammatesNearIt()
    {
        Play.Open();
        Monster mage = Play.Spawn(5, "Red", 0, 0);
        Monster struck = Play.Spawn(0, "Blue", 20, 0), near = Play.Spawn(0, "Blue", 22, 0), far = Play.Spawn(0, "Blue", 27, 0);
        MonsterManager.Instance.GetBlueTeam();
        struck.gameObject.SendMessage("ReduceEnemyBlood", mage);
        Assert.Equal((82f, 92f, 100f), (struck.monsterInfo.HP, near.monsterInfo.HP, far.monsterInfo.HP));
    }

    [Fact]
    public void Type6DealsABonusAtHalfHealthOrLessAndHealsTheAttackerWithinItsMaxHP()
    {
        Play.Open();
        Monster berserker = Play.Spawn(6, "Red", 0, 0), struck = Play.Units("Blue").Single();
        berserker.monsterInfo.HP = 100;
        struck.gameObject.SendMessage("ReduceAndCreate", berserker);
        Assert.Equal((84f, 108f), (struck.monsterInfo.HP, berserker.monsterInfo.HP));
        struck.monsterInfo.HP = 50;
        struck.gameObject.SendMessage("ReduceAndCreate", berserker);
        Assert.Equal((26f, 116f), (struck.monsterInfo.HP, berserker.monsterInfo.HP));
        struck.gameObject.SendMessage("ReduceAndCreate", berserker);
        Assert.Equal(120, berserker.monsterInfo.HP);
    }

    // Result
    [Fact]
    public void DefeatShowsWhenThePlayersUnitsAreGoneAlsoWhenBothSidesAre()
    {
        Play.Open();
        Play.Do("click Unit1", "tap 10 10", "click Fight");
        Play.Kill("Red");
        Assert.Contains("Defeat panel", Play.Do("wait 0.1"));
        Play.Do("click Reset", "click Unit1", "tap 10 10", "click Fight");
        Play.Kill("Red");
        Play.Kill("Blue");
        string screen = Play.Do("wait 0.1");
        Assert.Contains("Defeat panel", screen);
        Assert.DoesNotContain("Victory", screen);
        Assert.Equal("-1", FileSave.Read());
    }

    [Fact]
    public void VictoryOnAnEarlierLevelKeepsTheSavedProgress()
    {
        Play.Open(5);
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
        Assert.Contains("Levels: " + string.Join(" ", Enumerable.Repeat("Cleared", 20)) + "\n", Play.Do("click Menu", "click Levels"));
        Assert.Contains("Level 20 ", Play.Do("click Level20"));
    }

    // Fight start
    [Fact]
    public void TheFightDoesNotStartWithoutAUnitOfThePlayers()
    {
        Play.Open();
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
        Assert.Equal(paused, Play.Do("wait 1"));
        Assert.NotEqual(paused, Play.Do("click Resume", "wait 0.1"));
    }
}
