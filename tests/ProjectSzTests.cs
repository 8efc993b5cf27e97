/*
 * Xunit facts that each drive one part of the simulation through its calls and check the result:
 * the sanitizer's marker lookup, the target registry's ownership records, remote error logs, wheel
 * collider creation, track suspension raycasts, message serialization and capture point visuals.
 * Most facts build their own objects, but Authentication.User is static, so the logging fact sets
 * it and then clears it. Several facts depend on call order: the registry must hold an id before
 * it is registered, and a wheel gets its collider only on the tick after it is queued.
 */
using System.Collections.Generic;
using Simulation;
using Simulation.Hardware.Weapons;
using UnityEngine;
using Xunit;

public class ProjectSzTests
{
    [Fact]
    public void HiddenStringsMatchWhereverTheyAreLookedUp()
    {
        // The sanitizer builds its marker from one lookup and the caller from another.
        string text = "name" + StringLookup.Lookup(1458725843);
        string other = "name" + StringLookup.Lookup(1458725851);

        // The text goes by ref, but only the returned flag is checked.
        Assert.True(TextSanitizer.ContainsMarkerText(ref text));
        Assert.False(TextSanitizer.ContainsMarkerText(ref other));
    }

    [Fact]
    public void AMachineAndItsSecondaryBelongToTheirPlayerUntilUnregistered()
    {
        var registry = new TargetRegistryService();
        // For player 3 the asserts below expect these to be 6 and 7.
        int primary = TargetRegistryService.PrimaryMachineId(3);
        int secondary = TargetRegistryService.SecondaryMachineId(3);

        // Both ids are added before registration, so the registry can list them as player 3's
        // weapon ids and map each back to owner 3.
        registry.AddTargetId(TargetType.Player, 3, primary);
        registry.AddTargetId(TargetType.Player, 3, secondary);
        // Registering the primary id makes it the id that GetTargetId returns for player 3.
        registry.RegisterTarget(TargetType.Player, 3, primary);
        // A team base entry under another type and owner shows that unregistering the player
        // leaves other records alone.
        registry.RegisterTarget(TargetType.TeamBase, 1, 1);

        Assert.Equal(6, registry.GetTargetId(TargetType.Player, 3));
        Assert.Equal(3, registry.GetOwnerId(TargetType.Player, secondary));
        Assert.Equal(new[] { 6, 7 }, registry.GetWeaponIds(TargetType.Player, 3));
        Assert.True(registry.HasTarget(3, secondary));
        // Registration is keyed by type and owner: team base owner 1 is registered, owner 3 is
        // not.
        Assert.False(registry.IsRegistered(TargetType.TeamBase, 3));

        // This clears player 3's registration, weapon ids and id-to-owner entries, so the
        // GetOwnerId call below throws KeyNotFoundException.
        registry.UnregisterOwner(TargetType.Player, 3);

        Assert.False(registry.IsRegistered(TargetType.Player, 3));
        Assert.Empty(registry.GetWeaponIds(TargetType.Player, 3));
        Assert.Throws<KeyNotFoundException>(() => registry.GetOwnerId(TargetType.Player, primary));
        Assert.True(registry.IsRegistered(TargetType.TeamBase, 1));
    }

    [Fact]
    public void RemoteErrorLogsNameTheSignedInPlayer()
    {
        var signedIn = new Dictionary<string, string>();
        var signedOut = new Dictionary<string, string>();

        // Each log call reads the user state at the time it runs, so the order of sign-in, log,
        // clear and log matters.
        Authentication.User.Initialize("pilot", null, "token", false, null);
        LoggerUtilities.LogErrorRemotely("failed", string.Empty, signedIn);
        Authentication.User.ClearAuthenticationStatus();
        LoggerUtilities.LogErrorRemotely("failed", string.Empty, signedOut);

        Assert.Equal("pilot", signedIn["username"]);
        // With no user signed in, the fallback text stands in the username entry.
        Assert.Equal("Not Logged in", signedOut["username"]);
    }

    /// <summary>
    /// Counts activations so the test can check that the driven wheel's listener is told once, when
    /// its collider is made.
    /// </summary>
    private sealed class WheelListener : IWheelColliderTarget
    {
        public int activations;

        public void WheelColliderActivated()
        {
            activations++;
        }

        public void SetWheelColliderInfo(WheelColliderData data)
        {
        }
    }

    [Fact]
    public void AVehiclesWheelsGetTheirCollidersOnTheTickAfterTheyAreQueued()
    {
        Rigidbody body = new GameObject("vehicle").AddComponent<Rigidbody>();
        body.mass = 100f;
        // The driven wheel and the support wheel are both queued, and only the driven one has a
        // listener.
        WheelColliderData driven = Wheel(body, "driven", false);
        WheelColliderData support = Wheel(body, "support", true);
        var listener = new WheelListener();
        driven.wheelColliderListener.Add(listener);
        var manager = new WheelColliderManager(body);

        manager.AddWheels(new[] { driven, support });
        // One tick only takes in the queued wheels; neither has a collider yet.
        manager.PhysicsTick(0.02f);

        Assert.Null(driven.wheelCollider);
        Assert.Null(support.wheelCollider);

        // The second tick makes the colliders on each wheel's own object.
        manager.PhysicsTick(0.02f);

        Assert.Same(driven.wheelObj.GetComponent<WheelCollider>(), driven.wheelCollider);
        // Radius and spring come from the wheel data (0.4 and 900), and the force point distance
        // is set to the radius.
        Assert.Equal(0.4f, driven.wheelCollider.radius);
        Assert.Equal(0.4f, driven.wheelCollider.forceAppPointDistance);
        Assert.Equal(900f, driven.wheelCollider.suspensionSpring.spring);
        Assert.NotNull(support.wheelCollider);
        // Exactly one activation: the listener is told when the collider is made and not on later
        // ticks.
        Assert.Equal(1, listener.activations);

        // A wheel added later gets its collider once the mass changes, though the ranking of the
        // wheels stays as it was.
        WheelColliderData added = Wheel(body, "added", false);
        manager.AddWheels(new[] { added });
        body.mass = 110f;
        // The mass change from 100 to 110 lets the later wheel in, and it again takes two ticks
        // before it has a collider.
        manager.PhysicsTick(0.02f);
        manager.PhysicsTick(0.02f);

        Assert.NotNull(added.wheelCollider);
    }

    /// <summary>
    /// Builds a wheel parented to the body, whose object and transform are the same transform, with
    /// radius 0.4, spring 900 and mass 10.
    /// </summary>
    private static WheelColliderData Wheel(Rigidbody body, string name, bool support)
    {
        Transform wheel = new GameObject(name).transform;
        wheel.parent = body.transform;
        return new WheelColliderData { wheelObj = wheel, wheelTransform = wheel, support = support, radius = 0.4f, spring = 900f, mass = 10f };
    }

    [Fact]
    public void ATrackSuspensionItemSitsWhereItsRayMeetsTheGround()
    {
        // A ground box whose top is at y = 0 on a layer of its own, and an item whose ray starts
        // half a unit above it and points down.
        GameObject ground = new GameObject("ground") { layer = 30 };
        // A default box is one unit tall, so centring it at y = -0.5 puts its top at y = 0.
        ground.AddComponent<BoxCollider>();
        ground.transform.position = new Vector3(500f, -0.5f, 500f);
        Transform ray = new GameObject("ray").transform;
        // The ray starts 0.5 above the top, well within its 2-unit reach.
        ray.position = new Vector3(500f, 0.5f, 500f);
        var item = new TrackSuspensionItem { raycastingObj = ray, raycastDist = 2f, transform = new GameObject("item").transform };
        // Both node fields are recorder objects whose answers are keyed by the getter's name, as
        // the next two lines set.
        var node = new TrackSimulationNode { ajdh = GarageTests.Recorder.Of<PositionComponent>(out var root), ajdl = GarageTests.Recorder.Of<IRaycastConfig>(out var raycast) };
        root.answers["get_Transform"] = new GameObject("track").transform;
        // The mask holds only bit 30, the ground's layer, so the ray can hit nothing else.
        raycast.answers["get_raycastLayer"] = 1 << 30;

        // UpdateSuspension is private, so reflection calls it on a new engine with the node and
        // the item.
        typeof(TrackSimulationEngine).GetMethod("UpdateSuspension", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(new TrackSimulationEngine(), new object[] { node, item });
        // The ground is destroyed at once so its collider stays out of later tests.
        Object.DestroyImmediate(ground);

        // The item is moved to the point where the ray hit, on the box top at y = 0.
        Assert.Equal(new Vector3(500f, 0f, 500f), item.transform.position);
    }

    [Fact]
    public void AMessageSerializedThroughItsBaseCarriesItsOwnFields()
    {
        // The dispatcher serializes every message through MessageBase; only the prefix that the
        // length names travels.
        MessageBase message = new SerializedPayload(new byte[] { 1, 2, 3, 4 }, 3);
        // Serialize is called through the base type, so the test shows that the subclass's own
        // fields are written.
        byte[] data = message.Serialize();
        var received = new SerializedPayload(data);

        // Seven bytes: the three payload bytes that the length allows, plus four more.
        Assert.Equal(7, data.Length);
        // The fourth payload byte is dropped because the length is 3.
        Assert.Equal(new byte[] { 1, 2, 3 }, received.GetPayload());
    }

    [Fact]
    public void ACapturePointShowsItsCaptureAndTakesTheColourOfItsOwnersTeam()
    {
        var capturePointEvents = new ChangeNotifier();
        var teams = new TargetLockTracker();
        // The tracker holds player 4 on team 2, which the engine reads through TeamService.
        teams.Initialize(4);
        teams.AddTarget(TargetType.Player, 4, 2);
        var engine = new SyncEngine(new CubeChangeObserver(capturePointEvents), new IHudObserver(new AnswerObservable())) { TeamService = teams };

        var point = new GameObject("capture point").AddComponent<Simulation.BattleArena.CapturePoint.CapturePointMonoBehaviour>();
        point.team = Color.blue;
        point.enemy = Color.red;
        point.sphere = point.gameObject.AddComponent<MeshRenderer>();
        point.sphere.material = new Material(Shader.Find("Standard"));
        point.plateFx = new GameObject("plate").AddComponent<MeshRenderer>();
        point.plateFx.material = new Material(Shader.Find("Standard"));
        point.segmentParticles = new GameObject("segment").AddComponent<ParticleSystem>();
        point.captureParticles = new[] { new GameObject("burst").AddComponent<ParticleSystem>() };
        ((Svelto.ECS.Internal.INodeEngine)engine).Add(new ComponentNode4 { Controls = point, Weapon = point, Sound = point });

        Send(capturePointEvents, CapturePointEventType.CaptureStarted, 2);
        // A started capture plays the segment particles.
        Assert.True(point.segmentParticles.isPlaying);

        // On capture by team 2, the segments stop, the burst plays and both materials take
        // point.team (blue).
        Send(capturePointEvents, CapturePointEventType.Captured, 2);
        Assert.False(point.segmentParticles.isPlaying);
        Assert.True(point.captureParticles[0].isPlaying);
        Assert.Equal(Color.blue, point.sphere.material.color);
        Assert.Equal(Color.blue, point.plateFx.material.color);

        // Ownership by team 7 gives the sphere point.enemy (red).
        Send(capturePointEvents, CapturePointEventType.Owned, 7);
        Assert.Equal(Color.red, point.sphere.material.color);
    }

    private static void Send(ChangeNotifier notifier, CapturePointEventType kind, int team)
    {
        // Each event is one slot's data, with the event kind and team, dispatched by ref through
        // the notifier that the engine's observer wraps.
        var data = new PlayerCubeSlotData();
        data.SetSlot(kind, 0, -1, team);
        notifier.Dispatch(ref data);
    }
}
