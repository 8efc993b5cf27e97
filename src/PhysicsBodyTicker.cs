/*
 * Keeps a Rigidbody's center of mass, inertia tensor, drag and angular drag in step with its voxel
 * grid. Each physics tick first applies any finished result under _lock. If the mass has changed
 * and no computation is running, it copies the grid's highlighted cubes into _cubes and queues
 * OrientedBoundsBuilder on the thread pool. The worker's callback stores the result under the same
 * lock, and the next tick applies it on the main thread. The ticker removes itself once the
 * Rigidbody is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class PhysicsBodyTicker : IPhysicallyTickable, ITickableBase
{
	private float _angularDrag;
	private WaitCallback _computeCallback;
	private OrientedBoundsBuilder _boundsBuilder;
	private Vector3 _centerOfMass;
	private bool _computeFlag;
	private bool _hasNewResult;
	private float _drag;
	private bool _isDirty;
	private Vector3 _inertiaTensor;
	private Quaternion _inertiaTensorRotation;
	private IVoxelGrid _grid;
	private FasterList<CubeEntity> _cubes;
	private float _lastMass;
	private Rigidbody _rigidbody;
	/// <summary>
	/// Written by both threads, with memory barriers. QueueComputation sets it before queuing, so a
	/// tick that runs before the worker starts cannot queue a second job.
	/// </summary>
	private volatile bool _isComputing;
	private ITicker _ticker;
	private object _lock = new object();

	public PhysicsBodyTicker(Rigidbody rigidbody, IVoxelGrid grid, ITicker ticker, bool computeFlag, TargetType targetType)
	{
		int capacity = grid.GetVoxelCount();
		this._rigidbody = rigidbody;
		this._grid = grid;
		this._computeFlag = computeFlag;
		this._cubes = new FasterList<CubeEntity>(capacity);
		this._computeCallback = new WaitCallback(this.ComputeBounds);
		this._ticker = ticker;
		this._boundsBuilder = new OrientedBoundsBuilder(new Action<OrientedBoundsBuilder.OrientedBoundsResult>(this.OnBoundsComputed), capacity, targetType);
	}

	public void PhysicsTick(float deltaSec)
	{
		// Unity's overloaded equality treats a destroyed Rigidbody as null, which ends ticking.
		if (this._rigidbody == null)
		{
			this._ticker.Remove(this);
			return;
		}
		this.ApplyResult();
		this.CheckMassChanged();
	}

	private void OnBoundsComputed(OrientedBoundsBuilder.OrientedBoundsResult result)
	{
		lock (this._lock)
		{
			this._centerOfMass = result.Center;
			this._inertiaTensor = result.Extents;
			this._inertiaTensorRotation = result.Rotation;
			this._drag = result.AverageLength;
			this._angularDrag = result.AverageWidth;
			this._hasNewResult = true;
		}
	}

	private void ComputeBounds(object state)
	{
		this._isComputing = true;
		Thread.MemoryBarrier();
		try
		{
			this._boundsBuilder.Compute(this._cubes, this._computeFlag);
		}
		catch (Exception ex)
		{
			Utility.Console.LogError(string.Format(StringLookup.Lookup(1458824393), ex.Message, ex.StackTrace));
		}
		finally
		{
			this._isComputing = false;
			Thread.MemoryBarrier();
		}
	}

	private void QueueComputation()
	{
		HashSet<CubeEntity> cubes = this._grid.GetHighlightedObjects();
		// _cubes is reused as the worker's input. It is refilled only while _isComputing is false,
		// so the list does not change under a running worker.
		this._cubes.FastClear();
		this._cubes.AddRange(cubes);
		this._isComputing = true;
		Thread.MemoryBarrier();
		ThreadPool.QueueUserWorkItem(this._computeCallback);
	}

	private void CheckMassChanged()
	{
		// The |= keeps a change seen while a worker was busy. The flag stays set and the next tick
		// after the worker finishes queues again. _lastMass starts at 0, so the first tick with a
		// nonzero mass queues the first computation.
		this._isDirty |= !Mathf.Approximately(this._rigidbody.mass, this._lastMass);
		Thread.MemoryBarrier();
		if (this._isDirty && !this._isComputing)
		{
			this.QueueComputation();
			this._lastMass = this._rigidbody.mass;
			this._isDirty = false;
		}
	}

	private void ApplyResult()
	{
		lock (this._lock)
		{
			if (this._hasNewResult)
			{
				this._rigidbody.centerOfMass = this._centerOfMass;
				this._rigidbody.inertiaTensor = this._inertiaTensor;
				this._rigidbody.inertiaTensorRotation = this._inertiaTensorRotation;
				this._rigidbody.drag = this._drag;
				this._rigidbody.angularDrag = this._angularDrag;
				this._hasNewResult = false;
			}
		}
	}
}
