/*
 * Packs a rigid body snapshot into bytes and rebuilds it from them. Serialize writes a timing
 * prefix and then the mass as a float. After those come velocity, position, rotation, angular
 * velocity and centre of mass, each compressed to three components; Deserialize must read the same
 * fields in the same order with matching precision settings. The timing prefix is the time elapsed
 * since the previous Serialize or ResetTimer, tracked in static fields that every instance shares,
 * and the reader skips it.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Compact byte form of a rigidbody's state
/// </summary>
internal sealed class PhysicsSnapshot2
{
    /// <summary>
    /// Written uncompressed as a 4-byte float.
    /// </summary>
    public float mass;
    /// <summary>
    /// Deserialize replaces this with a new instance before filling it.
    /// </summary>
    public PhysicsSnapshot.RigidbodyState bodyState;
    public Vector3 velocity;

    /// <summary>
    /// Static, so every snapshot measures its timing from the last write by any instance.
    /// </summary>
    private static float _lastRealtime = Time.realtimeSinceStartup;
    private static DateTime _lastUtcTime = DateTime.UtcNow;

    /// <summary>
    /// bodyState is built from body, while mass and velocity come from the arguments.
    /// </summary>
    public PhysicsSnapshot2(Rigidbody body, Vector3 position, Vector3 velocity, float mass)
    {
        this.mass = mass;
        bodyState = new PhysicsSnapshot.RigidbodyState(body);
        this.velocity = velocity;
    }

    public PhysicsSnapshot2(byte[] data)
    {
        Deserialize(data);
    }

    /// <summary>
    /// 46 bytes: a 4-byte float and an 8-byte double of timing, a 4-byte mass, and fifteen 16-bit
    /// components (30 bytes), matching what Deserialize reads.
    /// </summary>
    public static int GetSerializedSize()
    {
        return 46;
    }

    public byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            // Writing the timing also resets the shared marks, so each Serialize shifts the
            // baseline for the next one.
            WriteTiming(writer);
            writer.Write(mass);

            Compression.CubeVector packedVelocity = Compression.CompressVector(velocity, Compression.FloatPrecision.Motion);
            writer.Write(packedVelocity.x);
            writer.Write(packedVelocity.y);
            writer.Write(packedVelocity.z);

            Compression.CubeVector packedPosition = Compression.CompressVector(bodyState.position, Compression.FloatPrecision.Motion);
            writer.Write(packedPosition.x);
            writer.Write(packedPosition.y);
            writer.Write(packedPosition.z);

            Compression.PackedRotation packedRotation = Compression.CompressRotation(bodyState.rotation, Compression.FloatPrecision.Rotation);
            writer.Write(packedRotation.x);
            writer.Write(packedRotation.y);
            writer.Write(packedRotation.z);

            Compression.CubeVector packedAngularVelocity = Compression.CompressVector(bodyState.angularVelocity, Compression.FloatPrecision.Motion);
            writer.Write(packedAngularVelocity.x);
            writer.Write(packedAngularVelocity.y);
            writer.Write(packedAngularVelocity.z);

            Compression.CubeVector packedCenterOfMass = Compression.CompressVector(bodyState.centerOfMass, Compression.FloatPrecision.CenterOfMass);
            writer.Write(packedCenterOfMass.x);
            writer.Write(packedCenterOfMass.y);
            writer.Write(packedCenterOfMass.z);

            return stream.ToArray();
        }
    }

    public void Deserialize(byte[] data)
    {
        // data must hold at least 46 bytes; BinaryReader throws EndOfStreamException if it runs
        // short.
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            // The timing values are read only to move past them.
            ReadTiming(reader);
            mass = reader.ReadSingle();

            Compression.CubeVector packedVelocity = new Compression.CubeVector();
            packedVelocity.x = reader.ReadInt16();
            packedVelocity.y = reader.ReadInt16();
            packedVelocity.z = reader.ReadInt16();
            velocity = Compression.DecompressVector(packedVelocity, Compression.FloatPrecision.Motion);

            bodyState = new PhysicsSnapshot.RigidbodyState();

            Compression.CubeVector packedPosition = new Compression.CubeVector();
            packedPosition.x = reader.ReadInt16();
            packedPosition.y = reader.ReadInt16();
            packedPosition.z = reader.ReadInt16();
            bodyState.position = Compression.DecompressVector(packedPosition, Compression.FloatPrecision.Motion);

            Compression.PackedRotation packedRotation = new Compression.PackedRotation();
            packedRotation.x = reader.ReadInt16();
            packedRotation.y = reader.ReadInt16();
            packedRotation.z = reader.ReadInt16();
            bodyState.rotation = Compression.DecompressRotation(packedRotation, Compression.FloatPrecision.Rotation);

            Compression.CubeVector packedAngularVelocity = new Compression.CubeVector();
            packedAngularVelocity.x = reader.ReadInt16();
            packedAngularVelocity.y = reader.ReadInt16();
            packedAngularVelocity.z = reader.ReadInt16();
            bodyState.angularVelocity = Compression.DecompressVector(packedAngularVelocity, Compression.FloatPrecision.Motion);

            Compression.CubeVector packedCenterOfMass = new Compression.CubeVector();
            packedCenterOfMass.x = reader.ReadInt16();
            packedCenterOfMass.y = reader.ReadInt16();
            packedCenterOfMass.z = reader.ReadInt16();
            bodyState.centerOfMass = Compression.DecompressVector(packedCenterOfMass, Compression.FloatPrecision.CenterOfMass);

            // The world centre of mass is not sent; it is the local centre turned by rotation and
            // offset by position. Example: position (0,1,0), identity rotation and centre (0,0,2)
            // give (0,1,2).
            bodyState.worldCenterOfMass = bodyState.rotation * bodyState.centerOfMass + bodyState.position;
        }
    }

    private void ReadTiming(BinaryReader reader)
    {
        reader.ReadSingle();
        reader.ReadDouble();
    }

    /// <summary>
    /// Starts a new interval, so the next Serialize measures from this call.
    /// </summary>
    internal static void ResetTimer()
    {
        _lastRealtime = Time.realtimeSinceStartup;
        _lastUtcTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Example: a previous write at realtime 10.0 and now 10.5 writes 0.5 as a float; the UTC gap
    /// is written as a double count of seconds.
    /// </summary>
    private static void WriteTiming(BinaryWriter writer)
    {
        writer.Write(Time.realtimeSinceStartup - _lastRealtime);
        writer.Write((DateTime.UtcNow - _lastUtcTime).TotalSeconds);

        _lastRealtime = Time.realtimeSinceStartup;
        _lastUtcTime = DateTime.UtcNow;
    }
}
