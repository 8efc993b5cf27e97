/*
 * Serializes a text message as a 32-bit length followed by the ASCII bytes of the text, and reads
 * it back in the same order.
 */
using System.IO;
using System.Text;
internal sealed class StringMessage:MessageBase
{
	public StringMessage(byte[] bytes):base(bytes)
	{
	}
	public StringMessage(string text)
	{
		this.Text=text;
	}
	/// <summary>
	/// Copies the text and the weapon index from another message.
	/// </summary>
	public StringMessage(StringMessage other)
	{
		this.Text=other.Text;
		this.WeaponIndex=other.WeaponIndex;
	}
	public override byte[] Serialize()
	{
		byte[] result;
		using(var memoryStream=new MemoryStream())
		{
			using(var binaryWriter=new BinaryWriter(memoryStream))
			{
				// With ASCII encoding each character becomes one byte, so the character count
				// equals the number of bytes written.
				binaryWriter.Write(this.Text.Length);
				binaryWriter.Write(Encoding.ASCII.GetBytes(this.Text));
			}
			result=memoryStream.ToArray();
		}
		return result;
	}
	public override void Deserialize(byte[] data)
	{
		using(var input=new MemoryStream(data))
		{
			using(var binaryReader=new BinaryReader(input))
			{
				// The stored length tells the reader how many bytes of ASCII text to read.
				var count=binaryReader.ReadInt32();
				this.Text=Encoding.ASCII.GetString(binaryReader.ReadBytes(count));
			}
		}
	}
	public string Text;
}
