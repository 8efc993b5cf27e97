/*
 * Connects an EditableTextFieldView to a ChatInputLock controller made through the container. The
 * view is given its controller and the controller its text field, so each side can call the other.
 */
using System.Diagnostics;
using Svelto.IoC;
using UnityEngine;
using Mothership.GUI.Clan;

internal sealed class EditableTextFieldInstaller : IGameObjectReceiver
{
	public EditableTextFieldInstaller() { }

	[Inject]
	internal IContainer Container
	{
		private get { return this.m_Container; }
		set { this.m_Container = value; }
	}

	public void ReceiveGameObject(GameObject gameObject)
	{
		var _editableTextBox = gameObject.GetComponent<EditableTextFieldView>();
		var _controller = Container.Inject(new ChatInputLock());
		_editableTextBox.InjectController(_controller);
		_controller.SetTextField(_editableTextBox);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] IContainer m_Container;
}
