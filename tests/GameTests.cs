/*
 * Plays the game through Player.Start and Player.Run, capturing console output and reading stored
 * values back through PlayerPrefs. Each test writes its starting key=value lines to its own
 * temporary file and starts on it. It then issues tap, wait and click commands, sometimes calling
 * manager methods such as GameOver directly to skip play. Assertions check the printed sound, ad
 * and status lines, the stored prefs and the objects the stub engine still holds. Every wait is
 * counted in fixed 0.02 s frames, so each timing maps to an exact number of frames.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the player, on a PlayerPrefs file of its own.
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own empty temp file.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    // Starts the program on these stored values (key=value lines); returns what it printed.
    string Start(string values)
    {
        File.WriteAllText(prefs, values);
        // Returns what the start frame printed, including its banner line.
        return Capture(() => Player.Start(prefs));
    }

    static string Run(params string[] commands) => Capture(() => Array.ForEach(commands, Player.Run));

    static string Capture(Action play)
    {
        var output = new StringWriter();
        // Output stays redirected to this writer until the next Capture replaces it.
        Console.SetOut(output);
        play();
        return output.ToString();
    }

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    static int Count(Type type) => UnityEngine.Object.FindObjectsOfType(type).Length;

    /// <summary>
    /// Only meaningful in a level scene, whose name is its number.
    /// </summary>
    static int Level => int.Parse(Engine.scene);

    [Fact]
    public void StartScreenResetsTheRunAndPicksTheLevel()
    {
        // Leftovers of an earlier run. The start screen must reset Stage to 1, Score to 0 and
        // IconPencil to 3, and turn CountPlayNow 4 into 9, while CheckLevel decides where play
        // goes.
        Start("CheckLevel=3\nStage=4\nScore=30\nIconPencil=1\nCountPlayNow=4");
        Assert.Equal(new[] { 1, 0, 3, 9 }, new[] { Pref("Stage"), Pref("Score"), Pref("IconPencil"), Pref("CountPlayNow") });
        Assert.Contains("scene 3", Run("click play"));

        Start("");
        Assert.Contains("scene 1", Run("click play"));

        Start("CheckLevel=6");
        Run("click play");
        // For a stored level 6, the loaded level is only bounded to 6..22.
        Assert.InRange(Level, 6, 22);
    }

    [Fact]
    public void TapThrowsThePenTowardItsTargetOnce()
    {
        Start("");
        // Half a second (25 frames) of swing, so the pen is tilted more than 0.5 rad before the
        // throw.
        Run("click play", "wait 0.5");
        ShootPen pen = Find<ShootPen>();
        double angle = pen.transform.rotation.angle * Math.PI / 180;
        Assert.True(angle > 0.5);
        Vector3 toTarget = pen.target.position - pen.transform.position;
        Assert.StartsWith("sound swipe\n", Run("tap"));
        Vector2 velocity = pen.GetComponent<Rigidbody2D>().velocity;
        // Speed 10 along the swung downward direction. Turning (0, -1) by angle a gives (sin a,
        // -cos a), which is also the offset to the target, hence the last two checks.
        Assert.Equal(10 * Math.Sin(angle), velocity.x, 3);
        Assert.Equal(-10 * Math.Cos(angle), velocity.y, 3);
        Assert.Equal(10 * toTarget.x, velocity.x, 3);
        Assert.Equal(10 * toTarget.y, velocity.y, 3);

        // A second tap neither plays the swipe nor changes the velocity.
        Assert.DoesNotContain("swipe", Run("tap"));
        Assert.Equal(velocity, pen.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void HitScoresLeavesParticlesAndBringsANewPen()
    {
        Start("CheckLevel=2");
        Run("click play");
        ShootPen thrown = Find<ShootPen>();
        // 0.4 s is 20 frames. By then the level 2 throw has hit a balloon, leaving one of two and
        // one live particle object.
        string output = Run("tap", "wait 0.4");
        Assert.Contains("sound balloons", output);
        Assert.Equal(10, Find<GameManager>().score);
        Assert.Equal(1, Count(typeof(ParticleLifeManager)));
        Assert.Equal(1, Count(typeof(Balloons)));

        // After 0.6 s more, the 0.5 s particles are gone and the thrown pen is inactive, replaced
        // by one new ShootPen.
        Run("wait 0.6");
        Assert.Equal(0, Count(typeof(ParticleLifeManager)));
        Assert.False(thrown.gameObject.activeInHierarchy);
        Assert.Equal(1, Count(typeof(ShootPen)));
        Assert.True(Find<ShootPen>() != thrown);
    }

    [Fact]
    public void RisingBalloonScoresOnlyForThePlayersPen()
    {
        // Played twice: first untagged, so the balloon must ignore the pen, then with the Player
        // tag.
        foreach (bool player in new[] { false, true })
        {
            Start("CheckLevel=4");
            Run("click play", "wait 0.1");
            // Puts the rising balloon at (0, 2) after five frames of play.
            Find<MoveBalloons>().transform.position = new Vector2(0, 2);
            if (!player)
                Find<ShootPen>().gameObject.tag = "Untagged";
            string output = Run("tap", "wait 0.2");
            Assert.Equal(player ? 10 : 0, Find<GameManager>().score);
            Assert.Equal(player, output.Contains("sound balloons"));
            Assert.Equal(player ? 0 : 1, Count(typeof(MoveBalloons)));
        }
    }

    [Fact]
    public void EachMissCostsALifeAndTheThirdEndsTheRun()
    {
        Start("");
        Run("click play", "wait 0.72");
        // Each miss gets 1.56 s (78 frames) to resolve, and both the status line and IconPencil
        // drop by one.
        Assert.EndsWith("lives 2\n", Run("tap", "wait 1.56"));
        Assert.Equal(2, Pref("IconPencil"));

        Assert.EndsWith("lives 1\n", Run("tap", "wait 1.56"));
        Assert.Equal(1, Pref("IconPencil"));

        // The third miss ends the run. The panel shows zeros, no icons remain, and IconPencil is
        // back at 3 for the next run.
        string output = Run("tap", "wait 3");
        Assert.Contains("sound endArrow", output);
        Assert.EndsWith("[1] SCORE: 0 | BEST: 0 | STAGE: 1 | lives 0\n", output);
        Assert.Equal(3, Pref("IconPencil"));
    }

    [Fact]
    public void BombHidesTheScreenAndEndsTheRunASecondLater()
    {
        Start("CheckLevel=2");
        // Tapping after 4.8 s sends this throw into the bomb. The result is a boom with no pop and
        // a life lost, and both balloons and the bomb are removed.
        Run("click play", "wait 4.8");
        string output = Run("tap", "wait 0.6");
        Assert.Contains("sound boom", output);
        Assert.DoesNotContain("sound balloons", output);
        Assert.EndsWith("lives 2\n", output);
        Assert.Equal(0, Count(typeof(Balloons)) + Count(typeof(BoomScript)));
        Assert.DoesNotContain("endArrow", output);

        // The run ends only after a further delay: endArrow comes within the next 1.5 s.
        output = Run("wait 1.5");
        Assert.Contains("sound endArrow", output);
        Assert.EndsWith("[2] SCORE: 0 | BEST: 0 | STAGE: 1 | lives 0\n", output);
        Assert.Equal(3, Pref("IconPencil"));
    }

    [Fact]
    public void ClearedStageLoadsTheNextLevelWithTheScore()
    {
        Start("");
        string output = Run("click play", "tap", "wait 2");
        // One throw clears level 1's single balloon. The three sounds come in this order, and
        // level 2 loads with the score carried over.
        Assert.Equal(new[] { "sound swipe", "sound balloons", "sound next" }, output.Split('\n').Where(l => l.StartsWith("sound")));
        Assert.EndsWith("[2] 10 | STAGE 2 | lives 3\n", output);
        Assert.Equal(new[] { 2, 10, 2 }, new[] { Pref("CheckLevel"), Pref("Score"), Pref("Stage") });

        Start("CheckLevel=5");
        Run("click play");
        // Called directly to skip play. 1.1 s later, a level from 6..22 has loaded and is stored
        // as CheckLevel.
        Find<GameManager>().LevelComplate();
        Run("wait 1.1");
        Assert.InRange(Level, 6, 22);
        Assert.Equal(Level, Pref("CheckLevel"));
    }

    [Fact]
    public void GameOverPanelKeepsTheBestAndPicksTheLevelToRetry()
    {
        // A stored best of 5 is beaten by one 10-point hit, so the best becomes 10 and is reported
        // to the leaderboard.
        Start("CheckLevel=2\nBestScore=5");
        Run("click play", "tap", "wait 0.4");
        GameManager manager = Find<GameManager>();
        manager.GameOver();
        Run("wait 1");
        Assert.True(manager.canvasGameOver2.activeInHierarchy);
        Assert.False(manager.canvasGameOver.activeInHierarchy);
        Assert.Equal("BEST: 10", manager.textBest2.text);
        Assert.Equal(new[] { 10, 10, 0, 2 }, new[] { Pref("BestScore"), Pref("CountPlayNow"), Pref("Score"), Pref("CheckLevel") });
        Assert.Contains("best 10", Run("click leaderboard"));

        // A score of 0 keeps the best at 50 and reports nothing, and the level to retry stays in
        // 6..22.
        Start("CheckLevel=8\nBestScore=50");
        Run("click play");
        Find<GameManager>().GameOver();
        Run("wait 1");
        Assert.Equal(50, Pref("BestScore"));
        Assert.InRange(Pref("CheckLevel"), 6, 22);
        Assert.Contains("no score", Run("click leaderboard"));
    }

    [Fact]
    public void RetryReplaysTheChosenLevelAndHomeGoesBack()
    {
        Start("");
        Run("click play", "tap", "wait 2");
        Find<GameManager>().GameOver();
        Run("wait 1");
        // Retry reloads the level chosen at game over, here 2, with Stage back at 1.
        Assert.Contains("scene 2", Run("click retry"));
        Assert.Contains("| STAGE 1 |", Run("wait 0.1"));
        Assert.Equal(1, Pref("Stage"));

        Assert.Contains("scene StartGame", Run("click home"));
    }

    [Fact]
    public void EvenRunCountShowsAnInterstitialBeforeThePanel()
    {
        Start("CheckLevel=1");
        Assert.DoesNotContain("interstitial", Run("click play"));
        Find<GameManager>().GameOver();
        Run("wait 1");
        // After the first game over, loading the retry scene also loads an interstitial.
        Assert.Contains("ad: interstitial loaded", Run("click retry"));

        GameManager manager = Find<GameManager>();
        manager.GameOver();
        // On the second game over, the interstitial shows after 1 s (50 frames), and the panel
        // appears only on a frame after it closes.
        Assert.DoesNotContain("interstitial shows", Run("wait 0.9"));
        Assert.Contains("ad: interstitial shows", Run("wait 0.1"));
        Assert.False(manager.canvasGameOver.activeInHierarchy);
        Run("wait 0.1");
        Assert.True(manager.canvasGameOver.activeInHierarchy);
        Assert.Equal(11, Pref("CountPlayNow"));
    }

    [Fact]
    public void LeaderboardSignsInAndReportsTheBestFirst()
    {
        Start("BestScore=40");
        // The start screen has no Text and no icons, so its status is just the scene and lives 0.
        Assert.EndsWith("no score\n[StartGame] lives 0\n", Run("click leaderboard"));

        // Signing out forces a sign-in on the next click, after which the stored best of 40 is
        // reported before the board shows.
        PlayGamesPlatform.Instance.authenticated = false;
        Assert.Contains("signed in to Play Games\nleaderboard LEADERBOARD_ID_PLACEHOLDER: best 40", Run("click leaderboard"));

        Run("click play");
        PlayGamesPlatform.Instance.authenticated = false;
        Assert.Contains("signed in to Play Games\nleaderboard LEADERBOARD_ID_PLACEHOLDER: best 40", Run("click leaderboard"));
    }

    [Fact]
    public void RateAndMoreOpenTheStore()
    {
        Start("");
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.elverio.darts", Run("click rate"));
        Run("click play");
        Assert.Contains("id=com.elverio.darts", Run("click rate"));
        Assert.Contains("id=com.elverio.angrychickens", Run("click more"));
    }

    [Fact]
    public void PencilButtonStoresItsNumber()
    {
        Start("");
        // Choosing the third pencil stores 2 under SelectPencil.
        Run("click pencil2");
        Assert.Equal(2, Pref("SelectPencil"));
    }

    [Fact]
    public void TapHintShowsUntilTheFirstTapEver()
    {
        Start("");
        Assert.Contains("TAP TO SHOOT", Run("click play"));
        Assert.DoesNotContain("TAP TO SHOOT", Run("tap"));
        Assert.Equal(1, Pref("TapShoot"));

        // A restart on the same prefs file keeps TapShoot, so the hint stays hidden.
        Capture(() => Player.Start(prefs));
        Assert.DoesNotContain("TAP TO SHOOT", Run("click play"));
    }

    [Fact]
    public void BannerShowsWhenASceneStarts()
    {
        string output = Start("") + Run("click play");
        // One banner per scene: the start screen and level 1.
        Assert.Equal(2, output.Split("ad: banner shows at the bottom").Length - 1);
    }

    [Fact]
    public void SidewaysBalloonsTurnBackAndTheSwingPausesAfterATap()
    {
        Start("CheckLevel=7");
        // After 1.1 s the first sideways balloon on level 7 has turned to direction -1. Two
        // seconds later it is back at 1, about one unit left of its start.
        Run("click play", "wait 1.1");
        HorizontalScript balloon = Find<HorizontalScript>();
        Assert.Equal(-1, balloon.direction);
        Run("wait 2");
        Assert.Equal(1, balloon.direction);
        Assert.InRange(balloon.transform.position.x - balloon.initalPositionX, -1.1f, -0.9f);

        // After a tap, the Test swing stays disabled with its angle frozen for at least 0.9 s, and
        // swings again within 0.2 s more.
        Run("wait 0.6", "tap");
        Test swing = Find<Test>();
        float angle = swing.transform.rotation.angle;
        Run("wait 0.9");
        Assert.False(swing.enabled);
        Assert.Equal(angle, swing.transform.rotation.angle);
        Run("wait 0.2");
        Assert.True(swing.enabled);
        Assert.NotEqual(angle, swing.transform.rotation.angle);
    }
}
