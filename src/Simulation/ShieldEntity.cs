/*
 * Lets the shield's engines read its settings and keep its running state on the component itself.
 * Public fields supply the renderers, the fade, pickup and warning durations, and the audio event
 * names. Private fields hold the elapsed times, start time, lifetime, closing value and flags that
 * engines write back through the interface setters. Fade requests, sound observables and parameter
 * observables live in three arrays. Each slot is built the first time its getter runs, so engines
 * asking for the same observable share one dispatcher. Many members are explicit interface
 * implementations, reachable only through their interface type.
 */
using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// A shield that a machine puts up: whose it is, whether it has only just been spawned, and how
	/// high a disc shield stands off the ground. It is its entity's implementor: whether it is a
	/// pickup, when it started, how long it lasts (from its stats), how far its closing has gone,
	/// whether it is up, its fade's renderers, requests, times and elapsed times, and its sounds'
	/// events and names.
	/// </summary>
	internal sealed class ShieldEntity : MonoBehaviour, SessionDataComponent, SessionStateComponent, FadeableView, IFloatValue, RobotDetails, IFloatAccessor, IFloatControl, FadePayload
	{
		public float discShieldGroundOffset;

		public bool isPickup;
		public Renderer shieldRenderer, pickupRenderer;
		public float fadeInTime, pickupFadeTime, pickupReturnTime, warningTime, fadeOutTime;
		public string startEvent, oneShotEvent, secondaryLoopEvent, loopEvent, parameterName;

		private int ownerId;
		private bool ownerActive;
		private bool ownerGrounded;
		/// <summary>
		/// The public SetJustSpawned and SessionStateComponent's explicit setter both write this
		/// one flag.
		/// </summary>
		private bool justSpawned;
		private bool isActive;
		/// <summary>
		/// All start at 0. The elapsed values change only when an engine writes them through the
		/// FadeableView setters.
		/// </summary>
		private float startTime, lifetime, closing, fadeInElapsed, pickupElapsed, returnElapsed, warningElapsed, fadeOutElapsed;
		/// <summary>
		/// Each array is allocated on first use, and then each slot separately, so an observable
		/// nobody asks for never gets a dispatcher.
		/// </summary>
		private Dispatcher<FadeableView, int>[] requests;
		private Dispatcher<FadePayload, int>[] sounds;
		private Dispatcher<FadePayload, FadeRequest>[] parameters;

		/// <summary>
		/// Overwrites all three owner values at once, so callers must pass each one even when only
		/// one has changed.
		/// </summary>
		public void SetOwnership(int ownerId, bool ownerActive, bool ownerGrounded)
		{
			this.ownerId = ownerId;
			this.ownerActive = ownerActive;
			this.ownerGrounded = ownerGrounded;
		}

		public void SetJustSpawned(bool justSpawned)
		{
			this.justSpawned = justSpawned;
		}

		public float GetDiscShieldGroundOffset()
		{
			return discShieldGroundOffset;
		}

		Dispatcher<FadeableView, int> Request(int index)
		{
			// Three slots: fade-in 0, warning 1, fade-out 2. An index past 2 throws
			// IndexOutOfRangeException.
			requests = requests ?? new Dispatcher<FadeableView, int>[3];
			return requests[index] ?? (requests[index] = new Dispatcher<FadeableView, int>(this));
		}

		Dispatcher<FadePayload, int> Sound(int index)
		{
			// Twelve slots: 0 to 5 back the public observables from start to loop stop, and 6 to
			// 11 back the FadePayload ones.
			sounds = sounds ?? new Dispatcher<FadePayload, int>[12];
			return sounds[index] ?? (sounds[index] = new Dispatcher<FadePayload, int>(this));
		}

		Dispatcher<FadePayload, FadeRequest> Parameter(int index)
		{
			// Slot 0 is the public parameter observable, and slot 1 is the warning parameter.
			parameters = parameters ?? new Dispatcher<FadePayload, FadeRequest>[2];
			return parameters[index] ?? (parameters[index] = new Dispatcher<FadePayload, FadeRequest>(this));
		}

		/// <summary>
		/// Explicit, so IsPickup can be called only through SessionDataComponent.
		/// </summary>
		bool SessionDataComponent.IsPickup() { return isPickup; }
		bool SessionStateComponent.IsJustSpawned() { return justSpawned; }
		void SessionStateComponent.SetJustSpawned(bool activated) { justSpawned = activated; }

		Dispatcher<FadeableView, int> FadeableView.GetFadeInRequest() { return Request(0); }
		Dispatcher<FadeableView, int> FadeableView.GetWarningRequest() { return Request(1); }
		Dispatcher<FadeableView, int> FadeableView.GetFadeOutRequest() { return Request(2); }
		Renderer FadeableView.GetShieldRenderer() { return shieldRenderer; }
		Renderer FadeableView.GetPickupRenderer() { return pickupRenderer; }
		float FadeableView.GetFadeInElapsed() { return fadeInElapsed; }
		void FadeableView.SetFadeInElapsed(float elapsed) { fadeInElapsed = elapsed; }
		float FadeableView.GetFadeInTime() { return fadeInTime; }
		float FadeableView.GetPickupElapsed() { return pickupElapsed; }
		void FadeableView.SetPickupElapsed(float elapsed) { pickupElapsed = elapsed; }
		float FadeableView.GetPickupFadeTime() { return pickupFadeTime; }
		float FadeableView.GetReturnElapsed() { return returnElapsed; }
		void FadeableView.SetReturnElapsed(float elapsed) { returnElapsed = elapsed; }
		float FadeableView.GetPickupReturnTime() { return pickupReturnTime; }
		float FadeableView.GetWarningTime() { return warningTime; }
		float FadeableView.GetWarningElapsed() { return warningElapsed; }
		void FadeableView.SetWarningElapsed(float elapsed) { warningElapsed = elapsed; }
		float FadeableView.GetFadeOutElapsed() { return fadeOutElapsed; }
		void FadeableView.SetFadeOutElapsed(float elapsed) { fadeOutElapsed = elapsed; }
		float FadeableView.GetFadeOutTime() { return fadeOutTime; }

		/// <summary>
		/// Through IFloatValue, this pair stores the shield's start time.
		/// </summary>
		float IFloatValue.GetValue() { return startTime; }
		void IFloatValue.SetValue(float value) { startTime = value; }
		public ShieldEntity GetShield() { return this; }
		public bool GetIsActive() { return isActive; }
		public void SetIsActive(bool isActive) { this.isActive = isActive; }
		public Transform GetAudioRoot() { return transform; }
		/// <summary>
		/// GetFloat and SetFloat keep lifetime, and the control value pair keeps closing. The
		/// method names alone don't show which float each holds.
		/// </summary>
		public float GetFloat() { return lifetime; }
		public void SetFloat(float value) { lifetime = value; }
		public float GetControlValue() { return closing; }
		public void SetControlValue(float value) { closing = value; }

		public Dispatcher<FadePayload, int> GetStartObservable() { return Sound(0); }
		public Dispatcher<FadePayload, int> GetOneShotObservable() { return Sound(1); }
		public Dispatcher<FadePayload, int> GetSecondaryPlayObservable() { return Sound(2); }
		public Dispatcher<FadePayload, int> GetLoopPlayObservable() { return Sound(3); }
		public Dispatcher<FadePayload, int> GetSecondaryStopObservable() { return Sound(4); }
		public Dispatcher<FadePayload, int> GetLoopStopObservable() { return Sound(5); }
		public Dispatcher<FadePayload, FadeRequest> GetParameterObservable() { return Parameter(0); }
		Dispatcher<FadePayload, int> FadePayload.GetFadeInStartObservable() { return Sound(6); }
		Dispatcher<FadePayload, int> FadePayload.GetPickupBlendStartObservable() { return Sound(7); }
		Dispatcher<FadePayload, int> FadePayload.GetWarningObservable() { return Sound(8); }
		Dispatcher<FadePayload, FadeRequest> FadePayload.GetWarningParameterObservable() { return Parameter(1); }
		Dispatcher<FadePayload, int> FadePayload.GetWarningEndObservable() { return Sound(9); }
		/// <summary>
		/// These two FadePayload observables take the last sound slots, 10 and 11.
		/// </summary>
		Dispatcher<FadePayload, int> FadePayload.__n84d7dbdcd26c3b3c5cc84a30() { return Sound(10); }
		Dispatcher<FadePayload, int> FadePayload.__ne31bc8db5a0916f222896aff() { return Sound(11); }
		/// <summary>
		/// Event names are returned straight from the public fields, with no defaults applied.
		/// </summary>
		public string GetStartEvent() { return startEvent; }
		public string GetOneShotEvent() { return oneShotEvent; }
		public string GetSecondaryLoopEvent() { return secondaryLoopEvent; }
		public string GetLoopEvent() { return loopEvent; }
		public string GetParameterName() { return parameterName; }
	}
}
