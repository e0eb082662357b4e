/*
 * Drives the game through a Player built on a temporary prefs file, capturing its console output
 * so each test asserts on the log of one batch of commands. xUnit builds a new GameTests for every
 * test, so the constructor redirects Console.Out and Dispose restores it and deletes the prefs
 * file. Launch must run before Do, because Do sends each line to the player that Launch created.
 * Printed slices the shared writer from its length before the action. Other helpers read the
 * engine's scene to see which objects are active and where the animal stands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each thing the game does, run through the player's own scene and commands.</summary>
public partial class GameTests : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// GetTempFileName creates an empty file, so a test that presets a saved style must write it
    /// before Launch, which hands this path to the Player.
    /// </summary>
    private readonly string prefs = Path.GetTempFileName();
    private Player player;

    public GameTests() => Console.SetOut(output);

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>
    /// Replaces player, so a Launch after quit starts a new Player on the same prefs file.
    /// </summary>
    private string Launch(bool gyroscope = true) => Printed(() => player = new Player(gyroscope, prefs));

    private string Do(params string[] lines) => Printed(() => Array.ForEach(lines, player.Command));

    private string Printed(Action action)
    {
        // The writer keeps everything, so taking its length first makes the substring only this
        // action's text; for example, 200 characters before and 260 after returns the last 60.
        int start = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(start);
    }

    /// <summary>
    /// Turns tracking on, shows the card, ends the countdown and lets 0.3 s pass, which leaves an
    /// animal shown.
    /// </summary>
    private string Reveal() => Do("EasyAR_Startup StartTrack", "card in", "CountDown CountdownOver", "wait 0.3");

    /// <summary>
    /// GameObject.Find returns only active objects, so this tells whether a named object is shown.
    /// </summary>
    private static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Takes the first scene object whose name ends in (Clone), or null when there is none.
    /// </summary>
    private static GameObject Animal() => Host.Scene.FirstOrDefault(go => go.name.EndsWith("(Clone)"));

    private static string TimeLabel() => GameObject.Find("Time")?.GetComponent<Text>().text;

    /// <summary>
    /// The pattern is a regex, so animal names must be escaped, as the tap test does.
    /// </summary>
    private static int Count(string log, string pattern) => Regex.Matches(log, pattern).Count;

    /// <summary>Shows animals one after another, as the app's ShowTarget does, and names each.</summary>
    private IEnumerable<string> Draws(int count)
    {
        // The iterator is lazy: a draw runs only when the caller pulls the next name, so
        // FirstOrDefault stops at its match and Count pulls them all.
        for (int draw = 0; draw < count; draw++)
        {
            // StopUnity removes the current animal first, so Animal finds only the one ShowTarget
            // has just made.
            Do("EasyAR_Startup StopUnity", "EasyAR_Startup ShowTarget");
            yield return Animal().name;
        }
    }

    [Fact]
    public void LaunchLoadsBothBundlesHidesTheSplashOnceAndLoadsTheCardWithTrackingOff()
    {
        string log = Launch();
        Assert.Equal(1, Count(log, "Android: HideSplash"));
        Assert.Contains("Load target (True): 1 (ImageTarget)  -> ImageTracker (EasyAR.ImageTrackerBehaviour)", log);
        Assert.DoesNotContain("发现", Do("card in", "wait 0.2"));
        Assert.Contains("can't read: wait soon", Do("wait soon"));
        Assert.Contains("no active object named Nobody", Do("Nobody Here"));
    }

    [Fact]
    public void ScanFindsTheCardOnlyWhileTracking()
    {
        Launch();
        Assert.DoesNotContain("发现", Do("card in", "card out"));
        Do("EasyAR_Startup StartTrack");
        Assert.True(Shown("ScanBox"));
        Assert.Contains("发现:ImageTarget", Do("card in"));
        Assert.False(Shown("ScanBox"));
        Assert.True(Shown("CountDown"));
        // Stripping \r keeps this exact-text check the same under Windows line endings.
        Assert.Equal("> card out\nLost: 1\n", Do("card out").Replace("\r", ""));
        // After one find, the card coming back brings no second 发现 line.
        Assert.DoesNotContain("发现", Do("card in", "wait 0.2"));
    }

    [Fact]
    public void CountdownOverRevealsAnAnimalOfTheSavedStyleAtTheCentre()
    {
        Launch();
        string cartoon = Reveal();
        Assert.StartsWith("Cartoon", Animal().name);
        // With a gyroscope the animal stands 15 units straight ahead of the camera, where the tap
        // at 375 667 in the tap test reaches it.
        Assert.Equal("(0.00, 0.00, 15.00)", Animal().transform.position.ToString());
        Assert.Matches(@"AudioSource: Play cartoonBg[1-6] \(loop\)", cartoon);
        Assert.Equal("120 s", TimeLabel());

        // Changing the pref in the engine between scans is enough: the next reveal reads it.
        PlayerPrefs.SetString("AnimalModel", "realistic");
        string realistic = Do("EasyAR_Startup RescanClick", "card in", "CountDown CountdownOver", "wait 0.3");
        Assert.DoesNotContain("Cartoon", Animal().name);
        Assert.Matches("AudioSource: PlayOneShot des[A-Z]", realistic);

        PlayerPrefs.SetString("AnimalModel", "cartoon");
        string[] names = Draws(40).ToArray();
        // Skip(1).Zip(names) pairs each name with the one before it, so 40 draws check 39
        // neighbours, and none may repeat.
        Assert.All(names.Skip(1).Zip(names), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void ShowTargetSetsTheClockAndShowsOneAnimalAtATime()
    {
        Launch();
        Do("EasyAR_Startup ShowTarget 90", "wait 0.1");
        Assert.Equal("90 s", TimeLabel());
        Do("EasyAR_Startup ShowTarget 30", "wait 0.1");
        Assert.Single(Host.Scene, go => go.name.EndsWith("(Clone)"));
        // A length that does not parse, such as abc, leaves the clock at 120 s.
        Do("EasyAR_Startup StopUnity", "EasyAR_Startup ShowTarget abc", "wait 0.1");
        Assert.Equal("120 s", TimeLabel());
    }

    [Fact]
    public void TimeUpEndsTheGameAndHandsBackToTheApp()
    {
        Launch();
        // 1.1 s into a 3 s clock leaves 1.9 s, which the label shows as 2 s.
        Do("EasyAR_Startup ShowTarget 3", "wait 1.1");
        Assert.Equal("2 s", TimeLabel());
        // Two seconds with the style menu open leave the label at 2 s, so the clock is held while
        // the menu is up; the next 2 s run it out.
        Do("EasyAR_Startup MenuClick", "wait 2", "Canvas CartoonAnimalSelect true");
        Assert.Equal("2 s", TimeLabel());
        string end = Do("wait 2");
        Assert.Null(Animal());
        Assert.False(Shown("Time"));
        Assert.True(Shown("EndBg"));
        Assert.Contains("AudioSource: PlayOneShot arEndMusic", end);
        Assert.Contains("Android: HideView", end);
        // The hand-back to the app comes between 2.3 s and 2.5 s after the previous batch, not at
        // once.
        Assert.DoesNotContain("Android: UnityPlayer_Back", Do("wait 2.3"));
        Assert.Contains("Android: UnityPlayer_Back", Do("wait 0.2"));
    }

    [Fact]
    public void HideTimeShowsNoClockForTheNextAnimal()
    {
        Launch();
        Do("EasyAR_Startup HideTime", "EasyAR_Startup ShowTarget 90", "wait 0.1");
        Assert.NotNull(Animal());
        Assert.False(Shown("Time"));
    }

    [Fact]
    public void TapOnTheAnimalPlaysOneTriggerAndStopsAWalkOrRun()
    {
        Launch();
        Reveal();
        string animal = Animal().name;
        // Two quick taps give nothing within 0.1 s and exactly one Run in the next 0.1 s, so a
        // double tap does not stack triggers.
        Assert.DoesNotContain("Animator", Do("tap 375 667", "tap 375 667", "wait 0.1"));
        Assert.Equal(1, Count(Do("wait 0.1"), $@"Animator {Regex.Escape(animal)}: Run"));
        Assert.Contains($"Animator {animal}: Stop", Do("tap 375 667", "wait 0.3"));
        // A tap at 600 667 misses the animal, so nothing reacts.
        Assert.DoesNotContain("Animator", Do("tap 600 667", "wait 0.3"));
        // After the Stop, no trigger comes for 7 s, but a Run follows within the next second.
        Assert.DoesNotContain("Animator", Do("wait 7"));
        Assert.Contains($"Animator {animal}: Run", Do("wait 1"));
    }

    [Fact]
    public void PlayVoicePlaysItsClipButWolfHowlAndBeerIdle()
    {
        Launch();
        Reveal();
        string animal = Animal().name;
        Assert.Contains("AudioSource: PlayOneShot desWolf", Do($"{animal} PlayVoice desWolf"));
        Assert.DoesNotContain("AudioSource", Do($"{animal} PlayVoice wolfHowl", $"{animal} PlayVoice beerIdle"));
    }

    [Fact]
    public void DragTurnsAndPinchScalesTheAnimalNeverBelowThirtyPercent()
    {
        Launch();
        Reveal();
        Transform animal = Animal().transform;
        Do("drag 375 667 90");
        // eulerAngles wraps into 0 to 360, so 270 is the heading of a turn of -90 degrees about y,
        // checked to one decimal place.
        Assert.Equal(270, animal.rotation.eulerAngles.y, 1);
        Do("pinch 375 667 100 200");
        Assert.True(animal.localScale.x > 1.3f);
        Do("pinch 375 667 300 10", "pinch 375 667 300 10");
        // Two strong shrinking pinches must settle at the floor, so the scale ends between 0.3 and
        // 0.35.
        Assert.InRange(animal.localScale.x, 0.3f, 0.35f);
    }

    [Fact]
    public void ResetTargetPutsTheAnimalBackAtTheCentreAtItsStartScale()
    {
        Launch(gyroscope: false);
        // Without a gyroscope the animal starts away from the centre and the pinch rescales it,
        // giving ResetTarget both to undo.
        Do("EasyAR_Startup ShowTarget", "wait 0.1", "pinch 275 367 100 200");
        Transform animal = Animal().transform;
        Assert.NotEqual("(0.00, 0.00, 15.00)", animal.position.ToString());
        Do("EasyAR_Startup ResetTarget");
        Assert.Equal("(0.00, 0.00, 15.00)", animal.position.ToString());
        Assert.Equal("(1.00, 1.00, 1.00)", animal.localScale.ToString());
    }

    [Fact]
    public void RescanRemovesTheAnimalAndScansAgainButNotAfterTheEnd()
    {
        Launch();
        Reveal();
        Assert.Contains("AudioSource: Stop", Do("EasyAR_Startup RescanClick"));
        Assert.Null(Animal());
        Assert.True(Shown("ScanBox"));
        // The card is still in view, so turning tracking back on finds it again.
        Assert.Contains("发现", Do("wait 0.1"));

        Do("CountDown CountdownOver", "wait 0.1");
        Assert.Contains("AudioSource: Stop", Do($"{Animal().name} ReScan"));
        Assert.Null(Animal());

        Do("EasyAR_Startup ShowTarget 1", "wait 1.1");
        Assert.True(Shown("EndBg"));
        // Once the game has ended, RescanClick and MenuClick do nothing: no sound stops, and
        // neither the scan box nor the style menu appears.
        Assert.DoesNotContain("AudioSource", Do("EasyAR_Startup RescanClick", "EasyAR_Startup MenuClick"));
        Assert.False(Shown("ScanBox"));
        Assert.False(Shown("AnimalModel"));
    }

    [Fact]
    public void StyleMenuSavesTheOtherStyleAndScansAgainWithIt()
    {
        Launch();
        Do("EasyAR_Startup StartTrack", "EasyAR_Startup MenuClick");
        Assert.True(Shown("AnimalModel"));
        // While the style menu is open, a card brings no 发现 line.
        Assert.DoesNotContain("发现", Do("card in"));

        Do("Canvas RealisticAnimalSelect true");
        Assert.True(Shown("SelectConfirm"));
        Assert.Equal("realisticNoti", GameObject.Find("SelectNoti").GetComponent<Image>().sprite.name);
        // Picking a style saves it at once, before confirming; Cancel then writes cartoon back and
        // sets its toggle on again.
        Assert.Contains("AnimalModel=realistic", File.ReadAllText(prefs));
        Do("Canvas CancelSelect");
        Assert.False(Shown("AnimalModel"));
        GameObject cartoon = GameObject.Find("Canvas").GetComponent<UIManager>().cartoonAnimal;
        Assert.True(cartoon.activeSelf && cartoon.GetComponent<Toggle>().isOn);
        Assert.Contains("AnimalModel=cartoon", File.ReadAllText(prefs));
        Assert.Contains("发现", Do("wait 0.1"));

        Do("EasyAR_Startup MenuClick", "Canvas RealisticAnimalSelect true", "Canvas ConfirmClick");
        Assert.False(Shown("AnimalModel"));
        Assert.Contains("发现", Do("wait 0.1"));
        Do("CountDown CountdownOver");
        Assert.DoesNotContain("Cartoon", Animal().name);

        // Choosing the style already saved closes the menu straight away.
        Do("EasyAR_Startup MenuClick", "Canvas RealisticAnimalSelect true");
        Assert.False(Shown("AnimalModel"));
    }

    [Fact]
    public void TheChosenStyleIsThereAtTheNextLaunch()
    {
        Launch();
        // quit ends this Player; the second Launch builds a new one that reads the choice back
        // from the prefs file.
        Do("EasyAR_Startup MenuClick", "Canvas RealisticAnimalSelect true", "Canvas ConfirmClick", "quit");
        Launch();
        Assert.True(GameObject.Find("Canvas").GetComponent<UIManager>().realisticAnimal.GetComponent<Toggle>().isOn);
        Do("EasyAR_Startup ShowTarget");
        Assert.DoesNotContain("Cartoon", Animal().name);
    }

    [Fact]
    public void StopUnityResetsTheSceneAndLeavesTrackingOff()
    {
        Launch();
        // Tracking was on before StopUnity, yet afterwards a card is not found.
        Do("EasyAR_Startup ShowTarget 90", "wait 0.3", "EasyAR_Startup StartTrack");
        Assert.Contains("AudioSource: Stop", Do("EasyAR_Startup StopUnity"));
        Assert.Null(Animal());
        Assert.False(Shown("ScanBox"));
        Assert.False(Shown("Time"));
        Assert.DoesNotContain("发现", Do("card in", "wait 0.2"));
    }

    [Fact]
    public void WithoutAGyroscopeTheAnimalStandsTurnedAndLowerUntilReScan()
    {
        Launch(gyroscope: false);
        Do("EasyAR_Startup ShowTarget", "wait 0.1");
        GameObject animal = Animal();
        // Without a gyroscope the animal stands low and to the left at 15 units deep, and |w|
        // under 0.9 means a turn of more than about 52 degrees, since w is the cosine of half the
        // angle.
        Assert.Equal("(-1.30, -3.90, 15.00)", animal.transform.position.ToString());
        Assert.True(Math.Abs(animal.transform.rotation.w) < 0.9f);
        Do($"{animal.name} ReScan");
        Assert.Null(Animal());
        // The held reference still reads the removed animal's transform, and |w| of 1 to three
        // places means its rotation was set upright again.
        Assert.Equal(1, Math.Abs(animal.transform.rotation.w), 3);
    }

    [Fact]
    public void PauseHidesTheCardResumeFindsItQuitUnloadsIt()
    {
        Launch();
        Assert.DoesNotContain("发现", Do("EasyAR_Startup StartTrack", "pause", "card in", "wait 0.2"));
        Assert.Contains("发现", Do("resume", "wait 0.1"));
        // quit unloads the target and sets the player's Quit flag.
        Assert.Contains("Unload target (True): 1 (ImageTarget)", Do("quit"));
        Assert.True(player.Quit);
    }
}
