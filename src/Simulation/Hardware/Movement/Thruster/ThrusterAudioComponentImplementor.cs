/*
 * Stores thruster audio data for six levels: play, loop and stop event names, enabled and active
 * flags, per-level times and ramp values, all handed out through explicit interface members that
 * return the live arrays. Awake creates the disable dispatcher, Start fills the event names and
 * marks the component initialised, and OnDisable then dispatches the machine id stored by
 * Initialise.
 */
using UnityEngine;
using Svelto.ECS;

namespace Simulation.Hardware.Movement.Thruster
{
	public class ThrusterAudioComponentImplementor : MonoBehaviour, SoundTimer, SoundEventNames, SoundStateData, SoundFadeSettings, SoundEventSource
	{
		/// <summary>
		/// Sizes every per-level array, so valid level indices run from 0 to 5.
		/// </summary>
		private const int TOTAL_LEVELS = 6;

		/// <summary>
		/// Public fields, so Unity serializes them; SoundFadeSettings returns totalRampUpTime as
		/// GetMin and totalFadeTime as GetMax.
		/// </summary>
		public float totalRampUpTime;
		public float totalFadeTime;

		private bool _initialised;
		
		private int _machineId;
		private float _timeToUpdate;

		private Svelto.ECS.Legacy.Dispatcher<SoundEventSource, int> _objectDisabled;

		private string[] _playSound = new string[TOTAL_LEVELS];
		private string[] _loopSound = new string[TOTAL_LEVELS];
		private string[] _stopSound = new string[TOTAL_LEVELS];

		private bool[] _lastJetState = new bool[TOTAL_LEVELS];
		private bool[] _isJetLevelPlaying = new bool[TOTAL_LEVELS];
		private float[] _playStopTimePerLevel = new float[TOTAL_LEVELS];
		private float[] _lastRamp = new float[TOTAL_LEVELS];

		private void Awake()
		{
			// Built in Awake, which Unity runs before Start and OnDisable, so the dispatcher
			// exists before OnDisable can dispatch on it.
			_objectDisabled = new Svelto.ECS.Legacy.Dispatcher<SoundEventSource, int>(this);
		}

		private void Start()
		{
			SetAudioNames();

			_initialised = true;
		}

		void OnDisable()
		{
			// Disabling the component before Start has run dispatches nothing.
			if (_initialised)
				_objectDisabled.Dispatch(ref _machineId);
		}

		/// <summary>
		/// If this is never called, OnDisable dispatches the default id 0.
		/// </summary>
		public void Initialise(int aMachineId)
		{
			_machineId = aMachineId;
		}

		void SetAudioNames()
		{
			_playSound[0] = StringLookup.Lookup(1458818870);
			_loopSound[0] = StringLookup.Lookup(1458818828);
			_stopSound[0] = StringLookup.Lookup(1458818915);

			_playSound[1] = StringLookup.Lookup(1458818887);
			_loopSound[1] = StringLookup.Lookup(1458818717);
			_stopSound[1] = StringLookup.Lookup(1458818800);

			_playSound[2] = StringLookup.Lookup(1458818772);
			_loopSound[2] = StringLookup.Lookup(1458818602);
			_stopSound[2] = StringLookup.Lookup(1458818561);

			_playSound[3] = StringLookup.Lookup(1458818661);
			_loopSound[3] = StringLookup.Lookup(1458819515);
			_stopSound[3] = StringLookup.Lookup(1458819486);

			_playSound[4] = StringLookup.Lookup(1458819570);
			_loopSound[4] = StringLookup.Lookup(1458819528);
			_stopSound[4] = StringLookup.Lookup(1458819375);

			_playSound[5] = StringLookup.Lookup(1458819331);
			_loopSound[5] = StringLookup.Lookup(1458819417);
			_stopSound[5] = StringLookup.Lookup(1458819260);
		}

		//implementing interface behaviour
		string[] SoundEventNames.soundEvent
		{
			get
			{
				return _playSound;
			}
		}

		string[] SoundEventNames.loopSoundEvent
		{
			get
			{
				return _loopSound;
			}
		}

		string[] SoundEventNames.stopSoundEvent
		{
			get
			{
				return _stopSound;
			}
		}

		/// <summary>
		/// These return the arrays themselves, so callers read and write the per-level state in
		/// place.
		/// </summary>
		bool[] SoundStateData.GetEnabledFlags()
		{
			return _lastJetState;
		}

		bool[] SoundStateData.GetActiveFlags()
		{
			return _isJetLevelPlaying;
		}

		float[] SoundStateData.GetSamples()
		{
			return _playStopTimePerLevel;
		}

		float[] SoundStateData.GetValues()
		{
			return _lastRamp;
		}

		/// <summary>
		/// The timer value is only stored here; reads and writes come from callers of the
		/// SoundTimer interface.
		/// </summary>
		float SoundTimer.GetForce()
		{
			return _timeToUpdate;
		}

		void SoundTimer.SetForce(float value)
		{
			_timeToUpdate = value;
		}

		float SoundFadeSettings.GetMin()
		{
			return totalRampUpTime;
		}

		float SoundFadeSettings.GetMax()
		{
			return totalFadeTime;
		}

		Svelto.ECS.Legacy.Dispatcher<SoundEventSource, int> SoundEventSource.objectDisabled
		{
			get
			{
				return _objectDisabled;
			}
		}
	}
}
