/*
 * Lists four network channel kinds, implicitly numbered from ReliableChannel at 0 to
 * DestructionChannel at 3.
 */
namespace RCNetwork.UNet
{
    public enum DefaultNetworkChannels
    {
        ReliableChannel,
        UnreliableChannel,
        MovementChannel,
        DestructionChannel,
    }
}
