/*
 * Places a shield where the local player aims when a module activates, then announces it over the
 * network. Add subscribes OnModuleActivated to each PlayerNode17's activation event and
 * preallocates one shield from the factory, using a key chosen by whether the body is an enemy.
 * OnFrameworkInitialized caches the screen centre and main camera that the handler uses, so
 * activations must follow it. The handler confirms the activation and raycasts from the screen
 * centre against the hover layers. It spawns the shield at the hit point or at full range along
 * the camera's forward axis, then dispatches the shield's final transform.
 */
using System;
using System.Diagnostics;
using RCNetwork.Events;
using Simulation;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using UnityEngine;

internal sealed class ShieldPlacementEngine : INodesEngine, IQueryableNodeEngine, IWaitForFrameworkInitialization, INodeEngine, IEngine
{
    [Inject]
    internal ShieldEntityFactory ServiceFactory
    {
        private get
        {
            ShieldEntityFactory factory = _shieldFactory;
            return factory;
        }
        set
        {
            _shieldFactory = value;
        }
    }
    [Inject]
    internal INetworkCommandDispatcher EventDispatcher
    {
        private get
        {
            INetworkCommandDispatcher dispatcher = _eventDispatcher;
            return dispatcher;
        }
        set
        {
            _eventDispatcher = value;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ShieldEntityFactory _shieldFactory;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private INetworkCommandDispatcher _eventDispatcher;
    private IEngineNodeDB _nodesDB;
    private Vector3 _screenCenter;
    private Camera _camera;
    private TransformPacket2 _transformPacket = new TransformPacket2();
    private PhysicsSnapshot3 _physicsSnapshot = new PhysicsSnapshot3();

    Type[] INodesEngine.AcceptedNodes()
    {
        return new Type[1] { typeof(PlayerNode17) };
    }

    public void Add(INode node)
    {
        if (node is PlayerNode17)
        {
            PlayerNode17 playerNode = node as PlayerNode17;
            playerNode.position.GetActivationEvent().subscribers += new Action<ModuleEquipEvent, int>(OnModuleActivated);
            if (playerNode.body.IsEnemy())
            {
                ServiceFactory.Preallocate(StringLookup.Lookup(1458817500), 1);
            }
            else
            {
                ServiceFactory.Preallocate(StringLookup.Lookup(1458817525), 1);
            }
        }
    }

    public void Remove(INode node)
    {
        if (node is PlayerNode17)
        {
            PlayerNode17 playerNode = node as PlayerNode17;
            playerNode.position.GetActivationEvent().subscribers -= new Action<ModuleEquipEvent, int>(OnModuleActivated);
        }
    }

    IEngineNodeDB IQueryableNodeEngine.nodesDB
    {
        set
        {
            _nodesDB = value;
        }
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // Integer division gives the pixel centre, so 1920x1080 yields (960, 540). A z of 1 makes
        // ScreenToWorldPoint return a point one unit in front of the camera.
        _screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 1f);
        _camera = Camera.main;
    }

    private void OnModuleActivated(ModuleEquipEvent equipEvent, int nodeId)
    {
        Ray ray = _camera.ScreenPointToRay(_screenCenter);
        Vector3 vector = _camera.ScreenToWorldPoint(_screenCenter);
        if (_nodesDB.TryQueryNode<PlayerNode17>(nodeId, out var node))
        {
            node.owner.activationConfirmed.Dispatch(ref nodeId);
            int ownerId = node.body.GetOwnerId();
            Vector3 position;
            Quaternion rotation;
            ShieldEntity shieldEntity;
            // node.vehicle.GetValue() serves as both the ray length and the fallback distance. A
            // miss therefore places the shield that far along forward, measured from the point one
            // unit in front of the camera.
            if (Physics.Raycast(ray, out var hitInfo, node.vehicle.GetValue(), PhysicsLayers.HoverMask))
            {
                // On a hit, the snapshot carries the point, the surface normal and the player's
                // rigidbody, leaves position and rotation zero, and Spawn gets true. The miss path
                // does the reverse and Spawn gets false.
                _physicsSnapshot.Set(hitInfo.point, hitInfo.normal, node.inventory.rb, Vector3.zero, Quaternion.identity, ownerId, true, true);
                shieldEntity = ServiceFactory.Spawn(StringLookup.Lookup(1458817525), _physicsSnapshot, true);
            }
            else
            {
                position = vector + _camera.transform.forward * node.vehicle.GetValue();
                // Rotates the shield's up axis onto the camera's forward direction.
                rotation = Quaternion.FromToRotation(Vector3.up, _camera.transform.forward);
                _physicsSnapshot.Set(Vector3.zero, Vector3.zero, null, position, rotation, ownerId, true, true);
                shieldEntity = ServiceFactory.Spawn(StringLookup.Lookup(1458817525), _physicsSnapshot, false);
            }
            shieldEntity.gameObject.SetActive(true);
            // The packet takes the pose read back from the spawned entity, not the raycast values,
            // so the dispatched transform is the one the factory produced.
            _transformPacket = _transformPacket.SetTransform(shieldEntity.transform.position, shieldEntity.transform.rotation, ownerId);
            EventDispatcher.DispatchCommandOne(NetworkEvent.ShieldSpawned, _transformPacket);
        }
    }
}
