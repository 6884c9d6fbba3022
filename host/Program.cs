// The start: does what Unity does for this game. It loads level "Main" and runs one frame for each line of
// standard input, printing what changed; at the end of input it saves the prefs, as Unity does on quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnitySampleAssets._2D;

// Each input line becomes buttons, touches, a Horizontal axis and a frame count for
// Input.SetFrame, and then the frames run. After each frame, Report compares the level with the
// objects it saw last time and prints the changes. LoadLevel only marks the level as pending, so
// nothing is built until the first RunFrame.
MainLevel.Register();
Application.LoadLevel("Main");
int frame = 0, plays = 0;
string status = null;
GameObject player = null;
var seen = new HashSet<GameObject>();
string line;
while ((line = Console.ReadLine()) != null)
{
    var buttons = new List<string>();
    var touches = new List<Touch>();
    var axes = new Dictionary<string, float>();
    int frames = 1;
    // A blank line gives no words, so it runs one frame with no input.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    for (int i = 0; i < words.Length; i++)
    {
        if (words[i] == "Jump" || words[i] == "Submit")
            buttons.Add(words[i]);
        else if (words[i] == "touch" && i + 2 < words.Length)
            touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(Number(words[++i]), Number(words[++i])) });
        else if (words[i] == "Horizontal" && i + 1 < words.Length)
            axes["Horizontal"] = Number(words[++i]);
        else if (words[i] == "wait" && i + 1 < words.Length)
            frames = (int)Number(words[++i]);
        else
            Console.WriteLine("unknown word: " + words[i]);
    }
    // The line's input goes to the first of its frames; "wait N" makes them N.
    Input.SetFrame(buttons.ToArray(), touches.ToArray(), axes);
    for (int f = 0; f < frames; f++)
    {
        // RunFrame clears the input when it ends, which is why only the first of these frames sees
        // it.
        Application.RunFrame();
        frame++;
        Report();
    }
}
PlayerPrefs.Save();

void Report()
{
    var said = new List<string>();
    var objects = UnityEngine.Object.FindObjectsOfType<GameObject>();
    var current = GameObject.FindWithTag("Player");
    // A new Player object means the level was built again. The whole new level counts as seen, so
    // its objects are not listed one by one, and the sound count starts again from the new
    // AudioSource.
    if (current != player)
    {
        player = current;
        plays = 0;
        seen = new HashSet<GameObject>(objects);
        said.Add("level " + Application.loadedLevelName + " loaded: " + SetUp());
    }
    said.AddRange(objects.Where(o => !seen.Contains(o)).Select(o => "+ " + o.name + " at " + o.transform.position));
    said.AddRange(seen.Where(o => !objects.Contains(o)).Select(o => "- " + o.name));
    seen = new HashSet<GameObject>(objects);
    var audio = player.GetComponent<AudioSource>();
    // Only whether the count grew is reported, so three plays in one frame still print a single
    // "sound".
    if (audio.plays > plays)
        said.Add("sound");
    plays = audio.plays;

    var camera = Camera.main;
    string now = string.Format("height {0:0.00} score {1} HighScore {2} CoinScore {3} start {4} menu {5} slamming {6} camera y {7:0.00} size {8:0.00}",
        player.transform.position.y, ScoreScript.score, PlayerPrefs.GetInt("HighScore"), PlayerPrefs.GetInt("CoinScore"),
        StartScript.start, StartScript.menuSelect, PlatformerCharacter2D.slamming, camera.transform.position.y, camera.orthographicSize);
    // A frame prints only when a value changed or objects came, went or sounded. Those events
    // follow it, indented.
    if (now != status || said.Count > 0)
        Console.WriteLine("frame " + frame + ": " + now);
    status = now;
    said.ForEach(s => Console.WriteLine("  " + s));
}

// The body's sprite, scale and height, the Animators that run and the rocket pack.
string SetUp()
{
    var body = player.transform.Find("Body");
    var sprite = body.GetComponent<SpriteRenderer>();
    // The search starts at the player itself and then walks its parts in the order they were
    // added, so enabled Animators are named in the order Body, Shark, Squid.
    var animators = player.transform.GetComponentsInChildren<Animator>().Where(a => a.enabled).Select(a => a.gameObject.name).DefaultIfEmpty("none");
    return "sprite " + sprite.sprite.name + (sprite.enabled ? "" : " (hidden)") + " scale " + body.localScale
        + " height " + body.position.y.ToString("0.00") + ", animators on: " + string.Join(" ", animators)
        + ", rocket pack " + (player.transform.Find("RocketPack").GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden");
}

static float Number(string word)
{
    // InvariantCulture keeps the dot as the decimal sign whatever the machine's locale, and a word
    // that is not a number makes float.Parse throw.
    return float.Parse(word, CultureInfo.InvariantCulture);
}
