/*
 * Feeds per-item bone matrices to a shader, either through one shared 256 by 256 float texture or,
 * when that path is unavailable, through a matrix array set on each renderer. The constructor
 * picks the path once and sets the global shader keywords to match. Add and Remove hand out and
 * take back 64-texel slots in the texture. Ready starts an update-scheduler loop that, each frame,
 * writes the matrices of every queried item into the pinned float array and uploads all of it. The
 * pinned handle must outlive that loop and is freed on framework destruction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Tasks;
using UnityEngine;

internal sealed class BoneTextureEngine : SingleNodeEngine<ItemNode>, IQueryableNodeEngine, ICallBackOnAddEngine, IWaitForFrameworkDestruction, IEngine
{
    public BoneTextureEngine()
    {
        // The texture path needs both the keyword and RGBAFloat support; if either is missing,
        // every renderer gets its own matrix array instead.
        this._bufferSupported = Shader.IsKeywordEnabled(StringLookup.Lookup(1458819080)) && SystemInfo.SupportsTextureFormat(TextureFormat.RGBAFloat);
        this._vfxPropertyBlock = new MaterialPropertyBlock();
        if (this._bufferSupported)
        {
            this._freeBufferIndex = 0;
            this._propertyID = Shader.PropertyToID(StringLookup.Lookup(1458817684));
            // 256 by 256 RGBAFloat texels are 65536 texels, held as 262144 floats in _tmp, which
            // is 1048576 bytes, the size later passed to LoadRawTextureData.
            this._buffer = this.CreateDataBuffer(256, 256, out this._tmp);
            // Pinning keeps _tmp at a fixed address, so the raw pointer taken next stays valid
            // across frames.
            this._handle = GCHandle.Alloc(this._tmp, GCHandleType.Pinned);
            this._srcRaw = this._handle.AddrOfPinnedObject();
            Shader.SetGlobalTexture(StringLookup.Lookup(1458819079), this._buffer);
            Shader.DisableKeyword(StringLookup.Lookup(1458819179));
            Shader.EnableKeyword(StringLookup.Lookup(1458819157));
        }
        else
        {
            this._propertyID = Shader.PropertyToID(StringLookup.Lookup(1458820028));
            Shader.EnableKeyword(StringLookup.Lookup(1458819179));
            Shader.DisableKeyword(StringLookup.Lookup(1458819157));
        }
    }

    private IEngineNodeDB GetNodesDB()
    {
        return this._nodesDB;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this._nodesDB = value;
        }
    }

    public void OnFrameworkDestroyed()
    {
        // IsAllocated guards the fallback path, where no handle was ever allocated.
        if (this._handle.IsAllocated)
        {
            this._handle.Free();
        }
    }

    protected override void Add(ItemNode viewNode)
    {
        if (this._bufferSupported)
        {
            Renderer vfxRenderer = viewNode.Info.GetVfxRenderer();
            vfxRenderer.GetPropertyBlock(this._vfxPropertyBlock);
            // Each item gets a slot that a removed item gave back, else the next base slot in steps
            // of 64, and the shader receives that base through the property block.
            int slot = this._freeSlots.Count > 0 ? this._freeSlots.Pop() : this._freeBufferIndex;
            this._vfxPropertyBlock.SetFloat(this._propertyID, (float)slot);
            vfxRenderer.SetPropertyBlock(this._vfxPropertyBlock);
            viewNode.State.textureId = slot;
            // Only a fresh slot moves the counter. After items at 0 and 64 it stands at 128; a new
            // item takes 128 and moves it to 192, while an item reusing a popped slot leaves it
            // alone.
            if (slot == this._freeBufferIndex)
            {
                this._freeBufferIndex += 64;
            }
        }
    }

    protected override void Remove(ItemNode viewNode)
    {
        if (this._bufferSupported)
        {
            // The slot goes back on the stack for the next Add, and its old texel data stays in
            // _tmp until a later item overwrites it.
            this._freeSlots.Push(viewNode.State.textureId);
        }
    }

    public void Ready()
    {
        TaskRunner.Instance.RunOnSchedule(StandardSchedulers.updateScheduler, this.Upload());
    }

    private IEnumerator Upload()
    {
        for (;;)
        {
            this.SynchronizeCachedUVs();
            // The loop never ends, so the upload repeats on every scheduler update.
            yield return null;
        }
    }

    private void SynchronizeCachedUVs()
    {
        FasterReadOnlyListCast<INode, ItemNode> viewNodes = this.GetNodesDB().QueryNodes<ItemNode>();
        int i = 0;
        while (i < viewNodes.Count)
        {
            ItemNode viewNode = viewNodes[i];
            this.TryToSynchronizeUVsWithViewNode(viewNode);
            i++;
        }
        if (this._bufferSupported)
        {
            // The whole texture is uploaded each frame, including slots that no item holds, and
            // Apply(false) skips mipmap generation.
            this._buffer.LoadRawTextureData(this._srcRaw, 1048576);
            this._buffer.Apply(false);
        }
    }

    private void TryToSynchronizeUVsWithViewNode(ItemNode viewNode)
    {
        Renderer vfxRenderer = viewNode.Info.GetVfxRenderer();
        bool isValid = vfxRenderer != null && vfxRenderer.gameObject.activeInHierarchy;
        if (isValid)
        {
            // An enabled renderer that is off-screen is skipped, while a disabled one still gets
            // its matrices.
            if (!vfxRenderer.isVisible && vfxRenderer.enabled)
            {
                return;
            }
            // textureId is the item's base texel, and each bone takes four texels from it. Bone i
            // therefore starts at float (textureId + 4i) * 4; for slot 64, bone 2 starts at float
            // 288.
            int cachedUVBufferIndex = viewNode.State.textureId;
            var boneTransforms = viewNode.State.bones;
            int i = 0;
            int tmIndex = 0;
            while (i < boneTransforms.Count)
            {
                var boneTransform = boneTransforms[i];
                // Only changed bones are written to the buffer, where unchanged bones keep their
                // previous values; the shared fallback array is written whole for each renderer.
                if (boneTransform.hasChanged || !this._bufferSupported)
                {
                    if (this._bufferSupported)
                    {
                        Matrix4x4 m = boneTransform.localToWorldMatrix;
                        // Only the top three matrix rows are stored, in three texels; the bottom
                        // row, constant for affine transforms, is not written.
                        int offset = (cachedUVBufferIndex + tmIndex) * 4;
                        this._tmp[offset] = m.m00;
                        this._tmp[offset + 1] = m.m01;
                        this._tmp[offset + 2] = m.m02;
                        this._tmp[offset + 3] = m.m03;
                        this._tmp[offset + 4] = m.m10;
                        this._tmp[offset + 5] = m.m11;
                        this._tmp[offset + 6] = m.m12;
                        this._tmp[offset + 7] = m.m13;
                        this._tmp[offset + 8] = m.m20;
                        this._tmp[offset + 9] = m.m21;
                        this._tmp[offset + 10] = m.m22;
                        this._tmp[offset + 11] = m.m23;
                    }
                    else
                    {
                        // On the fallback path, bone i goes to index i of the shared 15-entry
                        // array, which is then set on this renderer's property block.
                        this._transforms[i] = boneTransform.localToWorldMatrix;
                    }
                }
                i++;
                tmIndex += 4;
            }
            if (!this._bufferSupported)
            {
                vfxRenderer.GetPropertyBlock(this._vfxPropertyBlock);
                this._vfxPropertyBlock.SetMatrixArray(this._propertyID, this._transforms);
                vfxRenderer.SetPropertyBlock(this._vfxPropertyBlock);
            }
        }
    }

    private Texture2D CreateDataBuffer(int width, int height, out float[] src)
    {
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBAFloat, false);
        // Point filtering and clamp wrapping make each texel read back exactly as written, with no
        // blending from its neighbours.
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;
        src = new float[width * height * 4];
        return texture;
    }

    private IEngineNodeDB _nodesDB;
    /// <summary>
    /// Scratch array for the fallback path, shared by every renderer in turn.
    /// </summary>
    private Matrix4x4[] _transforms = new Matrix4x4[15];
    private MaterialPropertyBlock _vfxPropertyBlock;
    
    /// <summary>
    /// The next unused base texel, growing by 64 for each fresh slot.
    /// </summary>
    private int _freeBufferIndex;
    private Stack<int> _freeSlots = new Stack<int>();
    private int _propertyID;
    private Texture2D _buffer;
    private float[] _tmp;
    private bool _bufferSupported;
    private IntPtr _srcRaw;
    private GCHandle _handle;
}
