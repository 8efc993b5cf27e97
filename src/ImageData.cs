/*
 * Holds raw image bytes and their format for protobuf, with the bytes as field 1 and the format as
 * field 2. The parameterless constructor exists for the serializer. Code creates instances from
 * bytes and a format, which defaults to Jpg.
 */
using System.Diagnostics;
using ProtoBuf;

[ProtoContract]
internal sealed class ImageData
{
	[System.Obsolete("Used only by Protobuf")]
	public ImageData() { }

	public ImageData(byte[] bytes, ImageFormats encoding = ImageFormats.Jpg)
	{
		this.ImageBytes = bytes;
		this.Format = encoding;
	}

	[ProtoMember(1)]
	public byte[] ImageBytes
	{
		get { return this.m_Image; }
		set { this.m_Image = value; }
	}

	[ProtoMember(2)]
	public ImageFormats Format
	{
		get { return this.m_ImageEncoding; }
		set { this.m_ImageEncoding = value; }
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] byte[] m_Image;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] ImageFormats m_ImageEncoding;
}
