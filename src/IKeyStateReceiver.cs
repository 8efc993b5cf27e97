/*
 * Character-input listener that receives a map of key codes to bool states.
 */
using System.Collections.Generic;
using Svelto.ES.Legacy;
using UnityEngine;

interface IKeyStateReceiver : ICharacterInputListener, IComponent
{
    void SetKeyStates( Dictionary<KeyCode, bool> keyStates );
}
