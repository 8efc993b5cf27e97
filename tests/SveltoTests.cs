/*
 * Tests an IoC container, a Unity context with its composition root, a frame-driven task runner
 * and an entity engines root. Each test that needs frames advances them with EngineHost.RunFrame,
 * so work scheduled for a later frame only shows up after that call. SceneRoot stores itself in a
 * static field so the context test can reach the root the context creates. SessionEngine records
 * the nodes it is given, and Setting and Remover are the implementors that entity builds fill
 * nodes from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.NodeSchedulers;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.Tasks;
using UnityEngine;
using Xunit;

// The engine's frame loop is shared by the whole process, so the tests that drive it run one at a
// time in this collection.
[Collection("EngineHost")]
public class SveltoTests
{
    [Fact]
    public void TheContainerInjectsItsSingleBeforeTheComponentInitializes()
    {
        IContainer container = new ContextContainer(new ContextNotifier());
        container.BindSelf<SwayController>();
        CeilingHeightData ceiling = new GameObject("ceiling").AddComponent<CeilingHeightData>();
        ceiling.maxCeilingHeight = 42f;

        Assert.Same(ceiling, container.Inject(ceiling));
        // OnDependenciesInjected set the range on the very instance that Build hands out.
        Assert.Equal(42f, container.Build<SwayController>().GetRange());
        // SecondsTicker was never bound on this container, so Build rejects it with
        // ContainerException.
        Assert.Throws<ContainerException>(() => container.Build<SecondsTicker>());
    }

    [Fact]
    public void AContextComposesItsRootWhenItsObjectWakesAndTearsItDownWithIt()
    {
        GameObject holder = new GameObject("context");
        GameObject child = new GameObject("ceiling");
        child.transform.parent = holder.transform;
        CeilingHeightData ceiling = child.AddComponent<CeilingHeightData>();
        ceiling.maxCeilingHeight = 7f;

        // Adding the context component creates a SceneRoot, whose constructor stores itself in
        // last; that is how the test reaches this instance.
        holder.AddComponent<UnityContext<SceneRoot>>();
        SceneRoot root = SceneRoot.last;
        Assert.Equal(7f, root.container.Build<SwayController>().GetRange());

        SecondsTicker ticker = root.container.Build<SecondsTicker>();
        List<int> ticks = new List<int>();
        ticker.AddTickHandler(ticks.Add);
        ticker.Start();
        // One frame is enough for OnContextInitialized to have run.
        EngineHost.RunFrame();
        Assert.True(root.initialized);

        UnityEngine.Object.Destroy(holder);
        EngineHost.RunFrame();
        // The container registered the ticker for the context's destruction, which stopped it.
        Assert.Equal(0, ticks[ticks.Count - 1]);
        // A further frame must add no ticks, which shows the ticker really stopped rather than
        // only emitting a zero.
        int count = ticks.Count;
        EngineHost.RunFrame();
        Assert.Equal(count, ticks.Count);
    }

    [Fact]
    public void ATaskRunsOnceAFrameUntilItIsStopped()
    {
        SecondsTicker ticker = new SecondsTicker();
        List<int> ticks = new List<int>();
        ticker.AddTickHandler(ticks.Add);

        ticker.Start();
        // Counts are measured from here, so ticks raised synchronously by Start don't affect the
        // checks.
        int started = ticks.Count;
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        Assert.Equal(started + 2, ticks.Count);

        ticker.Stop();
        EngineHost.RunFrame();
        // Stop still yields one final tick of 0 on the next frame: with started at 0 the counts go
        // 0, 2, 3.
        Assert.Equal(started + 3, ticks.Count);
        Assert.Equal(0, ticks[ticks.Count - 1]);
    }

    [Fact]
    public void AFailingTaskEndsThroughItsFailureCallback()
    {
        PausableTaskException failure = null;
        // Start's callback gets a PausableTaskException that wraps the exception thrown inside the
        // enumerator.
        TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(Failing()).Start(e => failure = e);
        EngineHost.RunFrame();

        Assert.IsType<InvalidOperationException>(failure.InnerException);
    }

    [Fact]
    public void AnEngineReceivesTheNodesOfABuiltEntityUntilItIsRemoved()
    {
        EnginesRoot enginesRoot = new EnginesRoot(new UnitySumbmissionNodeScheduler());
        SessionEngine engine = new SessionEngine();
        enginesRoot.AddEngine(engine);
        Setting setting = new Setting();
        Remover remover = new Remover();
        WeaponEntityDescriptor2 descriptor = new WeaponEntityDescriptor2(new object[] { setting, remover });
        // The entity gets an EntityRemovalNode in addition to the descriptor's other nodes, and
        // the query below checks for it.
        descriptor.AddNodes(new NodeBuilder<EntityRemovalNode>());

        enginesRoot.BuildEntity(7, descriptor);
        // Building only queues the entity, and the scheduler submits it when the frame runs.
        Assert.Empty(engine.nodes);
        EngineHost.RunFrame();

        SessionNode node = Assert.Single(engine.nodes);
        Assert.Equal(7, node.ID);
        Assert.Same(setting, node.sessionInfo);
        Assert.Single(engine.db.QueryNodes<EntityRemovalNode>());

        // The build stored a removal action in the Remover, and the checks run without a frame, so
        // removal takes effect at once.
        remover.removeEntity();
        Assert.Empty(engine.nodes);
        SessionNode found;
        Assert.False(engine.db.TryQueryNode(7, out found));
        Assert.Empty(engine.db.QueryNodes<EntityRemovalNode>());
    }

    [Fact]
    public void ANodeFieldThatNoImplementorFitsStopsTheBuild()
    {
        EnginesRoot enginesRoot = new EnginesRoot(new UnitySumbmissionNodeScheduler());

        // Without an IScalarSetting implementor a node field stays unfilled, and BuildEntity
        // throws immediately.
        Assert.Throws<ECSException>(() => enginesRoot.BuildEntity(1, new WeaponEntityDescriptor2(new object[] { new Remover() })));
    }

    static IEnumerator Failing()
    {
        // The first step only yields, so the exception comes from a later step of the running
        // task.
        yield return null;
        throw new InvalidOperationException();
    }

    internal sealed class SceneRoot : ICompositionRoot
    {
        public static SceneRoot last;
        public readonly IContainer container;
        public bool initialized;
        /// <summary>
        /// The container and the lifecycle callbacks share this notifier, so objects the container
        /// registers hear the initialize and deinitialize calls below.
        /// </summary>
        readonly ContextNotifier _notifier = new ContextNotifier();

        public SceneRoot()
        {
            container = new ContextContainer(_notifier);
            container.BindSelf<SwayController>();
            container.BindSelf<SecondsTicker>();
            last = this;
        }

        public void OnContextCreated(UnityContext contextHolder)
        {
            // Passing true includes inactive children, so every MonoBehaviour under the context is
            // injected.
            foreach (MonoBehaviour behaviour in contextHolder.GetComponentsInChildren<MonoBehaviour>(true))
                container.Inject(behaviour);
        }

        public void OnContextInitialized()
        {
            initialized = true;
            _notifier.NotifyFrameworkInitialized();
        }

        public void OnContextDestroyed()
        {
            // This deinitialization is what stops the ticker built from this container when the
            // context object is destroyed.
            _notifier.NotifyFrameworkDeinitialized();
        }
    }

    sealed class SessionEngine : SingleNodeEngine<SessionNode>, IQueryableNodeEngine
    {
        public readonly List<SessionNode> nodes = new List<SessionNode>();
        public IEngineNodeDB db;

        /// <summary>
        /// The engines root hands over its node database through this setter, and the test reads it
        /// back through db.
        /// </summary>
        public IEngineNodeDB nodesDB { set { db = value; } }

        protected override void Add(SessionNode node) { nodes.Add(node); }
        protected override void Remove(SessionNode node) { nodes.Remove(node); }
    }

    sealed class Setting : IScalarSetting
    {
        /// <summary>
        /// The values are fixed, because the test only checks that this instance ends up in the
        /// node.
        /// </summary>
        public float GetScalar() { return 0f; }
        public void SetScalar(float value) { }
    }

    sealed class Remover : IRemoveEntityComponent
    {
        /// <summary>
        /// The setter lets the entity build put its removal action here.
        /// </summary>
        public Action removeEntity { get; set; }
    }
}
