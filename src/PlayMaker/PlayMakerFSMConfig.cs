/*
 * A Unity-serialisable pair of names holding the start event and end state for a PlayMaker state
 * machine shown in a GUI screen.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace PlayMaker
{
    using TooltipAttribute = UnityEngine.TooltipAttribute;

    /// <summary>
    /// Without an access modifier this struct is internal, and the Serializable attribute lets
    /// Unity save and edit its fields.
    /// </summary>
    [Serializable]
    struct PlayMakerFSMConfig
    {
        [Tooltip("an event fired into the state machine when the GUI system is ready to activate this state machine. if empty, no event is sent.")]
        public string GUIReadyEvent;

        [Tooltip("when the FSM reaches this state, the GUI will consider that it has finished, and can dismiss the screen it is contained in.")]
        public string EndState;
    }
}
