/*
 * On click, passes the inspector-set variable name and bool value to the injected binder's
 * SetLabelState; the binder must be injected before any click.
 */
using UnityEngine;
using Svelto.IoC;

public class UIPlaymakerSetBoolVariableOnButtonClick : MonoBehaviour
{
    public string variableName;
    public bool value;

    [Inject]
    internal IPlayMakerBinder playMakerStateMachineBridge
    {
        private get;
        set;
    }

    public void OnClick()
    {
        playMakerStateMachineBridge.SetLabelState(variableName, value);
    }
}
