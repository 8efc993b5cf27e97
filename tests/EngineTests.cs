/*
 * Steps engine behaviours one frame at a time through EngineHost and then checks the resulting
 * state. Two MonoBehaviours are tested: one that reacts to its first update and one that reacts to
 * activation. BoneTextureEngine is tested through BonedItem entities built in a Svelto
 * EnginesRoot. Each test destroys or removes what it made, so the shared host starts the next test
 * clean.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection run one after another and never in parallel. GarageTests is in the
/// same collection, so no two tests step the one EngineHost at once.
/// </summary>
[Collection("EngineHost")]
public class EngineTests
{
    [Fact]
    public void AZeroTimeHidesTheObjectAtItsFirstUpdateAndStopsUpdating()
    {
        var go = new GameObject("hint");
        var spinner = go.AddComponent<RotateObject>();
        spinner.rotationVector = new Vector3(0f, 90f, 0f);
        go.AddComponent<HideAfterSomeTime>();

        // One frame runs. RotateObject turns by rotationVector times deltaTime, and
        // HideAfterSomeTime deactivates the object within the same update.
        EngineHost.RunFrame();

        Assert.False(go.activeSelf);
        float turned = spinner.transform.localEulerAngles.y;
        // Worked example: at a deltaTime of 0.02, the y angle is 90 × 0.02 = 1.8 degrees, compared
        // to three decimal places.
        Assert.Equal(90f * Time.deltaTime, turned, 3);
        // An inactive GameObject gets no Update, so a second frame must leave the angle where it
        // was.
        EngineHost.RunFrame();
        Assert.Equal(turned, spinner.transform.localEulerAngles.y, 3);
        Object.Destroy(go);
    }

    [Fact]
    public void TheLoadingIconWakesOnActivationAndLoopsItsClip()
    {
        var go = new GameObject("loading");
        // The object starts inactive, so adding LoadingIconAnimation gets no OnEnable yet. The
        // SetActive(true) below is the activation under test.
        go.SetActive(false);
        var animation = go.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = "spin", length = 0.5f };
        go.AddComponent<LoadingIconAnimation>();

        go.SetActive(true);

        // After activation, the Animation's wrap mode is Loop and the clip named spin is playing.
        Assert.Equal(WrapMode.Loop, animation.wrapMode);
        Assert.True(animation.IsPlaying("spin"));
        Object.Destroy(go);
    }

    // The bone texture holds 1024 items' slots of 64: an item added and removed 1100 times over
    // gives its slot back each time, so the last one takes the first slot, inside the texture.
    [Fact]
    public void AnItemAddedAndRemovedOverAndOverKeepsItsBonesInsideTheBoneTexture()
    {
        // The keyword is on only around the engine's construction and AddEngine. It is off again
        // before any frame runs.
        Shader.EnableKeyword(StringLookup.Lookup(1458819080));
        Svelto.ECS.EnginesRoot root = new Svelto.ECS.EnginesRoot(new Svelto.ECS.NodeSchedulers.UnitySumbmissionNodeScheduler());
        root.AddEngine(new BoneTextureEngine());
        Shader.DisableKeyword(StringLookup.Lookup(1458819080));
        BonedItem item = null;
        for (int i = 0; i < 1100; i++)
        {
            // The first pass has no item, so ?. skips it. Each later pass removes the previous
            // entity before building the next one under id i, so at most one item is built at any
            // time.
            item?.removeEntity();
            // BonedItem(0f) gives one bone at the origin.
            item = new BonedItem(0f);
            root.BuildEntity(i, new NodeEntityDescriptor2(new object[] { item }));
            EngineHost.RunFrame();
        }
        // After 1100 add-and-remove rounds, the final item must still have texture id 0.
        Assert.Equal(0, item.textureId);
    }

    // Without the float texture each renderer is given the shared array of its bones' matrices: a
    // bone that did not move this frame is given its own matrix, not the one of the item before.
    [Fact]
    public void EachRendererIsGivenItsOwnBonesMatricesWhereSomeDidNotMove()
    {
        Svelto.ECS.EnginesRoot root = new Svelto.ECS.EnginesRoot(new Svelto.ECS.NodeSchedulers.UnitySumbmissionNodeScheduler());
        root.AddEngine(new BoneTextureEngine());
        // The first item has bones at x 1 and 2, and the second has bones at x 3 and 4. The second
        // item's second bone is marked unchanged before any frame runs.
        BonedItem first = new BonedItem(1f, 2f), second = new BonedItem(3f, 4f);
        second.bones[1].hasChanged = false;
        root.BuildEntity(1, new NodeEntityDescriptor2(new object[] { first }));
        root.BuildEntity(2, new NodeEntityDescriptor2(new object[] { second }));
        // Two frames run with both entities built before the second renderer's property block is
        // read.
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        second.GetVfxRenderer().GetPropertyBlock(block);
        // The block's private values dictionary is read by reflection. Its entries are keyed by
        // shader property id, and the entry for the looked-up name holds the Matrix4x4 array sent
        // to this renderer.
        object values = typeof(MaterialPropertyBlock).GetField("values", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(block);
        Matrix4x4[] sent = (Matrix4x4[])((Dictionary<int, object>)values)[Shader.PropertyToID(StringLookup.Lookup(1458820028))];
        // Index 1 must hold the second item's own unchanged bone matrix.
        Assert.Equal(second.bones[1].localToWorldMatrix, sent[1]);
        first.removeEntity();
        second.removeEntity();
    }

    /// <summary>
    /// A test entity seen by the engine through three interfaces. The engine reads its bones and
    /// its VFX renderer and sets textureId. removeEntity must be set once the entity is built,
    /// because the tests call it to remove the entity.
    /// </summary>
    sealed class BonedItem : IVfxRenderer, ItemState, Svelto.ECS.IRemoveEntityComponent
    {
        /// <summary>
        /// Each item creates its own GameObject with a MeshRenderer, so every entity has a renderer
        /// of its own to check.
        /// </summary>
        readonly Renderer renderer = new GameObject("vfx").AddComponent<MeshRenderer>();
        public List<Transform> bones { get; } = new List<Transform>();
        public int textureId { get; set; }
        public System.Action removeEntity { get; set; }
        public Renderer GetVfxRenderer() { return renderer; }

        /// <summary>
        /// Adds one bone per value given, each on a new GameObject at local position (x, 0, 0).
        /// </summary>
        public BonedItem(params float[] xs)
        {
            foreach (float x in xs)
                bones.Add(new GameObject("bone") { transform = { localPosition = new Vector3(x, 0f, 0f) } }.transform);
        }
    }
}
