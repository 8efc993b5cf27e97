/*
 * Tracks a cursor mode with a stack so a temporary mode can be entered and later undone, and
 * reports each real change to listeners and to a CursorModeManager component on a new GameObject.
 * EnterModeThree and EnterModeFour push the current mode before switching, EnterModeFive pops it
 * back, and EnterModeSix forces Lock and empties the stack. SetMode skips any call that would not
 * change the mode or that arrives while frozen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

sealed class CursorModeController : IModeSwitcher
{
    Action<Mode> onModeChanged = delegate { };
    readonly Stack<Mode> modeStack;
    Mode currentMode;
    bool isFrozen;
    readonly CursorModeManager cursorModeManager;

    public CursorModeController()
    {
        currentMode = Mode.undefined;
        GameObject managerObject = new GameObject(StringLookup.Lookup(1458752276));
        cursorModeManager = managerObject.AddComponent<CursorModeManager>();
        modeStack = new Stack<Mode>();
        SetMode(Mode.Lock);
    }

    public void AddModeListener(Action<Mode> listener)
    {
        onModeChanged += listener;
    }

    public void RemoveModeListener(Action<Mode> listener)
    {
        onModeChanged -= listener;
    }

    public Mode GetMode()
    {
        return currentMode;
    }

    public void EnterModeOne()
    {
        EnterModeThree();
        // Freezing comes after the switch to Free, so Free takes effect and later mode changes are
        // ignored until EnterModeTwo runs.
        isFrozen = true;
    }

    public void EnterModeTwo()
    {
        // Unfrozen first, otherwise the restoring SetMode call would be dropped.
        isFrozen = false;
        EnterModeFive();
    }

    public void EnterModeThree()
    {
        modeStack.Push(currentMode);
        SetMode(Mode.Free);
    }

    public void EnterModeFive()
    {
        if (modeStack.Count == 0)
        {
            Utility.Console.LogWarning(StringLookup.Lookup(1458752263));
            SetMode(Mode.Lock);
            return;
        }

        Mode previousMode = modeStack.Pop();
        SetMode(previousMode);
    }

    public void EnterModeFour()
    {
        modeStack.Push(currentMode);
        SetMode(Mode.LockNoKeyInput);
    }

    public void EnterModeSix()
    {
        SetMode(Mode.Lock);
        modeStack.Clear();
    }

    void SetMode(Mode mode)
    {
        if (currentMode != mode && !isFrozen)
        {
            currentMode = mode;
            onModeChanged(mode);
            EnterModeSeven();
        }
    }

    public void EnterModeSeven()
    {
        cursorModeManager.lockCursor = currentMode == Mode.Lock || currentMode == Mode.LockNoKeyInput;
    }
}
