using System.IO;
using UnityEngine;
using Xunit;

// The hub's settings side, each job through its own classes as the hub's container joins them.
[Collection("EngineHost")]
public class SettingsTests
{
    [Fact]
    public void AKeyBoundOnTheControlsScreenIsSavedAndLoadedBackAfterTheDefaultsReturn()
    {
        Authentication.User.Initialize("controls-test", null, "token", false, null);
        SaveDataManager save = new SaveDataManager();
        try
        {
            Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
            // The hub's Esc action, whose keyboard row is the 57th action's first.
            ActionElementBinding escape = new InputBindingsBuilder().BuildCategories()[0].Items[168];
            EngineHost.KeyDown(KeyCode.Escape);
            EngineHost.RunFrame();
            PollingAssignment polled = new PollingAssignment(Rewired.ControllerType.Keyboard);
            Assert.True(polled.PollInput());
            EngineHost.KeyUp(KeyCode.Escape);
            escape.AssignPolledElement(polled);
            save.Save();
            save.ResetToDefaultMaps();
            Assert.Equal(string.Empty, PlayerInputService.GetInstance().GetButtonKeyLabel(StringLookup.Lookup(1458754174)));

            save.Load();

            Assert.Equal("ESCAPE", PlayerInputService.GetInstance().GetButtonKeyLabel(StringLookup.Lookup(1458754174)));
        }
        finally
        {
            save.DeleteSaveFile();
            save.ResetToDefaultMaps();
            Authentication.User.ClearAuthenticationStatus();
        }
    }
}
