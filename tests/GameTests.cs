/*
 * xUnit tests drive the host the way a player would, through Game.Play lines of keys and frame
 * counts. They check counts in the scene, the texts, the slider values and the player's position.
 * xUnit builds a new GameTests for each test, so the constructor's Game.Load gives every test a
 * fresh scene and a cleared quit flag. Counts are taken through Game.Count, so row and bullet
 * templates kept outside the scene never add to them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine's state is static, so these run one after another, each on a new scene.
public class GameTests
{
    public GameTests() => Game.Load();

    static int Invaders => Game.Count(g => g.tag == "Enemy");
    static int Bullets => Game.Count(g => g.GetComponent<SBulletMove>() != null);

    [Fact]
    public void LoadingSpawnsFiveRowsOfTenCentredInvaders()
    {
        var at = Engine.scene.Where(g => g.tag == "Enemy").Select(g => g.transform.position).ToList();
        Assert.Equal(50, at.Count);
        // Ten columns 2 apart, centred on x 0.
        Assert.Equal(new float[] { -9, -7, -5, -3, -1, 1, 3, 5, 7, 9 }, at.Select(p => p.x).Distinct().Order());
        // Five rows 2 apart, around the holder's y of 12.
        Assert.Equal(new float[] { 8, 10, 12, 14, 16 }, at.Select(p => p.y).Distinct().Order());
    }

    [Fact]
    public void ArrowsMoveThePlayerAtItsSpeed()
    {
        // 50 frames is one second, so reaching x 8 means 8 units per second. Then 25 frames to the
        // left take off 4.
        Game.Play("RightArrow 50");
        Assert.Equal(8, Game.player.transform.position.x, 3);
        Game.Play("LeftArrow 25");
        Assert.Equal(4, Game.player.transform.position.x, 3);
    }

    [Fact]
    public void SpaceFiresOnlyWithAFullManaBar()
    {
        Game.Play("Space");
        Assert.Equal((1, 0f), (Bullets, Game.mana.value));
        // The key press falls only on the first frame, when mana is 0, so no second shot. After 50
        // frames at the regen speed of 20 set in Load, mana reads 20. Another 200 frames (4 s)
        // fill it to 100, and the next Space fires and empties it.
        Game.Play("Space 50");
        Assert.Equal(1, Bullets);
        Assert.Equal(20, Game.mana.value, 3);
        Game.Play("200");
        Game.Play("Space");
        Assert.Equal(0f, Game.mana.value);
    }

    [Fact]
    public void AShotUnderAnInvaderScoresTen()
    {
        // 6 frames at 8 units per second put the player at x 0.96. The 0.2-wide shot then falls
        // inside the 1-wide box of the column at x 1, which spans 0.5 to 1.5.
        Game.Play("RightArrow 6");
        Game.Play("Space 40");
        Assert.Equal((49, 0, "Score: 10"), (Invaders, Bullets, Game.scoreText.text));
    }

    [Fact]
    public void AMissedShotEndsAtTheKillBox()
    {
        // From x 0 the shot passes between the columns at -1 and 1, whose boxes end at ±0.5. It is
        // still alive after 80 frames and gone after 100, at the KillBox at y 20.
        Game.Play("Space 80");
        Assert.Equal(1, Bullets);
        Game.Play("20");
        Assert.Equal((50, 0), (Invaders, Bullets));
    }

    [Fact]
    public void TheScoreKeeperIgnoresNonPositivePointsAndWinsAt500()
    {
        var keeper = GameObject.FindGameObjectWithTag("GameController").GetComponent<SScoreKeeper>();
        keeper.AddScore(0);
        keeper.AddScore(-10);
        keeper.AddScore(490);
        Assert.Equal(("Score: 490", ""), (Game.scoreText.text, Game.winText.text));
        keeper.AddScore(10);
        Assert.Equal("Invaders Defeated!", Game.winText.text);
        keeper.AddScore(10);
        Assert.Equal("Score: 510", Game.scoreText.text);
    }

    [Fact]
    public void InvadersReachingTheLoseBoxStopTimeUntilTheSceneLoads()
    {
        Game.Play("599");
        Assert.Equal("", Game.loseText.text);
        Game.Play("2");
        // The loss comes in the frames after the 600th. The test expects it to set timeScale to 0,
        // and expects the fresh scene from Load to bring timeScale back to 1.
        Assert.Equal(("You've Been Terminated!", 0f), (Game.loseText.text, Time.timeScale));
        Game.Load();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeQuits()
    {
        Game.Play("Escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TestKeysChangeHealthAndManaWithinTheirBars()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        Game.Play("Alpha2");
        Game.Play("Alpha4");
        Assert.Equal((100f, 100f), (Game.health.value, Game.mana.value));
        Game.Play("Alpha1");
        Game.Play("Alpha3");
        float health = Game.health.value, mana = Game.mana.value;
        // At full bars the raise keys change nothing. These ranges then expect Alpha1 to take 1 to
        // 10 health, and Alpha3 0.5 to 10 mana.
        Assert.InRange(health, 90, 99);
        Assert.InRange(mana, 90, 99.5f);
        Assert.StartsWith("Nova took ", log.ToString());
        Game.Play("Alpha2");
        Game.Play("Alpha4");
        Assert.InRange(Game.health.value, health + 1, 100);
        Assert.InRange(Game.mana.value, mana + 1, 100);
        // 100 hits of at least 1 each exceed the 100 health, so the bar must stop at 0.
        for (int i = 0; i < 100; i++) Game.Play("Alpha1");
        Assert.Equal(0f, Game.health.value);
        Assert.Contains("Nova has died!", log.ToString());
    }

    [Fact]
    public void PauseFreezesTime()
    {
        // Pause runs before the ten frames, so deltaTime is 0 in all of them and the arrow moves
        // nothing.
        Game.Play("Pause RightArrow 10");
        Assert.Equal((0f, 0f), (Time.timeScale, Game.player.transform.position.x));
    }
}
