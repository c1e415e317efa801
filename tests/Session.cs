using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scene from typed commands, stepping frames without pacing them on the clock
public abstract class Session
{
    // One archery shot: touch the arrow, drag to a point, hold while the bow turns, release, let it land
    protected const string Hit = "down 540 288\nmove 540 96\nwait 1\nup\nwait 3";
    protected const string Miss = "down 540 288\nmove 740 96\nwait 1\nup\nwait 3";
    // Wiping the cleaning tool over the first two specks of debris
    protected const string CleanHalf = "press OceanClean\ndown 348 960\nwait 0.3\nmove 540 768\nwait 0.2";

    protected Session()
    {
        Program.RealTime = false;
        // Clears progress saved by an earlier test, so each test starts a fresh game.
        PlayerPrefs.DeleteAll();
        Program.Start();
    }

    // Runs the commands (a string may hold several lines) and returns what `show` prints then
    protected static string Play(params string[] commands)
    {
        foreach (string line in commands.SelectMany(c => c.Split('\n')))
            Assert.Equal(string.Empty, Program.Run(line));
        return Program.Show();
    }
}
