/*
 * Serializes a message made of an integer id and a list of boolean flags to bytes and reads it
 * back. The binary layout is a 32-bit id, then a 32-bit count, then one BinaryWriter boolean per
 * flag, in list order. Deserialize must read the fields in exactly the order Serialize writes
 * them.
 */
using System;
using System.IO;
using Svelto.DataStructures;
internal sealed class FlagListMessage:MessageBase
{
	public FlagListMessage(int id,FasterList<bool> flags)
	{
		this.SetId(id);
		this.SetFlags(flags);
	}
	public FlagListMessage(byte[] bytes):base(bytes)
	{
	}
	public int GetId()
	{
		return this.id;
	}
	private void SetId(int value)
	{
		this.id=value;
	}
	public FasterList<bool> GetFlags()
	{
		return this.flags;
	}
	private void SetFlags(FasterList<bool> value)
	{
		this.flags=value;
	}
	public override byte[] Serialize()
	{
		byte[] result;
		using(var memoryStream=new MemoryStream())
		{
			using(var binaryWriter=new BinaryWriter(memoryStream))
			{
				// The id and the count come first so that Deserialize knows how many booleans to
				// read.
				binaryWriter.Write(this.GetId());
				binaryWriter.Write(this.GetFlags().Count);
				for(int i=0;i<this.GetFlags().Count;i++)
				{
					binaryWriter.Write(this.GetFlags()[i]);
				}
				result=memoryStream.ToArray();
			}
		}
		return result;
	}
	public override void Deserialize(byte[] data)
	{
		// A fresh list replaces any earlier flags, so deserializing twice does not append to old
		// data.
		this.SetFlags(new FasterList<bool>());
		using(var input=new MemoryStream(data))
		{
			using(var binaryReader=new BinaryReader(input))
			{
				this.SetId(binaryReader.ReadInt32());
				// The count read here controls the loop below. A stream that ends early makes the
				// reader throw.
				var num=binaryReader.ReadInt32();
				for(int i=0;i<num;i++)
				{
					this.GetFlags().Add(binaryReader.ReadBoolean());
				}
			}
		}
	}
	private int id;
	private FasterList<bool> flags;
}
