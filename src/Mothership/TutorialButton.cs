/*
 * A click raises OnButtonPressed first and then runs the injected invoker's command.
 */
#region

using Mothership;
using Svelto.IoC;
using UnityEngine;
using System;

#endregion

namespace Mothership
{
  public class TutorialButton : MonoBehaviour
  {
    [Inject]
    internal CommandInvoker tutorialButtonPresenter { get; set; }

    /// <summary>
    /// The empty delegate lets the event fire safely with no subscribers.
    /// </summary>
    Action<string> _OnButtonPressed = delegate {};

    public event Action<string> OnButtonPressed
    {
      add { _OnButtonPressed += value;  }
      remove { _OnButtonPressed -= value; }
    }

    void OnClick()
    {
      _OnButtonPressed("Tutorial Pressed Main");
      tutorialButtonPresenter.ExecuteCommand();
    }
  }
}
