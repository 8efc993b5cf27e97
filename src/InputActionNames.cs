using System.Linq;
using Rewired;

/// <summary>
/// The actions that the controls screen lists, by id, in the order of the input configuration:
/// those that the player may assign.
/// </summary>
internal static class InputActionNames
{
    public static int[] ACTION_INDEX
    {
        get { return ReInput.mapping.Actions.Where(action => action.userAssignable).Select(action => action.id).ToArray(); }
    }
}
