using UnityEngine;
using Xunit;

public class SmokeTests : Spiel
{
    [Fact]
    public void RandomLevelPlays()
    {
        Game();
        ErzeugeRaster raster = Find<ErzeugeRaster>();
        raster.startPlaymode("RANDOM");
        Host.Run(0.5f);
        Assert.True(Settings.isPlaying);
        System.Console.WriteLine(Find<LevelManager>().TimerText.text + " " + Find<LevelManager>().Levelcreatortext.text);
        Host.Run(3);
        System.Console.WriteLine(Find<LevelManager>().TimerText.text);
        foreach (string e in Host.Errors) System.Console.WriteLine(e);
    }
}
