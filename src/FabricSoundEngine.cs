/*
 * Plays a robot's sounds through Fabric. When a RobotDataNode is added, its seven robot
 * observables are subscribed to handlers here, and removing the node unsubscribes the same
 * handlers. Each handler receives only an entity ID, looks the node up in the node database, and
 * posts a Fabric event or sets a parameter on the GameObject of that robot's audio root. The
 * database arrives through the IQueryableNodeEngine setter, so it must be set before any
 * observable fires.
 */
using System;
using Fabric;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class FabricSoundEngine : INodesEngine, IQueryableNodeEngine, INodeEngine, IEngine {
    /// <summary>
    /// Set only through the explicit nodesDB setter; every handler reads it to map an entity ID
    /// back to its RobotDataNode.
    /// </summary>
    private IEngineNodeDB nodeDb;

    IEngineNodeDB IQueryableNodeEngine.nodesDB {
        set {
            nodeDb = value;
        }
    }

    /// <summary>
    /// Limits this engine to RobotDataNode, so Add and Remove receive only that type, although both
    /// still check it.
    /// </summary>
    Type[] INodesEngine.AcceptedNodes() {
        return new Type[1] {
            typeof(RobotDataNode)
        };
    }

    public void Add(INode node) {
        if (node is RobotDataNode) {
            RobotDataNode robotNode = node as RobotDataNode;
            robotNode.Robot.GetStartObservable().subscribers += OnPlayStart;
            robotNode.Robot.GetOneShotObservable().subscribers += OnPlayOneShot;
            robotNode.Robot.GetSecondaryPlayObservable().subscribers += OnPlaySecondary;
            robotNode.Robot.GetLoopPlayObservable().subscribers += OnPlayLoop;
            robotNode.Robot.GetSecondaryStopObservable().subscribers += OnStopSecondary;
            robotNode.Robot.GetLoopStopObservable().subscribers += OnStopLoop;
            robotNode.Robot.GetParameterObservable().subscribers += OnSetParameter;
        }
    }

    /// <summary>
    /// Removes the same method groups that Add attached. Delegates built from the same instance and
    /// method compare equal, so each -= detaches the matching += entry.
    /// </summary>
    public void Remove(INode node) {
        if (node is RobotDataNode) {
            RobotDataNode robotNode = node as RobotDataNode;
            robotNode.Robot.GetStartObservable().subscribers -= OnPlayStart;
            robotNode.Robot.GetOneShotObservable().subscribers -= OnPlayOneShot;
            robotNode.Robot.GetSecondaryPlayObservable().subscribers -= OnPlaySecondary;
            robotNode.Robot.GetLoopPlayObservable().subscribers -= OnPlayLoop;
            robotNode.Robot.GetSecondaryStopObservable().subscribers -= OnStopSecondary;
            robotNode.Robot.GetLoopStopObservable().subscribers -= OnStopLoop;
            robotNode.Robot.GetParameterObservable().subscribers -= OnSetParameter;
        }
    }

    /// <summary>
    /// Uses the request's entity ID and Duration with the payload's loop event and parameter name.
    /// If the ID no longer has a node in the database, nothing happens.
    /// </summary>
    private void OnSetParameter(FadePayload payload, FadeRequest request) {
        RobotDataNode robotNode;
        if (nodeDb.TryQueryNode(request.EntityId, out robotNode)) {
            EventManager.Instance.SetParameter(payload.GetLoopEvent(), payload.GetParameterName(), request.Duration,
                ((UnityEngine.Component)robotNode.Details.GetAudioRoot()).gameObject);
        }
    }

    /// <summary>
    /// Stop and play for the main loop both use GetLoopEvent, so a payload's loop is started and
    /// stopped on the same Fabric event and GameObject.
    /// </summary>
    private void OnStopLoop(FadePayload payload, int entityId) {
        RobotDataNode robotNode;
        if (nodeDb.TryQueryNode(entityId, out robotNode)) {
            EventManager.Instance.PostEvent(payload.GetLoopEvent(), EventAction.StopSound,
                ((UnityEngine.Component)robotNode.Details.GetAudioRoot()).gameObject);
        }
    }

    /// <summary>
    /// Secondary play and stop pair on GetSecondaryLoopEvent in the same way.
    /// </summary>
    private void OnStopSecondary(FadePayload payload, int entityId) {
        RobotDataNode robotNode;
        if (nodeDb.TryQueryNode(entityId, out robotNode)) {
            EventManager.Instance.PostEvent(payload.GetSecondaryLoopEvent(), EventAction.StopSound,
                ((UnityEngine.Component)robotNode.Details.GetAudioRoot()).gameObject);
        }
    }

    private void OnPlayLoop(FadePayload payload, int entityId) {
        RobotDataNode robotNode;
        if (nodeDb.TryQueryNode(entityId, out robotNode)) {
            EventManager.Instance.PostEvent(payload.GetLoopEvent(), EventAction.PlaySound,
                ((UnityEngine.Component)robotNode.Details.GetAudioRoot()).gameObject);
        }
    }

    private void OnPlaySecondary(FadePayload payload, int entityId) {
        RobotDataNode robotNode;
        if (nodeDb.TryQueryNode(entityId, out robotNode)) {
            EventManager.Instance.PostEvent(payload.GetSecondaryLoopEvent(), EventAction.PlaySound,
                ((UnityEngine.Component)robotNode.Details.GetAudioRoot()).gameObject);
        }
    }

    /// <summary>
    /// The one-shot and start handlers only post PlaySound; no stop handler here uses their events.
    /// </summary>
    private void OnPlayOneShot(FadePayload payload, int entityId) {
        RobotDataNode robotNode;
        if (nodeDb.TryQueryNode(entityId, out robotNode)) {
            EventManager.Instance.PostEvent(payload.GetOneShotEvent(), EventAction.PlaySound,
                ((UnityEngine.Component)robotNode.Details.GetAudioRoot()).gameObject);
        }
    }

    private void OnPlayStart(FadePayload payload, int entityId) {
        RobotDataNode robotNode;
        if (nodeDb.TryQueryNode(entityId, out robotNode)) {
            EventManager.Instance.PostEvent(payload.GetStartEvent(), EventAction.PlaySound,
                ((UnityEngine.Component)robotNode.Details.GetAudioRoot()).gameObject);
        }
    }
}
