/*
 * Builds the controller for a DragAndDropView. It gets a DragAndDropController through the
 * container, initializes it with the context notifier, and links controller and view both ways.
 * Initialize runs before the view receives the controller, so the controller is already subscribed
 * and idle when the view first uses it.
 */
using System.Diagnostics;
using Svelto.Context;
using UnityEngine;
using Svelto.IoC;
using Mothership.GUI;

internal sealed class DragAndDropViewInstaller
{
	public DragAndDropViewInstaller() { }

	[Inject]
	internal IContainer Container
	{
		private get { return this.m_Container; }
		set { this.m_Container = value; }
	}

	[Inject]
	internal IContextNotifer ContextNotifier
	{
		private get { return this.m_ContextNotifier; }
		set { this.m_ContextNotifier = value; }
	}

	public void Install(GameObject gameObject)
	{
		var _dragAndDropView = gameObject.GetComponent<DragAndDropView>();
		var _controller = this.Container.Inject(new DragAndDropController());
		_controller.Initialize(this.ContextNotifier);
		_controller.SetView(_dragAndDropView);
		_dragAndDropView.InjectController(_controller);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] IContainer m_Container;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] IContextNotifer m_ContextNotifier;
}
