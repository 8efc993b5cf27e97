/*
 * Eases a vector toward a desired vector each step, capping its speed and its change per step, and
 * calls the registered listeners when the desired vector is near zero and the result has settled
 * onto it. The constructor derives a stiffness gain from its second and third arguments and sets
 * the acceleration cap to the speed cap times that gain; SetMaxSpeed keeps that product in step.
 * Listener add and remove use a compare-exchange loop so concurrent callers don't lose each
 * other's changes. ComputeDamping uses the same stiffness together with the axis given to
 * SetUpAxis.
 */
using System;
using UnityEngine;

internal sealed class CameraSmoothing
{
	private float stiffness;
	private float maxSpeed;
	private float maxAcceleration;
	private Vector3 upAxis;
	/// <summary>
	/// Starts as an empty delegate, so the invocation list is never null and Smooth can call it
	/// without a null check even when nobody has subscribed.
	/// </summary>
	private Action onArrived = delegate
	{
	};
	public CameraSmoothing( float defaultHalflife, float top, float maxHalflifeValue )
	{
		// The first argument becomes the speed cap, whatever its name says.
		this.maxSpeed = defaultHalflife;
		// stiffness = (1 - 0.01^(third/second)) / third * pi/2; with second = 1 and third = 1 this
		// gives 0.99 * 1.5708 ≈ 1.555. A zero third argument makes it 0/0, so both arguments must
		// be non-zero.
		this.stiffness = (1f - Mathf.Pow( 0.01f, maxHalflifeValue / top )) / maxHalflifeValue * 3.1415927f * 0.5f;
		this.maxAcceleration = this.maxSpeed * this.stiffness;
	}
	public void AddArrivedListener( Action listener )
	{
		Action action = this.onArrived;
		Action action2;
		do
		{
			action2 = action;
			// If another thread replaced the field between the read and the write, CompareExchange
			// returns that newer value and the loop retries the combine on top of it.
			action = System.Threading.Interlocked.CompareExchange<Action>( ref this.onArrived, ( Action )Delegate.Combine(
				action2, listener ), action );
		}
		while (action != action2);
	}
	public void RemoveArrivedListener( Action listener )
	{
		Action action = this.onArrived;
		Action action2;
		do
		{
			action2 = action;
			// Same retry loop as AddArrivedListener, using Delegate.Remove.
			action = System.Threading.Interlocked.CompareExchange<Action>( ref this.onArrived, ( Action )Delegate.Remove(
				action2, listener ), action );
		}
		while (action != action2);
	}
	public float GetMaxSpeed()
	{
		return this.maxSpeed;
	}
	public void SetMaxSpeed( float defaultHalflife )
	{
		this.maxSpeed = defaultHalflife;
		// Recomputes the acceleration cap so it stays equal to the speed cap times stiffness.
		this.maxAcceleration = this.maxSpeed * this.stiffness;
	}
	public void SetUpAxis( Vector3 normal )
	{
		this.upAxis = normal;
	}
	public Vector3 Smooth( Vector3 angularVelocity, Vector3 desiredAngularVelocity, float deltaTime )
	{
		// Slowing down: the current vector is longer than the desired one, so the excess decays
		// instead of being limited by the acceleration cap.
		if (angularVelocity.sqrMagnitude > desiredAngularVelocity.sqrMagnitude)
		{
			// The current vector is first clamped to the speed cap and keeps its direction.
			if (angularVelocity.sqrMagnitude > this.maxSpeed * this.maxSpeed)
			{
				angularVelocity.Normalize();
				angularVelocity *= this.maxSpeed;
			}
			Vector3 pull = (desiredAngularVelocity - angularVelocity) * -this.stiffness;
			// Equals desired + (current - desired) * stiffness * dt, so stiffness * dt of the
			// excess remains: desired 0, current 10, stiffness 2 and dt 0.1 give 2.
			angularVelocity = pull * deltaTime + desiredAngularVelocity;
		}
		else
		{
			// Speeding up: the change needed to reach the target in one step is turned into a rate
			// and clamped to the acceleration cap. With cap 5, dt 0.1, current 0 and desired 3 the
			// rate 30 is clamped to 5 and the result is 0.5. deltaTime must be non-zero here.
			Vector3 v = ( desiredAngularVelocity - angularVelocity ) / deltaTime;
			if (v.sqrMagnitude > this.maxAcceleration * this.maxAcceleration)
			{
				v.Normalize();
				v *= this.maxAcceleration;
			}
			angularVelocity = angularVelocity + v * deltaTime;
		}
		// Arrival needs the desired vector shorter than 1% of the speed cap and the remaining gap,
		// divided by dt, under the fixed threshold. Listeners fire on every call for which this
		// holds, not just the first.
		if (desiredAngularVelocity.sqrMagnitude < this.maxSpeed * 0.01f * this.maxSpeed * 0.01f && (
				angularVelocity - desiredAngularVelocity ).sqrMagnitude / (deltaTime * deltaTime) < 0.031091202f)
		{
			this.onArrived();
		}
		return angularVelocity;
	}
	public Vector3 ComputeDamping( Vector3 toTarget, Vector3 previousAxis )
	{
		// The cross product is perpendicular to both the up axis and the target direction. Only
		// when the target points against the up axis is it normalized, or replaced by previousAxis
		// if it is nearly zero; otherwise its length stays as computed.
		Vector3 vector = Vector3.Cross( this.upAxis, toTarget );
		if (Vector3.Dot( this.upAxis, toTarget ) < 0f)
		{
			if (vector.sqrMagnitude > 0.00030458646f)
			{
				vector.Normalize();
			}
			else
			{
				vector = previousAxis;
			}
		}
		// Scaled by the negative stiffness, so the axis is flipped and grows with the gain.
		Vector3 result = vector * -this.stiffness;
		return result;
	}
}
