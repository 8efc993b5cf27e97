using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ProjectCTests
{
    [Fact]
    public void ATransformPacketComesBackFromItsBytes()
    {
        Quaternion rotation = Quaternion.Euler(10f, 70f, -20f);
        TransformPacket sent = new TransformPacket(new Vector3(12.5f, -3.25f, 400f), rotation, 77);

        TransformPacket received = new TransformPacket(sent.Serialize());

        Assert.Equal(77, received.Sequence);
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
        Assert.Equal(768f, received.Position.x, 2);
        Assert.Equal(-768f, received.Position.y, 2);
        Assert.Equal(5f, received.Position.z, 1);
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

        crate.acah(1, ref slot);
        Assert.Equal(22u, slot.acaj);
        Assert.Equal(2u, slot.acal);
        Assert.False(slot.acai);

        crate.acah(2, ref slot);
        Assert.Equal(33u, slot.acaj);
        Assert.Equal(Loot.CubeRarity.Common, slot.acak);
        Assert.True(slot.acai);

        Assert.Throws<ArgumentOutOfRangeException>(() => crate.acah(3, ref slot));
    }

    private static byte[] OneCrate()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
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
        writer.Write((byte)ids.Length);
        foreach (uint id in ids)
        {
            writer.Write(id);
            writer.Write((ushort)(id == 22 ? 2 : 1));
            writer.Write((byte)Loot.CubeRarity.Common);
        }
    }
}
