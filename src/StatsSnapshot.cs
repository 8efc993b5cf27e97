/*
 * Deserialises a binary stats record into a StatsSnapshot2 in the constructor, and GetSnapshot
 * returns it afterwards. The layout is: a float, an int count, then count entries of a uint stat
 * id and two floats, then three floats, two uints and one float. BinaryReader reads all of them
 * little-endian.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal sealed class StatsSnapshot
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StatsSnapshot2 snapshot;

	public StatsSnapshot(byte[] serializedObject)
	{
		MemoryStream memoryStream = new MemoryStream(serializedObject);
		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			try
			{
				// Input that is too short throws EndOfStreamException from the constructor, and no
				// snapshot is set.
				float damageAmplifier = binaryReader.ReadSingle();
				Dictionary<InGameStatId, float> dictionary = new Dictionary<InGameStatId, float>();
				Dictionary<InGameStatId, float> dictionary2 = new Dictionary<InGameStatId, float>();
				// The count is not checked. A negative count skips the loop, and a repeated stat
				// id keeps the values from its last entry.
				int num = binaryReader.ReadInt32();
				for (int i = 0; i < num; i++)
				{
					InGameStatId key = (InGameStatId)binaryReader.ReadUInt32();
					float value = binaryReader.ReadSingle();
					float value2 = binaryReader.ReadSingle();
					dictionary[key] = value;
					dictionary2[key] = value2;
				}
				float radius = binaryReader.ReadSingle();
				float height = binaryReader.ReadSingle();
				float movementSpeed = binaryReader.ReadSingle();
				uint lifeTime = binaryReader.ReadUInt32();
				uint enemyId = binaryReader.ReadUInt32();
				float personalSpaceRadius = binaryReader.ReadSingle();
				// Values are read in stream order but passed in a different order, for example
				// enemyId before lifeTime. Any change to the layout has to keep both orders
				// matched.
				SetSnapshot(new StatsSnapshot2(damageAmplifier, dictionary, dictionary2, enemyId, lifeTime, movementSpeed, radius, height, personalSpaceRadius));
			}
			finally
			{
				((IDisposable)binaryReader).Dispose();
			}
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
	}

	public StatsSnapshot2 GetSnapshot()
	{
		return snapshot;
	}

	private void SetSnapshot(StatsSnapshot2 value)
	{
		snapshot = value;
	}
}
