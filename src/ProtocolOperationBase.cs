using System;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Samples a rigidbody's height above the level's ground and hands its listeners the average of
/// the last samples, the way SpeedSampler does for speed. GetOperationCode is the number of
/// samples averaged and GetCategory the number of ticks between two samples; both default to 1.
/// </summary>
internal class ProtocolOperationBase : ITickable
{
	protected virtual int GetOperationCode()
	{
		return 1;
	}

	protected virtual int GetCategory()
	{
		return 1;
	}

	/// <summary>
	/// Starts sampling: heights are measured from groundHeight, on every tick of the ticker.
	/// </summary>
	public void StartSampling(Rigidbody rigidbody, float groundHeight, ITicker ticker)
	{
		this.heights = new float[this.GetOperationCode()];
		this.cachedRb = rigidbody;
		this.groundHeight = groundHeight;
		ticker.Add((ITickable)this);
	}

	public void Subscribe(Action<float> callback, Action<bool> visibilityCallback)
	{
		this.onHeightChanged += callback;
		this.onVisibilityChanged += visibilityCallback;
		visibilityCallback(this.isVisible);
	}

	public void Unsubscribe(Action<float> callback, Action<bool> visibilityCallback)
	{
		this.onHeightChanged -= callback;
		this.onVisibilityChanged -= visibilityCallback;
	}

	public void Tick(float deltaTime)
	{
		if (this.cachedRb == null)
		{
			return;
		}
		if (this.cachedRb.gameObject.activeInHierarchy != this.isVisible)
		{
			this.isVisible = this.cachedRb.gameObject.activeInHierarchy;
			this.onVisibilityChanged(this.isVisible);
		}
		if (!this.isVisible || ++this.ticksSinceSample < this.GetCategory())
		{
			return;
		}
		this.ticksSinceSample = 0;
		// The oldest sample is overwritten, so the average covers the last GetOperationCode() heights.
		this.heights[this.heightIndex] = this.cachedRb.worldCenterOfMass.y - this.groundHeight;
		this.heightIndex = (this.heightIndex + 1) % this.heights.Length;
		if (this.sampleCount < this.heights.Length)
		{
			this.sampleCount++;
		}
		float sum = 0f;
		for (int i = 0; i < this.sampleCount; i++)
		{
			sum += this.heights[i];
		}
		this.onHeightChanged(sum / (float)this.sampleCount);
	}

	private Rigidbody cachedRb;
	private float groundHeight;
	private bool isVisible;
	private float[] heights;
	private int heightIndex;
	private int sampleCount;
	private int ticksSinceSample;
	private Action<float> onHeightChanged = delegate(float h)
	{
	};
	private Action<bool> onVisibilityChanged = delegate(bool v)
	{
	};
}
