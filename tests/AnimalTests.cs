/*
 * Shares the GameTests helpers; writing the prefs file before Launch makes the player start in the
 * realistic style.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Rules of the shown animal: a pinch begun on it, the realistic draw, Goat's idle.</summary>
public partial class GameTests
{
    [Fact]
    public void APinchBegunOnTheAnimalGivesNoTrigger()
    {
        Launch();
        Reveal();
        Assert.DoesNotContain("Animator", Do("pinch 375 667 40 120", "wait 0.3"));
    }

    [Fact]
    public void RealisticDrawsReachAllTwelveRealisticAnimals()
    {
        File.WriteAllText(prefs, "AnimalModel=realistic\n");
        Launch();
        // Distinct counts the different animals across 200 draws, so twelve means each realistic
        // animal came up.
        Assert.Equal(12, Draws(200).Distinct().Count());
    }

    [Fact]
    public void GoatsTapsReachIdle()
    {
        File.WriteAllText(prefs, "AnimalModel=realistic\n");
        Launch();
        // FirstOrDefault stops the lazy draws at the first Goat and leaves it shown; the loop then
        // taps up to 300 times until its Idle line appears.
        Assert.Equal("Goat(Clone)", Draws(500).FirstOrDefault(name => name == "Goat(Clone)"));
        Do("wait 0.1");
        string taps = "";
        for (int tap = 0; tap < 300 && !taps.Contains("Goat(Clone): Idle"); tap++)
        {
            taps += Do("tap 375 667", "wait 0.2");
        }
        Assert.Contains("Animator Goat(Clone): Idle", taps);
    }
}
