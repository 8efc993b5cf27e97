/*
 * Encodes an endpoint as a short byte message, registers a menu command that forwards a localized
 * string, and declares a float request relation. The command is registered once dependencies are
 * injected and unregistered when the framework is destroyed.
 */
using System;
using System.IO;
using System.Text;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;

internal sealed class SerializedEndpoint : MessageBase
{
    public string Name = StringLookup.Lookup(1458755967);
    public int Port = 2500;

    public SerializedEndpoint(string name, int port)
    {
        Name = name;
        Port = port;
    }

    public SerializedEndpoint(byte[] data) : base(data)
    {
    }

    /// <summary>
    /// Layout is one length byte, the ASCII name, then the first two bytes of
    /// BitConverter.GetBytes(Port); on a little-endian machine 2500 (0x09C4) becomes C4 09.
    /// </summary>
    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            // The length is cast to a byte, so it only describes names under 256 characters.
            stream.WriteByte((byte)Name.Length);
            stream.Write(encoding.GetBytes(Name), 0, Name.Length);
            stream.Write(BitConverter.GetBytes(Port), 0, 2);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            int length = reader.ReadByte();
            Name = encoding.GetString(reader.ReadBytes(length));
            // ReadUInt16 reads the two port bytes little-endian, so ports above 65535 cannot come
            // back.
            Port = reader.ReadUInt16();
        }
    }
}

internal sealed class MenuRegistrationService : IInitialize, IWaitForFrameworkDestruction
{
    [Inject]
    internal CommandRouter OptionsMenu { private get; set; }

    [Inject]
    internal ICommandFactory CommandFactory { private get; set; }

    public void OnDependenciesInjected()
    {
        OptionsMenu.Register(StringLookup.Lookup(1458716836), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716822)), OnCommand, 0, int.MaxValue);
    }

    public void OnFrameworkDestroyed()
    {
        OptionsMenu.Unregister(StringLookup.Lookup(1458716836));
    }

    /// <summary>
    /// Ignores its arguments and always reports the command as handled.
    /// </summary>
    private bool OnCommand(string arguments)
    {
        CommandFactory.Build<ForwardStringCommand>().WithName(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716311))).Execute();
        return true;
    }
}

internal sealed class ProjectileRelations : ShipCombatInstaller
{
    public ProjectileRelations()
    {
        this.AddRelation<FloatRequestBase, FloatRequestWithBoolAnswer, float>();
    }
}
