/*
 * Round-trip and handler tests. TransformPacket and PlacementMessage are serialized to bytes and
 * read back within tolerances. A crate is written in the layout CrateListSerializer reads and then
 * queried slot by slot. A clan event is applied to cached members, and CubeCommand applies heals
 * to a machine's cubes. The static SessionCache is saved first and restored in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class ProjectCTests
{
    [Fact]
    public void ATransformPacketComesBackFromItsBytes()
    {
        Quaternion rotation = Quaternion.Euler(10f, 70f, -20f);
        TransformPacket sent = new TransformPacket(new Vector3(12.5f, -3.25f, 400f), rotation, 77);

        TransformPacket received = new TransformPacket(sent.Serialize());

        Assert.Equal(77, received.Sequence);
        // Packing loses precision, so position and rotation are compared within 0.05 and half a
        // degree rather than exactly.
        Assert.True(Vector3.Distance(sent.Position, received.Position) < 0.05f);
        Assert.True(Quaternion.Angle(rotation, received.Rotation) < 0.5f);
    }

    [Fact]
    public void PackingClampsToThePrecisionsRangeAndKeepsTheRotationOfANegativeW()
    {
        // A quaternion and its negation are one rotation; the packed one is the one with w >= 0.
        Quaternion turned = Quaternion.Euler(30f, 40f, 50f);
        Quaternion rotation = new Quaternion(-turned.x, -turned.y, -turned.z, -turned.w);
        PlacementMessage sent = new PlacementMessage(CapturePointIndex.Third, new Vector3(1000f, -2000f, 5f), rotation);

        PlacementMessage received = new PlacementMessage(sent.Serialize());

        Assert.Equal(CapturePointIndex.Third, received.Owner);
        // x and y, at 1000 and -2000, come back clamped to 768 and -768, while z at 5 is within
        // range and kept.
        Assert.Equal(768f, received.Position.x, 2);
        Assert.Equal(-768f, received.Position.y, 2);
        Assert.Equal(5f, received.Position.z, 1);
        // The sent rotation had w below zero; the received one has w at or above zero yet is
        // within a degree of it.
        Assert.True(received.Rotation.w >= 0f);
        Assert.True(Quaternion.Angle(rotation, received.Rotation) < 1f);
    }

    [Fact]
    public void ACratesSlotsRunOverItsRegularCubesThenItsPremiumOnes()
    {
        CrateDefinition crate = CrateListSerializer.DeserializeCrates(OneCrate())[0];
        CrateDefinition.CubeSlotState slot = new CrateDefinition.CubeSlotState();

        Assert.Equal("crate-1", crate.abzw);
        Assert.Equal(Loot.CrateSource.DailyLogin, crate.abzy);
        Assert.Equal("3", crate.acaa[1]);
        Assert.False(crate.acaf());

        // Slots count from 0 over the regular cubes 11 and 22, so slot 1 is 22 with amount 2, and
        // acai is false for a regular cube.
        crate.acah(1, ref slot);
        Assert.Equal(22u, slot.acaj);
        Assert.Equal(2u, slot.acal);
        Assert.False(slot.acai);

        // Slot 2 is past the two regular cubes, so it is the first premium cube, 33, and acai is
        // true.
        crate.acah(2, ref slot);
        Assert.Equal(33u, slot.acaj);
        Assert.Equal(Loot.CubeRarity.Common, slot.acak);
        Assert.True(slot.acai);

        // There are only three cubes, so slot 3 throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => crate.acah(3, ref slot));
    }

    private static byte[] OneCrate()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            // Written in the order the serializer reads: the crate count, name, category, source
            // and a flag, then one entry whose key 1 and value "3" acaa[1] reads, then the regular
            // and the premium cube lists.
            writer.Write((short)1);
            writer.Write("crate-1");
            writer.Write((byte)Loot.CrateCategory.Gold);
            writer.Write((byte)Loot.CrateSource.DailyLogin);
            writer.Write(false);
            writer.Write((byte)1);
            writer.Write(1);
            writer.Write("3");
            WriteCubes(writer, new uint[] { 11, 22 });
            WriteCubes(writer, new uint[] { 33 });
            return stream.ToArray();
        }
    }

    private static void WriteCubes(BinaryWriter writer, uint[] ids)
    {
        // Each list is a byte count, then per cube its id, an amount (2 for cube 22, 1 for the
        // others) and a rarity.
        writer.Write((byte)ids.Length);
        foreach (uint id in ids)
        {
            writer.Write(id);
            writer.Write((ushort)(id == 22 ? 2 : 1));
            writer.Write((byte)Loot.CubeRarity.Common);
        }
    }

    [Fact]
    public void AClanMemberEventPromotingANewLeaderDemotesTheOldOneAndSetsTheFieldsItCarries()
    {
        // The clan's cache is there once a player has signed in.
        Authentication.User.Initialize("ann", null, "token", false, null);
        // Saved so the finally block can put back whatever cache the signed-in session had.
        Dictionary<string, ClanMemberEntry> saved = SessionCache.itemsByKey;
        try
        {
            ClanMemberEntry ann = new ClanMemberEntry("ann", ItemState2.Accepted, new FlagCountMessage(false, 0), ClanRole.Leader, true, 10);
            ClanMemberEntry bob = new ClanMemberEntry("bob", ItemState2.Accepted, new FlagCountMessage(false, 0), ClanRole.Member, false, 20);
            SessionCache.itemsByKey = new Dictionary<string, ClanMemberEntry> { { "ann", ann }, { "bob", bob } };
            ExitGames.Client.Photon.EventData changed = new ExitGames.Client.Photon.EventData
            {
                Parameters = new Dictionary<byte, object>
                {
                    { (byte)SocialServiceLayer.Photon.SocialParameterCode.UserName, "bob" },
                    { (byte)SocialServiceLayer.Photon.SocialParameterCode.ClanMemberRank, ClanRole.Leader },
                    { (byte)SocialServiceLayer.Photon.SocialParameterCode.IsOnline, true },
                    { (byte)SocialServiceLayer.Photon.SocialParameterCode.UseCustomAvatar, true },
                }
            };

            new ClanMemberDataChangedHandler().OnEventObject(changed);

            // Making bob leader demotes ann from Leader to Officer.
            Assert.Equal(ClanRole.Officer, ann.GetRole());
            Assert.Equal(ClanRole.Leader, bob.GetRole());
            Assert.True(bob.IsOnline());
            // Fields the event does not carry keep their values: bob's status stays Accepted and
            // the rank info's Amount stays 0.
            Assert.Equal(ItemState2.Accepted, bob.GetStatus());
            Assert.True(bob.GetRankInfo().IsEnabled);
            Assert.Equal(0, bob.GetRankInfo().Amount);
        }
        finally
        {
            SessionCache.itemsByKey = saved;
            // Sign-out runs in finally too, so later tests start without this user.
            Authentication.User.ClearAuthenticationStatus();
        }
    }

    [Fact]
    public void AHealForAMachineRaisesItsCubesAndBringsBackADestroyedOneAtFullHealth()
    {
        TargetRegistryService registry = new TargetRegistryService();
        registry.RegisterTarget(Simulation.Hardware.Weapons.TargetType.Player, 3, 6);
        CubeRegistry grid = new CubeRegistry();
        WeaponTargetMap grids = new WeaponTargetMap();
        grids.Add(Simulation.Hardware.Weapons.TargetType.Player, 6, grid);
        // The damaged cube has 40 of 100 health and a queued heal of 30; the destroyed one has no
        // health and some respawn progress.
        CubeEntity damaged = new CubeEntity(null, null, new Byte3(1, 2, 3), 0) { MaxHealth = 100, currentHealth = 40, queuedHeal = 30 };
        CubeEntity destroyed = new CubeEntity(null, null, new Byte3(1, 2, 4), 0) { MaxHealth = 50, respawnProgress = 20 };
        grid.RegisterVoxelObject(damaged.gridPosition, damaged, null);
        grid.RegisterVoxelObject(destroyed.gridPosition, destroyed, null);
        CubeCommand command = new CubeCommand
        {
            InventoryService = new EntityGroupWriter { TargetMap = grids, TargetRegistry = registry },
            SlotService = registry
        };
        List<CubeSegment> heals = new List<CubeSegment> { Heal(damaged, 30), Heal(destroyed, 40) };

        // The payload names machine 6, whose grid was registered for players above.
        command.Inject(new TargetPayload(6, heals, Simulation.Hardware.Weapons.TargetType.Player, Simulation.Hardware.Weapons.TargetType.Player)).Execute();

        // 40 + 30 = 70, and the queued heal is used up. The destroyed cube's heal of 40 could not
        // reach 50 by adding, yet it comes back at its full MaxHealth of 50 with its respawn
        // progress cleared.
        Assert.Equal(70, damaged.currentHealth);
        Assert.Equal(0, damaged.queuedHeal);
        Assert.Equal(50, destroyed.currentHealth);
        Assert.Equal(0, destroyed.respawnProgress);
    }

    /// <summary>
    /// A heal segment is matched to a cube by grid position, so it copies the cube's position along
    /// with the amount.
    /// </summary>
    private static CubeSegment Heal(CubeEntity cube, int amount)
    {
        CubeSegment segment = new CubeSegment();
        segment.gridPosition = cube.gridPosition;
        segment.value = amount;
        return segment;
    }
}
