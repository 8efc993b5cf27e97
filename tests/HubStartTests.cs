using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The way from the login screen into the hub, as the program runs it: the start builds the login
// screen and the hub's scene, and the player's actions come on its input.
public class HubStartTests
{
    [Fact]
    public void ASignedInPlayerReachesTheHubWhoseStartRunsToTheGarageWithTheAccountsRobot()
    {
        string data = Path.Combine(Path.GetTempPath(), "HubStartTests" + Guid.NewGuid().ToString("N"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory
        };
        start.Environment["GAME_DATA_PATH"] = data;
        string output;
        try
        {
            using (Process player = Process.Start(start))
            {
                // A new account has given no e-mail address, and says that it gives none.
                player.StandardInput.Write("wait 30\ntype Username alice\ntype Password secret1\nclick LoginButton\nwait 100\nclick SkipEmail\nwait 600\nscreen\n");
                player.StandardInput.Close();
                output = player.StandardOutput.ReadToEnd();
                player.WaitForExit();
            }
        }
        finally
        {
            if (Directory.Exists(data))
                Directory.Delete(data, true);
        }

        // The start's last step of the first load is told to the analytics; the screen comes after.
        string end = "gameLoading: " + StringLookup.Lookup(1458718056);
        Assert.Contains(end, output);
        string screen = output.Substring(output.LastIndexOf(end, StringComparison.Ordinal));
        Assert.DoesNotContain("UIRoot", screen);
        Assert.DoesNotContain("ErrorDialog", screen);
        int garage = screen.IndexOf("\n    Garage\n", StringComparison.Ordinal);
        Assert.True(garage > 0, screen);
        Assert.Contains("Name: \"" + GameServer.Catalog.StartingRobot(0).Name + "\"", screen.Substring(garage));
    }
}
