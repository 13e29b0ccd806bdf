// The host does Unity's part: it builds the scene the editor would hold, fills serialized fields
// as the scene loader does, and plays typed lines as frames of 1/50 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static state shared by Main, Play, Status and the tests. Load rebuilds all of it, so these
/// fields point into the current scene only after Load has run.
/// </summary>
public static class Game
{
    public const int FramesPerSecond = 50;
    public static TextMeshProUGUI scoreText, winText, loseText;
    public static Slider health, mana;
    public static GameObject player;
    static SInvaders invaders;
    /// <summary>
    /// Adds Time.timeScale once per played frame, so it counts frames of game time rather than real
    /// frames. At timeScale 0 it never grows, so the invaders cannot step down.
    /// </summary>
    static float scaledFrames;

    public static void Main()
    {
        // Load comes before the first Status because Status reads the fields that Load fills.
        Load();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Play(line);
            // Checked before printing, so Escape ends the loop with no last status line.
            if (Application.quitRequested) return;
            Console.WriteLine(Status());
        }
    }

    public static void Load()
    {
        Engine.Clear();
        scaledFrames = 0;
        // The texts and sliders get no scripts of their own. Their values change only through the
        // scripts that Set hands them to.
        scoreText = Add("ScoreText").AddComponent<TextMeshProUGUI>();
        winText = Add("WinText").AddComponent<TextMeshProUGUI>();
        loseText = Add("LoseText").AddComponent<TextMeshProUGUI>();
        health = Add("HealthBar").AddComponent<Slider>();
        mana = Add("ManaBar").AddComponent<Slider>();

        var controller = Add("GameController", tag: "GameController");
        var scoreKeeper = controller.AddComponent<SScoreKeeper>();
        Set(scoreKeeper, "mScoreText", scoreText);
        Set(scoreKeeper, "mWinText", winText);
        controller.AddComponent<SInputTest>();

        // The bullet is a prefab and is never added to the scene. Engine only runs and collides
        // components whose object is in the scene, so only clones made by Instantiate move or hit
        // anything.
        var bullet = new GameObject("Bullet");
        bullet.AddComponent<Rigidbody>();
        Box(bullet, 0.2f, 0.5f);
        bullet.AddComponent<SBulletMove>();

        player = Add("Player", tag: "Player");
        player.AddComponent<Rigidbody>();
        Box(player, 1, 1);
        // BulletSpawn is parented to the player, so its position is the player's plus (0,1,0).
        // With the player at x 3, a shot starts at (3,1,0).
        var bulletSpawn = new GameObject("BulletSpawn");
        bulletSpawn.transform.parent = player.transform;
        bulletSpawn.transform.localPosition = new Vector3(0, 1, 0);
        var ship = player.AddComponent<SPlayer>();
        Set(ship, "mCharacterName", "Nova");
        Set(ship, "manaRegenSpeed", 20f);
        Set(ship, "mHealthSlider", health);
        Set(ship, "mManaSlider", mana);
        Set(ship, "mBulletPrefab", bullet);
        Set(ship, "mBulletSpawn", bulletSpawn.transform);

        // The holder is placed at y 12. The tests expect the invader rows at 8 to 16, around this
        // height.
        var holder = Add("Invaders", 12);
        invaders = holder.AddComponent<SInvaders>();
        var rows = new GameObject[5];
        for (int row = 0; row < rows.Length; row++)
        {
            // These five row templates also stay outside the scene, so counting "Enemy" tags in
            // the scene counts only spawned invaders.
            rows[row] = new GameObject("Invader") { tag = "Enemy" };
            Box(rows[row], 1, 1);
        }
        Set(invaders, "mInvaders", rows);
        Set(invaders, "mInvaderHolder", holder);

        var killBox = Add("KillBox", 20);
        killBox.AddComponent<SKillBox>();
        Box(killBox, 40, 1);

        var loseBox = Add("LoseBox", 2);
        Set(loseBox.AddComponent<SLoseBox>(), "mLoseText", loseText);
        Box(loseBox, 40, 1);
        // Runs Awake and Start once now instead of waiting for the first Frame. Anything the
        // scripts create there already exists when Load returns; the first test counts invaders
        // straight after Load.
        Engine.StartNew();
    }

    // One typed line: key names, Pause, and a number of frames (1 if none).
    public static void Play(string line)
    {
        // When a line holds several numbers, the last one wins. "0" runs no frames, and negative
        // counts run none either.
        int frames = 1;
        var keys = new HashSet<KeyCode>();
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Pause takes effect while the line is still being read, before any frame runs,
            // wherever the word appears in the line.
            if (int.TryParse(word, out int count)) frames = count;
            else if (word == "Pause") player.GetComponent<SPlayer>().Pause();
            else if (Enum.TryParse(word, out KeyCode key)) keys.Add(key);
            else Console.WriteLine("Unknown word: " + word);
        }
        // Keys count as held for every frame of the line.
        Input.held = keys;
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            // They count as pressed only on the first frame, so "Space 50" gives a single
            // GetKeyDown.
            Input.pressed = i == 0 ? keys : new HashSet<KeyCode>();
            Engine.Frame(1f / FramesPerSecond);
            // The scene's animation event: the invaders step down every 2 seconds of game time.
            scaledFrames += Time.timeScale;
            // At timeScale 1, the 100th frame reaches 100, calls MoveDown and drops back to 0.
            // Subtracting instead of zeroing keeps any fractional remainder when timeScale is not
            // whole.
            if (scaledFrames >= 2 * FramesPerSecond)
            {
                scaledFrames -= 2 * FramesPerSecond;
                invaders.MoveDown();
            }
        }
    }

    /// <summary>
    /// Walks only the scene list, so templates outside the scene are never counted.
    /// </summary>
    public static int Count(Func<GameObject, bool> which) => Engine.scene.Count(which);

    public static string Status() =>
        $"{scoreText.text} | health {health.value:0}/{health.maxValue:0} | mana {mana.value:0}/{mana.maxValue:0}" +
        $" | x {player.transform.position.x:0.0} | invaders {Count(g => g.tag == "Enemy")}" +
        $" | bullets {Count(g => g.GetComponent<SBulletMove>() != null)} | {winText.text} {loseText.text}";

    static GameObject Add(string name, float y = 0, string tag = null)
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(0, y, 0);
        Engine.scene.Add(gameObject);
        return gameObject;
    }

    /// <summary>
    /// The box is centred on the object's position: width along x, height along y.
    /// </summary>
    static void Box(GameObject gameObject, float width, float height) =>
        gameObject.AddComponent<Collider>().size = new Vector2(width, height);

    /// <summary>
    /// Finds only non-public instance fields declared under exactly this name. A wrong name makes
    /// GetField return null, and SetValue then throws.
    /// </summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
