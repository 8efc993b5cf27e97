/*
 * Plays a heal sound on a player once a heal leaves that player at full health. OnPlayerHealed
 * maps the player id through the registry to an entity id and gets that entity's rigidbody. It
 * then takes an audio game object from the pool and parents it to the rigidbody at its centre of
 * mass. Finally it posts a Fabric play event on that object, so the sound follows the robot.
 */
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

internal sealed partial class PlayerHealAudioPlayer : IInitialize
{
    [Inject]
    internal HealthTracker Health
    {
        private get
        {
            return _health;
        }
        set
        {
            _health = value;
        }
    }

    [Inject]
    internal RigidbodyRegistry Rigidbodies
    {
        private get
        {
            return _rigidbodies;
        }
        set
        {
            _rigidbodies = value;
        }
    }

    [Inject]
    internal TargetRegistryService Registry
    {
        private get
        {
            return _registry;
        }
        set
        {
            _registry = value;
        }
    }

    [Inject]
    internal GameObjectPool Pool
    {
        private get
        {
            return _pool;
        }
        set
        {
            _pool = value;
        }
    }

    private void OnPlayerHealed(int a, int b, int c, TargetType g)
    {
        // A heal amount, c, of zero or less plays nothing.
        if (c <= 0)
        {
            return;
        }

        // Partial heals are silent; the sound plays only when player b has reached full health.
        if (!Health.IsFull(TargetType.Player, b))
        {
            return;
        }

        // The player id is mapped to the registry's entity id before the rigidbody lookup, which
        // is keyed by that id.
        var statePlayerIndex = Registry.GetTargetId(TargetType.Player, b);
        var rigidbody = Rigidbodies.Get(TargetType.Player, statePlayerIndex);
        var gameObject = UseAudioGameObject();
        // Parenting keeps the sound on the moving robot. localPosition is in the rigidbody's local
        // space, as Unity's centerOfMass is, so the object sits at the mass centre.
        gameObject.transform.parent = rigidbody.transform;
        gameObject.transform.localPosition = rigidbody.centerOfMass;
        EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[108], EventAction.PlaySound,
            gameObject);
    }

    /// <summary>
    /// The heal sound plays on an empty object taken from the pool, or made when the pool has none.
    /// </summary>
    private GameObject UseAudioGameObject()
    {
        return Pool.Use(typeof(PlayerHealAudioPlayer).Name, () => new GameObject(typeof(PlayerHealAudioPlayer).Name));
    }

    private HealthTracker _health;

    private RigidbodyRegistry _rigidbodies;

    private TargetRegistryService _registry;

    private GameObjectPool _pool;
}
