/*
 * A transform packet comes back as sent within small tolerances and takes 13 bytes. Its id of 300
 * keeps only the low byte, 300 - 256 = 44.
 */
using UnityEngine;
using Xunit;

public class ProjectTzTests
{
    [Fact]
    public void ATransformPacketComesBackAsSentWithItsIdCutToOneByte()
    {
        Quaternion turn = Quaternion.Euler(0f, 90f, 0f);
        byte[] data = new TransformPacket2().SetTransform(new Vector3(12.5f, -3f, 40f), turn, 300).Serialize();

        TransformPacket2 received = new TransformPacket2(data);

        Assert.Equal(13, data.Length);
        Assert.Equal(44, received.id);
        Assert.True(Vector3.Distance(new Vector3(12.5f, -3f, 40f), received.position) < 0.05f);
        Assert.True(Quaternion.Angle(turn, received.rotation) < 1f);
    }
}
