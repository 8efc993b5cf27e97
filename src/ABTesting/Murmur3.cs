/*
 * Computes the 32-bit x86 MurmurHash3 of the first length bytes of data under a seed. Each
 * four-byte block is mixed into the hash, then the one to three leftover bytes are mixed in once,
 * and last the length and a final mix spread every bit.
 */
namespace ABTesting
{
	/// <summary>
	/// The 32-bit MurmurHash3 of a byte array (the x86 variant), which spreads players evenly over
	/// the groups of a test.
	/// </summary>
	internal static class Murmur3
	{
		public static uint MurmurHash3_x86_32(byte[] data, uint length, uint seed)
		{
			const uint c1 = 0xcc9e2d51;
			const uint c2 = 0x1b873593;
			uint hash = seed;
			int blocks = (int)(length / 4);
			for (int i = 0; i < blocks; i++)
			{
				// Each block is read little-endian, lowest byte first.
				uint k = (uint)(data[i * 4] | data[i * 4 + 1] << 8 | data[i * 4 + 2] << 16 | data[i * 4 + 3] << 24);
				k *= c1;
				k = RotateLeft(k, 15);
				k *= c2;
				hash ^= k;
				hash = RotateLeft(hash, 13);
				hash = hash * 5 + 0xe6546b64;
			}
			uint tail = 0;
			int offset = blocks * 4;
			// Length 7 leaves bytes 4 to 6 here; the cases fall through so all three are taken.
			switch (length & 3)
			{
				case 3:
					tail ^= (uint)data[offset + 2] << 16;
					goto case 2;
				case 2:
					tail ^= (uint)data[offset + 1] << 8;
					goto case 1;
				case 1:
					tail ^= data[offset];
					tail *= c1;
					tail = RotateLeft(tail, 15);
					tail *= c2;
					hash ^= tail;
					break;
			}
			hash ^= length;
			hash ^= hash >> 16;
			hash *= 0x85ebca6b;
			hash ^= hash >> 13;
			hash *= 0xc2b2ae35;
			hash ^= hash >> 16;
			return hash;
		}

		private static uint RotateLeft(uint value, int bits)
		{
			return value << bits | value >> (32 - bits);
		}
	}
}
