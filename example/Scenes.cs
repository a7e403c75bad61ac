/*
 * Builds the game's two scenes in code. Boot registers MainMenu at build index 0 and MainGame at 1
 * with Engine, which loads index 0, and each method runs when its scene loads, creating the
 * objects and setting the fields an editor would. Both scenes build the UI through Menu; MainGame
 * adds a player with Movement and PlayerLogic, a spawner with five prefabs, and two tagged panels.
 * UI and Panels are replaced on every load, but only MainGame sets Spawner, so after a return to
 * the menu it still holds the last game's spawner.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part on the stand-in: the build's two scenes, with the objects and inspector
/// values that Unity's editor would hold. Clips and materials are blank placeholders.
/// </summary>
public static class Scenes
{
    public static UIManager UI;
    public static ObjectSpawner Spawner;
    public static GameObject[] Panels;

    public static void Boot()
    {
        Engine.Boot(("MainMenu", MainMenu), ("MainGame", MainGame));
    }

    public static void MainMenu()
    {
        Menu(Sound());
    }

    public static void MainGame()
    {
        // One audio object is handed to Movement, PlayerLogic and the UI, so they all share a
        // single AudioSource.
        var cameraAudio = Sound();
        Material blue = Colour("blue", 0, 0, 1), red = Colour("red", 1, 0, 0), green = Colour("green", 0, 1, 0);

        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 1, 0);
        // The Collider enrols the player in Engine's overlap checks, where each collider counts as
        // a 1x1x1 box.
        player.AddComponent<Collider>();
        player.AddComponent<MeshRenderer>().material = green;
        var movement = player.AddComponent<Movement>();
        movement.moveSpeed = 5;
        movement.mainCamera = new GameObject("MainCamera").AddComponent<Camera>();
        movement.offCamera = new GameObject("OffCamera").AddComponent<Camera>();
        movement.cameraEn = true;
        movement.cameraAudio = cameraAudio;
        movement.platformChange = Clip("platformChange");
        var logic = player.AddComponent<PlayerLogic>();
        logic.blue = blue;
        logic.red = red;
        logic.green = green;
        logic.hp = Hud("Health: 3");
        logic.scoreCounter = Hud("Score: 0");
        logic.cameraAudio = cameraAudio;
        logic.colourChange = Clip("colourChange");
        logic.collectibleAcquired = Clip("collectibleAcquired");
        logic.obstacleHit = Clip("obstacleHit");
        logic.healingOrb = Clip("healingOrb");

        Spawner = new GameObject("Spawner").AddComponent<ObjectSpawner>();
        // Prefabs stay out of the scene's object list; the obstacle and health prefabs get no
        // material.
        Spawner.obstacle = Prefab("obstacle", "Obstacle", null);
        Spawner.greenCollectible = Prefab("greenCollectible", "Collectible", green);
        Spawner.blueCollectible = Prefab("blueCollectible", "Collectible", blue);
        Spawner.redCollectible = Prefab("redCollectible", "Collectible", red);
        Spawner.hpCollectible = Prefab("hpCollectible", "BonusCollectible", null);

        var pause = new GameObject("PausePanel") { tag = "ShowOnPause" };
        var finish = new GameObject("GameOverPanel") { tag = "ShowOnFinish" };
        // Menu resets UI and Panels, so Panels is rebuilt after it, with the pause and game-over
        // panels ahead of the menu's three.
        Menu(cameraAudio);
        Panels = new[] { pause, finish, UI.HowToPlayPanel, UI.CreditsPanel, UI.OptionsPanel };
    }

    static void Menu(GameObject cameraAudio)
    {
        UI = new GameObject("UI").AddComponent<UIManager>();
        UI.HowToPlayPanel = new GameObject("HowToPlayPanel");
        UI.CreditsPanel = new GameObject("CreditsPanel");
        UI.OptionsPanel = new GameObject("OptionsPanel");
        UI.cameraAudio = cameraAudio;
        UI.MenuMusic = Clip("MenuMusic");
        Panels = new[] { UI.HowToPlayPanel, UI.CreditsPanel, UI.OptionsPanel };
    }

    static GameObject Sound()
    {
        var cameraAudio = new GameObject("cameraAudio");
        cameraAudio.AddComponent<AudioSource>();
        return cameraAudio;
    }

    static GameObject Prefab(string name, string tag, Material material)
    {
        var prefab = new GameObject(name, prefab: true) { tag = tag };
        prefab.AddComponent<ObjectMovement>();
        prefab.AddComponent<Collider>();
        prefab.AddComponent<MeshRenderer>().material = material;
        return prefab;
    }

    static Text Hud(string text)
    {
        var hud = new GameObject("Hud").AddComponent<Text>();
        hud.text = text;
        return hud;
    }

    static Material Colour(string name, float r, float g, float b)
    {
        return new Material { name = name, color = new Color(r, g, b) };
    }

    static AudioClip Clip(string name)
    {
        // A clip holds only its name, which the stub AudioSource prints when it plays.
        return new AudioClip { name = name };
    }
}
