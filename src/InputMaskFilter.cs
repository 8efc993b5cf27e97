/*
 * Tracks masked input actions as category and action pairs in a set, plus one flag that masks
 * everything at once.
 */
using System.Collections.Generic;

/// <summary>
/// Input mask that allows every action until it is masked, alone or with all the others.
/// </summary>
internal sealed class InputMaskFilter : IInputMaskService
{
    private readonly HashSet<KeyValuePair<InputMask.UserInputCategory, int>> masked = new HashSet<KeyValuePair<InputMask.UserInputCategory, int>>();
    private bool allMasked;

    public bool IsAllowed(InputMask.UserInputCategory category, int action)
    {
        // The all-masked flag wins, but the set is kept, so clearing the flag brings back the
        // single masks. Masking a pair twice stores it once, and one Unmask clears it.
        return !this.allMasked && !this.masked.Contains(new KeyValuePair<InputMask.UserInputCategory, int>(category, action));
    }

    public void SetAllMasked(bool masked)
    {
        this.allMasked = masked;
    }

    public void Mask(InputMask.UserInputCategory category, int action)
    {
        this.masked.Add(new KeyValuePair<InputMask.UserInputCategory, int>(category, action));
    }

    public void Unmask(InputMask.UserInputCategory category, int action)
    {
        this.masked.Remove(new KeyValuePair<InputMask.UserInputCategory, int>(category, action));
    }
}
