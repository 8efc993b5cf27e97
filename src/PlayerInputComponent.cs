/*
 * Sends the local player's movement, two main buttons and two extra buttons over the network when
 * they change. Sends are throttled to one per 0.125 seconds and happen only while the test-mode
 * and identity checks pass. Look input is never sent; it only forces a periodic resend.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class PlayerInputComponent : CharacterInputSource, ICharacterInputListener, Svelto.ES.Legacy.IComponent {
    private bool wasPrimaryPressed;
    private bool wasSecondaryPressed;
    private int lastHorizontalSign;
    private int lastVerticalSign;
    private bool wasExtraAPressed;
    private bool wasExtraBPressed;
    /// <summary>
    /// Stays true from the first detected change until a send happens, so a change is not lost when
    /// the throttle delays it.
    /// </summary>
    private bool inputChanged;
    private bool lookActive;
    private float lastSendTime;

    [Inject]
    public INetworkCommandDispatcher NetworkSender { private get; set; }
    [Inject]
    public TargetLockTracker PlayerIdentity { private get; set; }
    [Inject]
    public LobbyCountdownTicker InputStatus { private get; set; }

    public void HandleCharacterInput(CharacterInputState input) {
        if (!InputStatus.IsTestMode() || !PlayerIdentity.IsInitialized()) {
            return;
        }

        int horizontalSign;
        int verticalSign;
        float moveX = input.axisValues[0];
        float moveY = input.axisValues[1];
        bool primary = input.axisValues[2] != 0f;
        bool secondary = input.axisValues[3] != 0f;
        float lookX = input.axisValues[4];
        float lookY = input.axisValues[5];
        bool lookPrimary = input.axisValues[6] != 0f;
        bool lookSecondary = input.axisValues[7] != 0f;
        bool extraA;
        extraA = input.axisValues[28] != 0f;
        bool extraB;
        extraB = input.axisValues[29] != 0f;

        horizontalSign = 0;
        verticalSign = 0;

        if (moveX > 0f) {
            horizontalSign = 1;
        } else if (moveX < 0f) {
            horizontalSign = -1;
        }

        if (moveY > 0f) {
            verticalSign = 1;
        } else if (moveY < 0f) {
            verticalSign = -1;
        }

        // Compares against the values recorded at the last send, not the last frame. A change that
        // reverts before the throttle allows a send therefore still leads to one send of the
        // current state.
        if (horizontalSign != lastHorizontalSign) {
            inputChanged = true;
        } else if (verticalSign != lastVerticalSign) {
            inputChanged = true;
        } else if (primary != wasPrimaryPressed) {
            inputChanged = true;
        } else if (secondary != wasSecondaryPressed) {
            inputChanged = true;
        } else if (extraA != wasExtraAPressed) {
            inputChanged = true;
        } else if (extraB != wasExtraBPressed) {
            inputChanged = true;
        }

        if (lookX != 0f || lookY != 0f || lookPrimary || lookSecondary) {
            lookActive = true;
        }

        // While any look input has been seen since the last send, a resend is forced once 15
        // seconds have passed, even if movement and buttons are unchanged.
        if (lookActive && Time.time - lastSendTime > 15f) {
            inputChanged = true;
        }

        // Example: a change at Time.time 10.20 after a send at 10.10 waits, since 0.10 is not
        // above 0.125; a later frame at 10.24 sends. The message carries the raw axis values,
        // while only their signs are stored for comparison.
        if (inputChanged && Time.time - lastSendTime > 0.125f) {
            inputChanged = false;
            lookActive = false;
            lastSendTime = Time.time;

            var state = new InputMessage(PlayerIdentity.GetLocalTargetId(),
                new PlayerInputData(moveX, moveY, primary, secondary, extraA, extraB));

            NetworkSender.DispatchCommandThree(RCNetwork.Events.NetworkEvent.OnPlayerInputChanged,
                state);

            wasPrimaryPressed = primary;
            wasSecondaryPressed = secondary;
            lastHorizontalSign = horizontalSign;
            lastVerticalSign = verticalSign;
            wasExtraAPressed = extraA;
            wasExtraBPressed = extraB;
        }
    }
}
