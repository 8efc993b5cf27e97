/*
 * Shows developer messages on a DevMessageView. After injection it subscribes OnMessage to the
 * dispatcher from ServiceFactory. It also sends a one-off IPhotonRequest2 whose answer goes to
 * OnMessage as well, with failures passed to ErrorReporter.pdf. Messages are not stored, so one
 * that arrives before SetMessageView is lost. Framework destruction disposes the dispatcher.
 */
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Diagnostics;

internal sealed class DevMessageController : IInitialize, IWaitForFrameworkDestruction
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ClanMessageSource serviceFactory;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private RequestFactoryHost requestFactory;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private DevMessageView messageView;
  private EventDispatcher4 eventDispatcher;
  /// <summary>
  /// Static, so repeat suppression is shared by every instance and outlives any one controller.
  /// Example: the messages A, A, B show A and then B.
  /// </summary>
  private static string lastMessage = string.Empty;
  /// <summary>
  /// Created on the first injection and reused afterwards.
  /// </summary>
  private static Action<ServiceBehaviour> onFailure;

  [Inject]
  internal ClanMessageSource ServiceFactory
  {
    private get
    {
      return this.serviceFactory;
    }
    set
    {
      this.serviceFactory = value;
    }
  }

  [Inject]
  internal RequestFactoryHost RequestFactory
  {
    private get
    {
      return this.requestFactory;
    }
    set
    {
      this.requestFactory = value;
    }
  }

  public void SetMessageView(DevMessageView a)
  {
    this.messageView = a;
  }

  private DevMessageView GetMessageView()
  {
    return this.messageView;
  }

  void IInitialize.OnDependenciesInjected()
  {
    this.eventDispatcher = this.ServiceFactory.GetRecord();
    this.eventDispatcher.Subscribe<IEventHandler5, string>(new Action<string>(this.OnMessage), (Action<Exception>) null);
    IPhotonRequest2 request = ((IServiceRequestFactory) this.RequestFactory).Create<IPhotonRequest2>();
    Action<string> action = new Action<string>(this.OnMessage);
    if (DevMessageController.onFailure == null)
      DevMessageController.onFailure = new Action<ServiceBehaviour>(ErrorReporter.pdf);
    ServiceAnswer<string> serviceAnswer = new ServiceAnswer<string>(action, DevMessageController.onFailure);
    request.SetAnswer(serviceAnswer).Execute();
  }

  /// <summary>
  /// The null check makes a second call, or a call without prior injection, do nothing.
  /// </summary>
  void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
  {
    if (this.eventDispatcher == null)
      return;
    this.eventDispatcher.Dispose();
    this.eventDispatcher = (EventDispatcher4) null;
  }

  /// <summary>
  /// A message is dropped when no view is set, when the text is empty, or when it equals the last
  /// message shown.
  /// </summary>
  private void OnMessage(string a)
  {
    if ((UnityEngine.Object) this.GetMessageView() == (UnityEngine.Object) null || !(a != DevMessageController.lastMessage) || a.Length <= 0)
      return;
    this.GetMessageView().SetMessage(a);
    DevMessageController.lastMessage = a;
  }
}
