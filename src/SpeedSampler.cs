/*
 * Measures a rigidbody's speed from the movement of its centre of mass and pushes the averaged
 * value to subscribers. Initialize links every CubeSpeedometer under the body to this sampler and
 * registers the sampler with the ticker. Each Tick tracks whether the object is active, resets
 * when it becomes active and takes a sample once the interval has passed. Subclasses can change
 * how many samples are averaged and how often they are taken.
 */
using System;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal class SpeedSampler : ITickable
{
    protected virtual int GetSampleCount()
    {
        return 1;
    }

    protected virtual float GetSampleInterval()
    {
        return 0.12f;
    }

    public virtual void Initialize(Rigidbody rb, ITicker ticker)
    {
        CubeSpeedometer[] componentsInChildren = rb.GetComponentsInChildren<CubeSpeedometer>();
        if (componentsInChildren.Length == 0)
        {
            // With no speedometers, the sampler is never ticked and its samples array stays unset.
            return;
        }
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].SetSpeedometerManager(this);
        }
        this.speeds = new float[this.GetSampleCount()];
        this.cachedRb = rb;
        this.cachedGameObject = this.cachedRb.gameObject;
        this.ResetSpeedometer();
        ticker.Add((ITickable)this);
    }

    public void Subscribe(Action<float> callback, Action<bool> visiblilityCallback)
    {
        this.onSpeedChanged += callback;
        this.onVisibilityChanged += visiblilityCallback;
        // A new subscriber learns the current visibility right away instead of waiting for the
        // next change.
        visiblilityCallback(this.isVisible);
    }

    public void Unsubscribe(Action<float> callback, Action<bool> visiblilityCallback)
    {
        this.onSpeedChanged -= callback;
        this.onVisibilityChanged -= visiblilityCallback;
    }

    public void Tick(float deltaTime)
    {
        if (!(this.cachedRb != null))
        {
            return;
        }
        // isVisible starts false, so the first Tick on an active object reports true and resets,
        // which keeps movement made while hidden out of the next sample.
        if (this.cachedGameObject.activeInHierarchy != this.isVisible)
        {
            this.isVisible = this.cachedGameObject.activeInHierarchy;
            this.onVisibilityChanged(this.isVisible);
            if (this.isVisible)
            {
                this.ResetSpeedometer();
            }
        }
        if (this.isVisible)
        {
            this.ticker += deltaTime;
            if ((double)this.ticker > (double)this.GetSampleInterval())
            {
                this.CalculateSpeed();
                this.ticker = 0f;
            }
        }
    }

    private void ResetSpeedometer()
    {
        this.ticker = 0f;
        this.oldWorldCenterOfMass = this.cachedRb.worldCenterOfMass;
        this.oldDateTime = DateTime.UtcNow;
        for (int i = 0; i < this.GetSampleCount(); i++)
        {
            this.speeds[i] = 0f;
        }
    }

    private void CalculateSpeed()
    {
        int i;
        DateTime utcNow = DateTime.UtcNow;
        Vector3 worldCenterOfMass = this.cachedRb.worldCenterOfMass;
        float distance = (worldCenterOfMass - this.oldWorldCenterOfMass).magnitude;
        // Speed uses wall-clock time between samples rather than summed tick time; moving 0.6
        // units over 0.12 s gives 5 units per second.
        float deltaTime = (float)(utcNow - this.oldDateTime).TotalSeconds;
        float speed = distance / deltaTime;
        this.speeds[this.speedIndex] = speed;
        this.speedIndex = (this.speedIndex + 1) % this.GetSampleCount();
        float speedSum = 0f;
        for (i = 0; i < this.GetSampleCount(); i++)
        {
            speedSum += this.speeds[i];
        }
        // The average runs over the whole ring of samples, including zeros from a reset, so with
        // four samples the first reading after a reset is a quarter of the measured speed.
        this.onSpeedChanged(speedSum / (float)this.GetSampleCount());
        this.oldDateTime = utcNow;
        this.oldWorldCenterOfMass = worldCenterOfMass;
    }

    private float ticker;
    private bool isVisible;
    private DateTime oldDateTime;
    private Vector3 oldWorldCenterOfMass;
    private Rigidbody cachedRb;
    private GameObject cachedGameObject;
    private float[] speeds;
    private int speedIndex;
    /// <summary>
    /// Empty default delegates keep the events callable with no subscribers, and they remain after
    /// every subscriber leaves.
    /// </summary>
    private Action<float> onSpeedChanged = delegate(float s)
    {
    };
    private Action<bool> onVisibilityChanged = delegate(bool s)
    {
    };
}
