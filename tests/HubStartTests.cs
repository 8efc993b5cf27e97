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
        // A new account has given no e-mail address, and says that it gives none.
        string output = Run(null, "wait 30\ntype Username alice\ntype Password secret1\nclick LoginButton\nwait 100\nclick SkipEmail\nwait 600\nscreen\n");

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

    [Fact]
    public void ATestDriveStartedInBuildModeEndsBackInBuildModeWhosePauseMenuEscOpens()
    {
        string output = Run("127.0.0.129", "wait 30\ntype Username bea\ntype Password secret1\nclick LoginButton\nwait 100\nclick SkipEmail\nwait 600\n" +
            "bind #1458754174 Escape\nclick EditButton\nwait 300\nclick BuildInventoryButton\nwait 10\nclick TestButton\nwait 900\nkey Escape\nwait 30\nclick Quit\nwait 900\nscreen\nkey Escape\nwait 10\nscreen\n");

        // The hub's scene loaded again after the test drive's quit; its start ends in build mode.
        string back = output.Substring(output.LastIndexOf(StringLookup.Lookup(1458771853) + StringLookup.Lookup(1458763058), StringComparison.Ordinal));
        string[] screens = back.Split("MainThreadCaller");
        Assert.Equal(3, screens.Length);
        Assert.Contains("\n    BuildModeButtons\n", screens[1]);
        Assert.DoesNotContain("\n    Garage\n", screens[1]);
        Assert.Contains("\n    PauseMenu\n      BuildMode\n", screens[2]);
    }

    // The start run with the given actions on its input, against the servers' stand-in at the given
    // address (none: the default one); what it printed.
    static string Run(string server, string actions)
    {
        string data = Path.Combine(Path.GetTempPath(), "HubStartTests" + Guid.NewGuid().ToString("N"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\"" + (server == null ? "" : " --server " + server))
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
                player.StandardInput.Write(actions);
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
        return output;
    }
}
