/*
 * Plays levels through Host with a booster list, scripted button clicks and an optional finish,
 * then checks the popups shown, the shooter queue, coins, saved scores and the level scene
 * settings. Some tests call CombatHistory, LevelManager and the star count directly. Parallel runs
 * are off because singletons, PlayerPrefs and the data path are shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using SolneDex;
using SolneDex.Bubble.Audio;
using SolneDex.Bubble.Data;
using SolneDex.Bubble.Level;
using SolneDex.Bubble.Play;
using SolneDex.Scene;
using SolneDex.UI;
using static SolneDex.UI.UIPopupNameType;
using Object = UnityEngine.Object;
using Result = SolneDex.Bubble.Data.CombatHistory.ResultType;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // A new folder per test keeps one test's combat_history.txt and other saved files out of
        // the next.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bubble-tests", Guid.NewGuid().ToString());
        // Clearing the private static instance stops an earlier test's Player, with its coins,
        // health and history, from being handed out again.
        typeof(Singleton<Player>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Destroying the roots takes their children too, such as the objects GamePlayScene.Awake
        // made.
        foreach (Transform tr in Object.FindObjectsOfType<Transform>()) if (tr.parent == null) Object.Destroy(tr.gameObject);
    }

    /// <summary>
    /// Clicks are the buttons to press in order; when end is given the game is finished with that
    /// outcome and score, and the popup types shown come back in order.
    /// </summary>
    static List<UIPopupNameType> Play(int level, string boosters, string end = null, string clicks = "", int score = 0) =>
        Host.Play(Host.Load(level, boosters), clicks, end == null ? null : () => Host.Finish(end, score));

    static Player Player => Player.Instance;
    static int Coins => Player.m_inventory.GetCount(GameItem.Type.Coin);
    static int Queue => GamePlayScene.Instance.bubbleShooter.GetBubbleQueueCount();
    static LevelSceneSettings LevelScene => SceneManager.Instance.m_sceneSettings;

    [Fact]
    public void StartShowsTheShooterGivesAwardsAndEnablesCollision()
    {
        Assert.Equal(new[] { TaskHint, Toturial1 }, Play(1, "Award10,Award10,Award8,AimingLine"));
        GamePlayScene scene = GamePlayScene.Instance;
        Assert.True(scene.bubbleShooter.m_isShown);
        // 20 bubbles to start plus each award's count: 20 + 10 + 10 + 8 = 48.
        Assert.Equal(20 + 2 * 10 + 8, Queue);
        Assert.True(Object.FindObjectOfType<ShooterIndicator>().m_longerIndicator);
        Assert.True(scene.m_gameEnv.EnableCollision && scene.envCollider.enableCollision);
        Assert.Null(Object.FindObjectOfType<AlphaPlane>());
    }

    [Fact]
    public void TutorialsShowOnceAndTallLevelsScrollIntoPlace()
    {
        Assert.Equal(new[] { TaskHint, Toturial2 }, Play(2, ""));
        // Level 2 is tall, so the object root is expected to end at y = 1 after scrolling.
        Assert.Equal(1, GamePlayScene.Instance.m_gameEnv.m_objectRootTr.localPosition.y);
        Assert.Empty(Play(2, "AimingLine"));
        Assert.Equal(new[] { Toturial3 }, Play(3, "AimingLine"));
        // Level 3 runs in HitGameMode, which must have made its dragon.
        Assert.True(((HitGameMode)GameMode.Instance).m_dragonController.m_dragon != null);
        Assert.Empty(Play(3, "AimingLine"));
    }

    [Fact]
    public void WinDropsTheLevelFiresTheAmmoPaysAndUnlocks()
    {
        Play(1, "DoubleCoins", "win", "Close,Close,Next", 1500);
        // 1500 + 22 bubbles dropped * 100 + 20 ammo * 200 = 7700: 3 stars, (30 + 7) coins doubled
        Assert.Equal(74, Coins);
        Assert.Equal(7700, PlayerPrefs.GetInt("Level1Score"));
        // Winning level 1 while it is the last unlocked level unlocks level 2.
        Assert.Equal(2, LevelManager.Instance.m_lastUnlockLevelName);
        Assert.StartsWith("1 Victory", File.ReadAllText(Path.Combine(Application.persistentDataPath, "combat_history.txt")));
        Assert.True(LevelScene.m_isFromGamePlay && LevelScene.m_resultType == GameResultType.Win && LevelScene.m_levelName == 1);
    }

    [Fact]
    public void WinOfEveryThirdLevelAsksForARatingUntilRated()
    {
        Assert.Equal(new[] { TaskHint, Win, HaveFun }, Play(3, "", "win", "Close,Free,Next"));
        Assert.Equal(3, Player.GetUserRatedLevel());
        // Level 3 is now recorded as rated, so winning it again shows only Win.
        Assert.Equal(new[] { Win }, Play(3, "", "win", "Next"));
    }

    [Theory]
    [InlineData("Free", FreeVideoSupplement, 150, 0)]
    [InlineData("Coin", FreeVideoSupplement, 50, 0)]
    [InlineData("Rate", RateSupplement, 150, 1)]
    public void SecondLossInARowOffersAContinue(string button, UIPopupNameType offer, int coins, int ratedLevel)
    {
        Player.m_inventory.AddItem(GameItem.Type.Coin, 150);
        // With this earlier loss the coming one is the second in a row; after two played videos
        // the rate offer takes the video offer's place.
        Player.m_combatHistory.AddCombatInfo(1, Result.Lose, 0);
        if (offer == RateSupplement) Player.SetPlayVideoCount(2);
        Assert.Equal(new[] { TaskHint, Toturial1, offer }, Play(1, "", "lose", "Close,Close," + button));
        Assert.Equal(25, Queue);
        Assert.False(GameMode.Instance.m_logicManager.m_shootLogic.IsBlocked);
        // Coin spends 100 of the 150 coins; Free and Rate cost nothing, and only Rate marks level
        // 1 as rated.
        Assert.Equal(coins, Coins);
        Assert.Equal(ratedLevel, Player.GetUserRatedLevel());
    }

    [Fact]
    public void RetrySpendsAHealthTakesOwnedBoostersAndStartsAgain()
    {
        Player.m_inventory.AddItem(GameItem.Type.Award8, 1);
        Assert.Equal(new[] { TaskHint, Toturial1, Lose, StartGame }, Play(1, "", "lose", "Close,Close,Retry,Play"));
        Assert.Equal(4, Player.GetHealthCount());
        // The retried game keeps the owned Award8: 20 + 8 = 28.
        Assert.Equal(20 + 8, Queue);
        Assert.Equal(MusicType.GamePlay, AudioManager.Instance.m_playing);
    }

    [Fact]
    public void QuitFromTheMenuOffersNoContinueAndLoadsTheLevelScene()
    {
        // This makes the quit a second loss in a row, yet only Lose shows: quitting offers no
        // continue.
        Player.m_combatHistory.AddCombatInfo(1, Result.Lose, 0);
        Assert.Equal(new[] { TaskHint, Toturial1, Lose }, Play(1, "", "quit"));
        Assert.True(LevelScene.m_resultType == GameResultType.Lost && LevelScene.m_levelName == 1 && LevelScene.m_isQuitFromMenu);
    }

    [Fact]
    public void ContinueResultsAreTheNewestSkippingSurrenders()
    {
        CombatHistory history = new CombatHistory();
        // Lose gives one loss, false; Lose, Lose gives two, true; a surrender is skipped, so still
        // true; a newest Victory breaks the run, false.
        foreach ((Result result, bool twoLosses) in new[] { (Result.Lose, false), (Result.Lose, true), (Result.Surrent, true), (Result.Victory, false) })
        {
            history.AddCombatInfo(1, result, 0);
            Assert.Equal(twoLosses, history.HasContinueResult(Result.Lose, 2, Result.Surrent));
        }
    }

    [Fact]
    public void LevelStatusKeepsTheBestAndUnlocksOnAWinOfTheLastUnlockedLevel()
    {
        LevelManager levels = LevelManager.Instance;
        // Winning level 2 unlocks nothing while level 1 is the last unlocked one.
        levels.UpdateLevelStatus(2, GameResultType.Win, 900, 2);
        levels.UpdateLevelStatus(1, GameResultType.Lost, 500, 1);
        Assert.Equal(1, levels.m_lastUnlockLevelName);
        levels.UpdateLevelStatus(1, GameResultType.Win, 300, 0);
        Assert.Equal(2, levels.m_lastUnlockLevelName);
        // The later win's 300 and 0 stars don't replace the best 500 and 1.
        Assert.Equal((500, 1), (PlayerPrefs.GetInt("Level1Score"), PlayerPrefs.GetInt("Level1Stars")));
    }

    [Fact]
    public void StarsAreReachedAtOneTwoAndThreeThousand()
    {
        BubbleScoreManager scoreManager = new GameObject("Score").AddComponent<BubbleScoreManager>();
        // 999 gives 0, 1000 gives 1, 2999 gives 2, and 9000, past 3000, gives 3.
        foreach ((int score, int stars) in new[] { (999, 0), (1000, 1), (2999, 2), (9000, 3) })
        {
            scoreManager.m_score = score;
            Assert.Equal(stars, new UIProgressBar().GetNumStarReached());
        }
    }
}
