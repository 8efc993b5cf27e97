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
		private bool justSpawned;
		private bool isActive;
		private float startTime, lifetime, closing, fadeInElapsed, pickupElapsed, returnElapsed, warningElapsed, fadeOutElapsed;
		private Dispatcher<FadeableView, int>[] requests;
		private Dispatcher<FadePayload, int>[] sounds;
		private Dispatcher<FadePayload, FadeRequest>[] parameters;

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
			requests = requests ?? new Dispatcher<FadeableView, int>[3];
			return requests[index] ?? (requests[index] = new Dispatcher<FadeableView, int>(this));
		}

		Dispatcher<FadePayload, int> Sound(int index)
		{
			sounds = sounds ?? new Dispatcher<FadePayload, int>[12];
			return sounds[index] ?? (sounds[index] = new Dispatcher<FadePayload, int>(this));
		}

		Dispatcher<FadePayload, FadeRequest> Parameter(int index)
		{
			parameters = parameters ?? new Dispatcher<FadePayload, FadeRequest>[2];
			return parameters[index] ?? (parameters[index] = new Dispatcher<FadePayload, FadeRequest>(this));
		}

		bool SessionDataComponent.__n82b6c9299338a2c3e5bc6b70() { return isPickup; }
		bool SessionStateComponent.__na1fdb215038d8e9b8adb4a10() { return justSpawned; }
		void SessionStateComponent.__n84f1a78848f6371fd69bdd54(bool activated) { justSpawned = activated; }

		Dispatcher<FadeableView, int> FadeableView.__n2d024161516a777f74d5279b() { return Request(0); }
		Dispatcher<FadeableView, int> FadeableView.__n7dee883288ae2088fa1c3f0a() { return Request(1); }
		Dispatcher<FadeableView, int> FadeableView.__n57d00791780350d07c8a0c0d() { return Request(2); }
		Renderer FadeableView.__n407a584ad3bfadda5189530f() { return shieldRenderer; }
		Renderer FadeableView.__ndbbe6fcedb8150b71753ea54() { return pickupRenderer; }
		float FadeableView.__n09680723b530a80cf3d57123() { return fadeInElapsed; }
		void FadeableView.__n8eaba80053157070770efdd3(float elapsed) { fadeInElapsed = elapsed; }
		float FadeableView.__n5de6a45a7b5ba5e89009c600() { return fadeInTime; }
		float FadeableView.__n24c93e9e89e15ffcc09e48be() { return pickupElapsed; }
		void FadeableView.__n8961deeebba912d663b9e0e5(float elapsed) { pickupElapsed = elapsed; }
		float FadeableView.__n4eb1bf2fc2bb89d39a678c2a() { return pickupFadeTime; }
		float FadeableView.__n57919a3c02e5abafa2e66116() { return returnElapsed; }
		void FadeableView.__n26afcc2891376b4e80debd19(float elapsed) { returnElapsed = elapsed; }
		float FadeableView.__n218e0f1a75b31b8c2bf300b0() { return pickupReturnTime; }
		float FadeableView.__n084271b618e10aabb64cf3b9() { return warningTime; }
		float FadeableView.__neee17bf2457469f694738012() { return warningElapsed; }
		void FadeableView.__n08b83967caf37cd06c69d709(float elapsed) { warningElapsed = elapsed; }
		float FadeableView.__n4ddeeade7becd237cb63e5ac() { return fadeOutElapsed; }
		void FadeableView.__n45d76f199bd6f5b88438d02a(float elapsed) { fadeOutElapsed = elapsed; }
		float FadeableView.__n9b97d0b70e97921998c9e06e() { return fadeOutTime; }

		float IFloatValue.GetValue() { return startTime; }
		void IFloatValue.SetValue(float value) { startTime = value; }
		public ShieldEntity GetShield() { return this; }
		public bool GetIsActive() { return isActive; }
		public void SetIsActive(bool isActive) { this.isActive = isActive; }
		public Transform GetAudioRoot() { return transform; }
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
		Dispatcher<FadePayload, int> FadePayload.__n427a95aee8a1a8d60af38899() { return Sound(6); }
		Dispatcher<FadePayload, int> FadePayload.__n129b2827cff4c8bfab0efe90() { return Sound(7); }
		Dispatcher<FadePayload, int> FadePayload.__nba19492f03185cc401e2f932() { return Sound(8); }
		Dispatcher<FadePayload, FadeRequest> FadePayload.__nc661f88bb8d838c4e668caf7() { return Parameter(1); }
		Dispatcher<FadePayload, int> FadePayload.__n22ce903ba82bd925ddcf5caa() { return Sound(9); }
		Dispatcher<FadePayload, int> FadePayload.__n84d7dbdcd26c3b3c5cc84a30() { return Sound(10); }
		Dispatcher<FadePayload, int> FadePayload.__ne31bc8db5a0916f222896aff() { return Sound(11); }
		public string GetStartEvent() { return startEvent; }
		public string GetOneShotEvent() { return oneShotEvent; }
		public string GetSecondaryLoopEvent() { return secondaryLoopEvent; }
		public string GetLoopEvent() { return loopEvent; }
		public string GetParameterName() { return parameterName; }
	}
}
