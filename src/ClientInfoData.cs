/*
 * A network message that carries a username, an auth token, a protocol version and the sender's
 * external IP address, written and read with BinaryWriter and BinaryReader. Serialize and
 * Deserialize must keep the same order: string, string, 32-bit unsigned integer, string. The
 * byte-array constructor passes the buffer to the base class, and the other constructor fills the
 * fields and takes the address from Unity's Network.player.
 */
using System;
using System.IO;

internal sealed class ClientInfoData : MessageBase
{
    private string username;
    private string authToken;
    private uint protocolVersion;
    private string externalAddress;


    public ClientInfoData(byte[] req) : base( req )
    {
    }

    public ClientInfoData(string newName_, string newActive_, uint newFir )
    {
        this.SetUsername( newName_ );
        this.SetAuthToken( newActive_ );
        this.SetProtocolVersion( newFir );
        // The external address is read once, when the message is built, not when it is sent.
        this.SetExternalAddress( UnityEngine.Network.player.externalIP );
    }

    private void SetUsername(string clanName_ )
    {
        this.username = clanName_;
    }

    public string GetUsername()
    {
        return this.username;
    }

    private void SetAuthToken(string clanActive_ )
    {
        this.authToken = clanActive_;
    }

    public string GetAuthToken()
    {
        return this.authToken;
    }

    private void SetProtocolVersion(UInt32 numbOfPlayers_ )
    {
        this.protocolVersion = numbOfPlayers_;
    }

    public UInt32 GetProtocolVersion()
    {
        return this.protocolVersion;
    }

    private void SetExternalAddress(string ipJr_ )
    {
        this.externalAddress = ipJr_;
    }

    public string GetExternalAddress()
    {
        return this.externalAddress;
    }

    public override byte [] Serialize()
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream() )
        {
            using (BinaryWriter binaryWriter = new BinaryWriter( memoryStream) )
            {
                // BinaryWriter writes each string as a length prefix followed by UTF-8 bytes; a
                // null string throws ArgumentNullException.
                binaryWriter.Write(this.GetUsername() );
                binaryWriter.Write(this.GetAuthToken() );
                binaryWriter.Write(this.GetProtocolVersion() );
                binaryWriter.Write(this.GetExternalAddress() );
                // ToArray returns a copy, which stays valid after both streams are disposed.
                result = memoryStream.ToArray();
            }
        }
        return result;
    }


    public override void Deserialize(byte[] buffer )
    {
        using (MemoryStream memoryStream = new MemoryStream(buffer ))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream ))
            {
                // A buffer shorter than the expected layout throws EndOfStreamException partway
                // through, leaving the earlier fields already set.
                this.SetUsername( binaryReader.ReadString() );
                this.SetAuthToken( binaryReader.ReadString() );
                // Reads four bytes, little-endian, matching what Write(uint) produced.
                this.SetProtocolVersion( binaryReader.ReadUInt32() );
                this.SetExternalAddress( binaryReader.ReadString() );
            }
        }
    }
}
