// Starts the game: boots the scenes, then plays a line of standard input a step (see README.md)
// and prints the state after each.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

var running = true;
// Quit raises this event, so a quit button stops the loop before another line is read or another
// frame is stepped.
Application.quitting += () => running = false;
Scenes.Boot();
// One frame before the first Show lets the menu's Start methods run.
Engine.Step();
Show();
string line;
while (running && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A leading number repeats the word after it. "3 Left" gives repeat 3 and word "Left"; "Left"
    // gives repeat -1 and word "Left"; "5" on its own gives word "", which plays five plain
    // frames.
    var repeat = words.Length > 0 && int.TryParse(words[0], out var n) ? n : -1;
    var word = words.ElementAtOrDefault(repeat < 0 ? 0 : 1) ?? "";
    // Repeat counts of 0 and -1 both play the word once.
    for (var i = 0; i < Math.Max(repeat, 1) && running; i++)
    {
        Play(word);
    }
    if (running)
    {
        Show();
    }
}

// A key is tapped or the axis held for the frame; a button is clicked before it.
void Play(string word)
{
    // Key names are tried first, so "Escape" is tapped as a key rather than looked up as a button.
    if (Enum.TryParse<KeyCode>(word, out var key))
    {
        Engine.Step(0, key);
        return;
    }
    if (word == "Left" || word == "Right")
    {
        Engine.Step(word == "Left" ? -1 : 1);
        return;
    }
    if (word.StartsWith("LoadLevel:"))
    {
        Scenes.UI.LoadLevel(word.Substring("LoadLevel:".Length));
    }
    else if (typeof(UIManager).GetMethod(word, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) is MethodInfo button)
    {
        // Only public parameterless instance methods declared on UIManager itself match, and they
        // are called on the loaded scene's UI.
        button.Invoke(Scenes.UI, null);
    }
    else if (word != "")
    {
        Console.WriteLine("unknown: " + word);
    }
    if (running)
    {
        // A button or an unknown word still takes one plain frame, unless the button quit.
        Engine.Step();
    }
}

void Show()
{
    var state = Application.loadedLevelName;
    // The player exists only in MainGame, so in the menu Show prints just the level name and the
    // panels.
    var player = GameObject.FindGameObjectWithTag("Player");
    if (player != null)
    {
        var logic = player.GetComponent<PlayerLogic>();
        var position = player.transform.position;
        var orbs = GameObject.FindGameObjectsWithTag("Collectible").Length + GameObject.FindGameObjectsWithTag("BonusCollectible").Length;
        state += $" | x {position.x:0.00} y {position.y:0.00} | {player.GetComponent<Renderer>().sharedMaterial.name}"
            + $" | {(player.GetComponent<Movement>().mainCamera.gameObject.activeSelf ? "main" : "off")} camera"
            + $" | {logic.hp.text} | {logic.scoreCounter.text} | timeScale {Time.timeScale}"
            + $" | {GameObject.FindGameObjectsWithTag("Obstacle").Length} obstacles, {orbs} orbs"
            + $" at speed {Scenes.Spawner.obstacle.GetComponent<ObjectMovement>().moveSpeed}";
    }
    Console.WriteLine(state + " | panels: " + string.Join(", ", Scenes.Panels.Where(p => p.activeSelf).Select(p => p.name)));
}
