/*
 * Polls the keyboard on each call and hands the keys pressed that frame to KeyboardInputListener
 * subscribers. Register and unregister ignore other listener types.
 */
using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using UnityEngine;

internal sealed class KeyboardInputEngine : ComponentBase4, IComponent {
    /// <summary>
    /// Starts with an empty delegate, so raising the event with no subscribers does not throw.
    /// </summary>
    private event Action<Dictionary<KeyCode, bool>> KeysPressed = delegate {
        };

    private Array keyCodes;
    private Dictionary<KeyCode, bool> pressedKeys = new Dictionary<KeyCode, bool>();

    public KeyboardInputEngine() {
        keyCodes = Enum.GetValues(typeof(KeyCode));
    }

    public void RegisterListener(ICharacterInputListener listener) {
        if (listener is KeyboardInputListener) {
            KeysPressed += (listener as KeyboardInputListener).OnKeysPressed;
        }
    }

    public void UnregisterListener(ICharacterInputListener listener) {
        if (listener is KeyboardInputListener) {
            KeysPressed -= (listener as KeyboardInputListener).OnKeysPressed;
        }
    }

    public void PollKeys() {
        // The same dictionary is cleared and reused on every poll, and the event fires even when
        // it is empty, so listeners must copy anything they want to keep.
        pressedKeys.Clear();
        if (Input.anyKeyDown) {
            for (int i = 0; i < keyCodes.Length; i++) {
                KeyCode key = (KeyCode)keyCodes.GetValue(i);
                if (Input.GetKeyDown(key)) {
                    pressedKeys[key] = true;
                }
            }
        }
        KeysPressed(pressedKeys);
    }
}
