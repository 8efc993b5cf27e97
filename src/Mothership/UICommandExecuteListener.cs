/*
 * Acts only on a ButtonType.ExecuteCommandOnClick signal from the signal chain, building and
 * executing a CustomGameNavigationCommand when the mode is ToMainMenu. Every other signal is
 * ignored.
 */
#region

using Svelto.Command;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

#endregion

namespace Mothership
{
  internal sealed class UICommandExecuteListener : MonoBehaviour, IChainListener
  {
    [Inject]
    ICommandFactory commandFactory { get; set; }

    /// <summary>
    /// Set in the inspector, and ToMainMenu is the only value.
    /// </summary>
    [SerializeField]
    ExecutionMode CommandToExecute;

    enum ExecutionMode
    {
      ToMainMenu,
    }

    public void Listen(object signal)
    {
      if (signal is ButtonType)
      {
        ButtonType buttonType = (ButtonType)signal;

        switch (buttonType)
        {
          case ButtonType.ExecuteCommandOnClick:
            switch (CommandToExecute)
            {
              case ExecutionMode.ToMainMenu:
                commandFactory.Build<CustomGameNavigationCommand>().Execute();
                break;
            }
            break;
        }
      }
    }
  }
}
