/*
 * Keeps one FlagState per player id and packs the whole table into bytes: a count byte, then for
 * each entry an id byte and a 16-bit flag word. Axes survive only as their sign, so an axis of 0.3
 * comes back as 1 after a round trip. StoreState and Deserialize both write into states without
 * clearing it, so entries not overwritten remain.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class EntityStateSerializer : MessageBase
{
	internal sealed class FlagState
	{
		public float horizontalAxis;

		public float verticalAxis;

		public bool isEnabled;

		public bool isVisible;

		public bool isLocked;

		public bool isHighlighted;

		public bool isSelected;

		public bool isFocused;

		public FlagState()
		{
		}

		public FlagState(float horizontal, float vertical, bool enabled, bool visible, bool locked, bool highlighted, bool selected, bool focused)
		{
			this.horizontalAxis = horizontal;
			this.verticalAxis = vertical;
			this.isEnabled = enabled;
			this.isVisible = visible;
			this.isLocked = locked;
			this.isHighlighted = highlighted;
			this.isSelected = selected;
			this.isFocused = focused;
		}
	}

	/// <summary>
	/// Keyed by player id; ids and the entry count are written as single bytes, so an id of 256 is
	/// written as 0 and more than 255 entries overflow the count.
	/// </summary>
	public Dictionary<int, FlagState> states = new Dictionary<int, EntityStateSerializer.FlagState>();

	public EntityStateSerializer()
	{
	}

	public EntityStateSerializer(byte[] data) : base(data)
	{
	}

	/// <summary>
	/// Stores under message.PlayerId, so a later message with the same key replaces the earlier state;
	/// the highlighted flag is always stored as false here.
	/// </summary>
	public void StoreState(InputMessage message)
	{
		this.states[message.PlayerId] = new EntityStateSerializer.FlagState(message.Input.asbv, message.Input.asbw, message.Input.asbx, message.Input.asby, message.Input.asbz, false, message.Input.ascb, message.Input.asca);
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Output length is 1 + 3 × count bytes, for example 7 bytes for two players.
				binaryWriter.Write((byte)this.states.Count);
				foreach (KeyValuePair<int, EntityStateSerializer.FlagState> current in this.states)
				{
					binaryWriter.Write((byte)current.Key);
					binaryWriter.Write(this.EncodeFlags(current.Value));
				}
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				int num = (int)binaryReader.ReadByte();
				for (int i = 0; i < num; i++)
				{
					int num2 = (int)binaryReader.ReadByte();
					// Reads the flags as a little-endian Int16 to match BinaryWriter in Serialize;
					// an existing entry for the id is replaced.
					this.states[num2] = this.DecodeFlags(binaryReader.ReadInt16(), num2);
				}
			}
		}
	}

	private short EncodeFlags(EntityStateSerializer.FlagState state)
	{
		// Bits: 1 enabled, 2 visible, 4 highlighted, 8 locked, 16/32 positive/negative horizontal,
		// 64/128 positive/negative vertical, 256 selected, 512 focused; enabled, visible, negative
		// horizontal and selected give 1+2+32+256 = 291.
		short num = 0;
		if (state.isEnabled)
		{
			num |= 1;
		}
		if (state.isVisible)
		{
			num |= 2;
		}
		if (state.isHighlighted)
		{
			num |= 4;
		}
		if (state.isLocked)
		{
			num |= 8;
		}
		if (state.horizontalAxis > 0f)
		{
			num |= 16;
		}
		else if (state.horizontalAxis < 0f)
		{
			num |= 32;
		}
		if (state.verticalAxis > 0f)
		{
			num |= 64;
		}
		else if (state.verticalAxis < 0f)
		{
			num |= 128;
		}
		if (state.isSelected)
		{
			num |= 256;
		}
		if (state.isFocused)
		{
			num |= 512;
		}
		return num;
	}

	private EntityStateSerializer.FlagState DecodeFlags(short flags, int id)
	{
		EntityStateSerializer.FlagState result = new EntityStateSerializer.FlagState();
		if ((flags & 1) != 0)
		{
			result.isEnabled = true;
		}
		if ((flags & 2) != 0)
		{
			result.isVisible = true;
		}
		if ((flags & 4) != 0)
		{
			result.isHighlighted = true;
		}
		if ((flags & 8) != 0)
		{
			result.isLocked = true;
		}
		// When both sign bits are set the positive one wins; EncodeFlags never sets both, and a
		// zero axis sets neither and decodes as 0.
		if ((flags & 16) != 0)
		{
			result.horizontalAxis = 1f;
		}
		else if ((flags & 32) != 0)
		{
			result.horizontalAxis = -1f;
		}
		if ((flags & 64) != 0)
		{
			result.verticalAxis = 1f;
		}
		else if ((flags & 128) != 0)
		{
			result.verticalAxis = -1f;
		}
		if ((flags & 256) != 0)
		{
			result.isSelected = true;
		}
		if ((flags & 512) != 0)
		{
			result.isFocused = true;
		}
		return result;
	}
}
