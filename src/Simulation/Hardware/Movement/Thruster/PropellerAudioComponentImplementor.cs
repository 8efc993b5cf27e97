/*
 * Holds a propeller's audio state: two sound event names looked up on construction, two playing
 * flags, and the last spin, turn and lift values plus a previous forward vector, all kept in
 * properties with no logic of their own.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
#pragma warning disable 1591 // Disables the warning about missing XML comments

    public class PropellerAudioComponentImplementor : WeaponComponent, AmmoComponent
    {

        public PropellerAudioComponentImplementor()
        {
            // Field initializers run before the constructor body, so _soundEvent already exists
            // when SetAudioNames writes into it through soundEvent.
            SetAudioNames();
        }

        string[] _soundEvent = new string[2];

        bool[] _isLevelPlaying = new bool[2];

        float _lastSpinParam;

        float _lastTurnParam;

        float _lastLiftParam;

        Vector3 _previousForward;

        void SetAudioNames()
        {
            soundEvent[0] = StringLookup.Lookup(1458818956);
            soundEvent[1] = StringLookup.Lookup(1458819049);
        }

        /// <summary>
        /// Returns the array itself, not a copy, so element writes by callers change this
        /// component's state.
        /// </summary>
        public string[] soundEvent
        {
            get { return _soundEvent; }
        }

        public bool[] isLevelPlaying
        {
            get { return _isLevelPlaying; }
        }

        public float lastSpinParam
        {
            get { return _lastSpinParam; }
            set { _lastSpinParam = value; }
        }

        public float lastTurnParam
        {
            get { return _lastTurnParam; }
            set { _lastTurnParam = value; }
        }

        public float lastLiftParam
        {
            get { return _lastLiftParam; }
            set { _lastLiftParam = value; }
        }

        public Vector3 previousForward
        {
            get { return _previousForward; }
            set { _previousForward = value; }
        }
    }
}
