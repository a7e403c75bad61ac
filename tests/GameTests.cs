/*
 * Runs the game headless through Engine and checks its rules frame by frame. The constructor sends
 * Engine output to a StringWriter, boots to the menu and steps once, so each test starts in
 * MainMenu with time running and sound unpaused. Sound checks search that text for clip names.
 * StartGame loads MainGame through the UI and usually clears the spawned track, and Meet then sets
 * up single collisions on demand. Expected numbers follow from the 0.02 s frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one static world, so these run one at a time, all in this class.
public class GameTests
{
    readonly StringWriter sounds = new StringWriter();

    public GameTests()
    {
        Engine.Out = sounds;
        Scenes.Boot();
        Engine.Step();
    }

    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static PlayerLogic Logic => Player.GetComponent<PlayerLogic>();
    static GameObject[] Track => new[] { "Obstacle", "Collectible", "BonusCollectible" }.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();
    static bool Shown(string panel) => Scenes.Panels.Single(p => p.name == panel).activeSelf;

    static void StartGame(bool clearTrack = true)
    {
        Scenes.UI.LoadLevel("MainGame");
        // This frame runs the new scene's Start methods; tests that pass false read the spawned
        // rows right after it.
        Engine.Step();
        if (clearTrack)
        {
            ClearTrack();
        }
    }

    static void ClearTrack()
    {
        foreach (var item in Track)
        {
            Object.Destroy(item);
        }
    }

    // Puts a copy of one of the spawner's prefabs where the player stands and runs the frame.
    static void Meet(GameObject prefab)
    {
        var at = Player.transform.position;
        // Trace: with the player low at y 1, an obstacle lands at y 1 and a collectible at y 1.5,
        // half a unit away and so overlapping. With the player on the upper track at y 3.5, both
        // land at 3.5.
        Object.Instantiate(prefab, new Vector3(at.x, at.y < 2 && prefab != Scenes.Spawner.obstacle ? 1.5f : at.y, 0), Quaternion.identity);
        // The frame's fixed step sees the new overlap and sends OnTriggerEnter for it.
        Engine.Step();
    }

    [Fact]
    public void SteerMovesByMoveSpeedAFrame()
    {
        StartGame();
        // At moveSpeed 5, ten frames of 0.02 s move 10 × 0.02 × 5 = 1 unit; five frames back leave
        // 0.5.
        for (int i = 0; i < 10; i++) Engine.Step(1);
        Assert.Equal(1f, Player.transform.position.x, 3);
        for (int i = 0; i < 5; i++) Engine.Step(-1);
        Assert.Equal(0.5f, Player.transform.position.x, 3);
    }

    [Fact]
    public void SpaceFlipsBetweenTracks()
    {
        StartGame();
        Engine.Step(0, KeyCode.Space);
        // One tap jumps from the lower track at 1 to the upper at 3.5, and a second tap returns.
        Assert.Equal(3.5f, Player.transform.position.y, 3);
        Assert.Contains("platformChange", sounds.ToString());
        Engine.Step(0, KeyCode.Space);
        Assert.Equal(1f, Player.transform.position.y, 3);
    }

    [Fact]
    public void CSwitchesCamera()
    {
        StartGame();
        var movement = Player.GetComponent<Movement>();
        Engine.Step(0, KeyCode.C);
        Assert.True(movement.offCamera.gameObject.activeSelf);
        Assert.False(movement.mainCamera.gameObject.activeSelf);
        Engine.Step(0, KeyCode.C);
        Assert.True(movement.mainCamera.gameObject.activeSelf);
        Assert.False(movement.offCamera.gameObject.activeSelf);
    }

    [Fact]
    public void RowsSpawnInLanesAndFollowEachOtherAsTheTrackScrolls()
    {
        StartGame(false);
        foreach (var p in Track.Select(t => t.transform.position))
        {
            // Rows sit at z 20 to 100 in steps of 20, in three lanes 4 apart, at heights 1, 1.5 or
            // 3.5.
            Assert.Contains(p.z, new[] { 20f, 40f, 60f, 80f, 100f });
            Assert.Contains(p.x, new[] { -4f, 0f, 4f });
            Assert.Contains(p.y, new[] { 1f, 1.5f, 3.5f });
        }
        var leaving = Track[0];
        // An item put 21 units behind the origin is gone after one frame.
        leaving.transform.position = new Vector3(0, 1, -21);
        Engine.Step();
        Assert.DoesNotContain(leaving, Track);
        // Rows keep coming every 20 units of track even when none with an obstacle leaves.
        ClearTrack();
        // Three hundred frames scroll 300 × 0.2 = 60 units at the starting speed, enough for new
        // rows to arrive; all of them then lie between 40 and 100.
        for (int i = 0; i < 300; i++) Engine.Step();
        Assert.NotEmpty(Track);
        Assert.All(Track, t => Assert.InRange(t.transform.position.z, 40f, 100f));
    }

    [Fact]
    public void TrackScrollsUnlessPaused()
    {
        StartGame(false);
        var item = Track[0].transform;
        var z = item.position.z;
        Engine.Step();
        // The starting speed is 10, so one frame moves an item 10 × 0.02 = 0.2 toward the player.
        Assert.Equal(z - 10 * 0.02f, item.position.z, 3);
        Scenes.UI.pauseControl();
        z = item.position.z;
        // With timeScale 0, a frame skips the fixed step and deltaTime is 0, so nothing moves.
        Engine.Step();
        Assert.Equal(z, item.position.z);
    }

    [Fact]
    public void SpeedRisesWithScore()
    {
        StartGame(false);
        float Speed(GameObject g) => g.GetComponent<ObjectMovement>().moveSpeed;
        // Thresholds as tested: scores of 11 and 60 give speed 15, and 61 gives 20. The change
        // applies to the prefabs as well as the items already on the track.
        Logic.score = 11;
        Engine.Step();
        Assert.Equal(15, Speed(Scenes.Spawner.obstacle));
        Assert.All(Track, t => Assert.Equal(15, Speed(t)));
        Logic.score = 60;
        Engine.Step();
        Assert.Equal(15, Speed(Scenes.Spawner.redCollectible));
        Logic.score = 61;
        Engine.Step();
        Assert.Equal(20, Speed(Scenes.Spawner.hpCollectible));
    }

    [Fact]
    public void HitsAndPickupsChangeHealthAndScore()
    {
        StartGame();
        var spawner = Scenes.Spawner;
        // Health drops from 3 to 2, and the obstacle that was hit is removed.
        Meet(spawner.obstacle);
        Assert.Equal("Health: 2", Logic.hp.text);
        Assert.Empty(Track);
        // On the lower track green scores +10 and red -5 (10 to 5); after Space, blue scores +10
        // (to 15) and green -5 (to 10).
        Meet(spawner.greenCollectible);
        Assert.Equal("Score: 10", Logic.scoreCounter.text);
        Meet(spawner.redCollectible);
        Assert.Equal("Score: 5", Logic.scoreCounter.text);
        Engine.Step(0, KeyCode.Space);
        Meet(spawner.blueCollectible);
        Assert.Equal("Score: 15", Logic.scoreCounter.text);
        Meet(spawner.greenCollectible);
        Assert.Equal("Score: 10", Logic.scoreCounter.text);
        Meet(spawner.hpCollectible);
        Assert.Equal("Health: 3", Logic.hp.text);
        // The health orb restores health from 2 to 3, and every item met is gone.
        Assert.Empty(Track);
    }

    [Fact]
    public void ColourChangesOnRAndOnTheTimer()
    {
        StartGame();
        var colours = new[] { Logic.blue, Logic.red, Logic.green };
        Engine.Step(0, KeyCode.R);
        Assert.Contains(Player.GetComponent<Renderer>().sharedMaterial, colours);
        Assert.Contains("colourChange", sounds.ToString());
        // Emptying the writer's buffer leaves only the sounds made from here on.
        sounds.GetStringBuilder().Clear();
        // The timed change comes 749 frames after the R frame, about 15 s, and not one frame
        // sooner.
        for (int i = 0; i < 748; i++) Engine.Step();
        Assert.DoesNotContain("colourChange", sounds.ToString());
        Engine.Step();
        Assert.Contains("colourChange", sounds.ToString());
        Assert.Contains(Player.GetComponent<Renderer>().sharedMaterial, colours);
    }

    [Fact]
    public void EHealsAndQScores()
    {
        StartGame();
        Logic.health = 1;
        Engine.Step(0, KeyCode.E);
        Engine.Step(0, KeyCode.Q);
        Assert.Equal("Health: 2", Logic.hp.text);
        Assert.Equal("Score: 10", Logic.scoreCounter.text);
    }

    [Fact]
    public void DeathBelowZeroEndsTheGameAndEscapeIsIgnored()
    {
        StartGame();
        // Health 0 still lives; the obstacle takes it to -1, and the frame after that ends the
        // game.
        Logic.health = 0;
        Engine.Step();
        Assert.True(Logic.alive);
        Meet(Scenes.Spawner.obstacle);
        Engine.Step();
        Assert.False(Logic.alive);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("GameOverPanel"));
        Engine.Step(0, KeyCode.Escape);
        // The game-over music starts once.
        Assert.Equal(2, sounds.ToString().Split("MenuMusic").Length);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("PausePanel"));
    }

    [Fact]
    public void EscapeAndPauseButtonPauseAndResume()
    {
        StartGame();
        Engine.Step(0, KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Engine.Step(0, KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PausePanel"));
        Scenes.UI.pauseControl();
        Assert.True(Shown("PausePanel"));
        Scenes.UI.pauseControl();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PausePanel"));
    }

    [Fact]
    public void MenuPanelsOpenAndClose()
    {
        var ui = Scenes.UI;
        // There is no StartGame here: in the menu, Panels holds just the three menu panels, all
        // hidden at first.
        Assert.DoesNotContain(Scenes.Panels, p => p.activeSelf);
        ui.showHowToPlay();
        ui.showCredits();
        ui.Options();
        Assert.All(Scenes.Panels, p => Assert.True(p.activeSelf));
        ui.hideHowToPlay();
        ui.hideCredits();
        ui.hideOptions();
        Assert.DoesNotContain(Scenes.Panels, p => p.activeSelf);
    }

    [Fact]
    public void MuteSilencesAndRestoresSound()
    {
        StartGame();
        Scenes.UI.Mute();
        Engine.Step(0, KeyCode.Space);
        // An empty writer shows that the muted jump made no sound line and no log line.
        Assert.Equal("", sounds.ToString());
        Scenes.UI.Mute();
        Engine.Step(0, KeyCode.Space);
        Assert.Contains("platformChange", sounds.ToString());
    }

    [Fact]
    public void LevelsLoadReloadAndQuit()
    {
        Assert.Equal("MainMenu", Application.loadedLevelName);
        StartGame();
        Assert.Equal("MainGame", Application.loadedLevelName);
        Logic.health = -1;
        Engine.Step();
        // Reload after death restores running time, life and full health once the next frame has
        // run.
        Scenes.UI.Reload();
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Logic.alive);
        Assert.Equal(3, Logic.health);
        var quit = false;
        Application.quitting += () => quit = true;
        Scenes.UI.Quit();
        Assert.True(quit);
    }

    [Fact]
    public void ScoreNeverBelowZeroAndHealthNeverAboveThree()
    {
        StartGame();
        Logic.score = 3;
        // 3 - 5 stops at 0 instead of going negative; so does a wrong-colour green on the upper
        // track.
        Meet(Scenes.Spawner.redCollectible);
        Assert.Equal(0, Logic.score);
        Engine.Step(0, KeyCode.Space);
        Logic.score = 3;
        Meet(Scenes.Spawner.greenCollectible);
        Assert.Equal(0, Logic.score);
        Meet(Scenes.Spawner.hpCollectible);
        // At full health, both the orb and E leave health at 3.
        Engine.Step(0, KeyCode.E);
        Assert.Equal(3, Logic.health);
    }
}
