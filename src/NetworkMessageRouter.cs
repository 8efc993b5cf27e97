/*
 * Registers a network client's disconnect and error handlers at construction. A disconnect is
 * forwarded to the listener passed to the constructor. An error is read as an ErrorMessage and
 * logged as the name of its NetworkError code.
 */
using Svelto.Command;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

sealed class NetworkMessageRouter
{
    NetworkListenerBase _connectionsSystem;

    public NetworkMessageRouter(NetworkClient client, NetworkListenerBase connectionsSystem)
    {
        _connectionsSystem = connectionsSystem;
        client.RegisterHandler(MsgType.Disconnect, OnDisconnected);
        client.RegisterHandler(MsgType.Error, OnConnectionError);
    }

    void OnDisconnected(UnityEngine.Networking.NetworkMessage netMsg)
    {
        _connectionsSystem.OnDisconnected();
    }

    void OnConnectionError(UnityEngine.Networking.NetworkMessage netMsg)
    {
        var message = netMsg.ReadMessage<ErrorMessage>();
        Utility.Console.Log(((NetworkError)message.errorCode).ToString());
    }
}
