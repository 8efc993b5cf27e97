using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Xunit;

public class ProjectSzTests
{
    [Fact]
    public void HiddenStringsMatchWhereverTheyAreLookedUp()
    {
        // The sanitizer builds its marker from one lookup and the caller from another.
        string text = "name" + StringLookup.Lookup(1458725843);
        string other = "name" + StringLookup.Lookup(1458725851);

        Assert.True(TextSanitizer.ContainsMarkerText(ref text));
        Assert.False(TextSanitizer.ContainsMarkerText(ref other));
    }

    [Fact]
    public void AMachineAndItsSecondaryBelongToTheirPlayerUntilUnregistered()
    {
        var registry = new TargetRegistryService();
        int primary = TargetRegistryService.PrimaryMachineId(3);
        int secondary = TargetRegistryService.SecondaryMachineId(3);

        registry.AddTargetId(TargetType.Player, 3, primary);
        registry.AddTargetId(TargetType.Player, 3, secondary);
        registry.RegisterTarget(TargetType.Player, 3, primary);
        registry.RegisterTarget(TargetType.TeamBase, 1, 1);

        Assert.Equal(6, registry.GetTargetId(TargetType.Player, 3));
        Assert.Equal(3, registry.GetOwnerId(TargetType.Player, secondary));
        Assert.Equal(new[] { 6, 7 }, registry.GetWeaponIds(TargetType.Player, 3));
        Assert.True(registry.HasTarget(3, secondary));
        Assert.False(registry.IsRegistered(TargetType.TeamBase, 3));

        registry.UnregisterOwner(TargetType.Player, 3);

        Assert.False(registry.IsRegistered(TargetType.Player, 3));
        Assert.Empty(registry.GetWeaponIds(TargetType.Player, 3));
        Assert.Throws<KeyNotFoundException>(() => registry.GetOwnerId(TargetType.Player, primary));
        Assert.True(registry.IsRegistered(TargetType.TeamBase, 1));
    }
}
