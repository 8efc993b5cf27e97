/*
 * Runs a three-state drag-and-drop machine (IDLE, CLICK, DRAG) for GUI views. Initialize must be
 * called first: it resets all tracking and subscribes to input commands and screen changes. Input
 * commands change the state, carry in the dragged object and the cursor view, move that view, and
 * hand the object to a drop target. A screen change cancels a drag in progress and updates the
 * hover highlight. The getters expose the current state, the dragged object and the hover target.
 */
using System;
using System.Diagnostics;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Observer.InterNamespace;
using UnityEngine;
using Mothership.GUI;

internal sealed class DragAndDropController
{
	public DragAndDropController() { }

	[Inject]
	internal TcObserver DataObserver
	{
		private get { return this.m_DataObserver; }
		set { this.m_DataObserver = value; }
	}

	[Inject]
	internal GuiScreenService HoverNotifier
	{
		get { return this.m_HoverNotifier; }
		set { this.m_HoverNotifier = value; }
	}

	public DragAndDropState GetState() { return this.m_DragAndDropState; }

	public object GetDraggedObject() { return this.m_DragAndDropObject; }

	public GameObject GetHoverTarget() { return this.m_CurrentHoverView; }

	public void Initialize(IContextNotifer manager)
	{
		// Resets all tracking so the controller starts idle with nothing dragged or hovered.
		this.m_DragAndDropState = DragAndDropState.IDLE;
		this.m_DragAndDropObject = null;
		this.m_CursorSelectionView = null;
		this.m_CurrentHoverView = null;
		((Observer<CommandEnvelope, CommandEnvelope>)this.DataObserver).AddAction(new ObserverAction<CommandEnvelope>(this.OnDragAndDropInputEvent));
		this.HoverNotifier.AddScreenChanged(new Action(this.HandleInputManagerEvent));
	}

	/// <summary>
	/// In CLICK, when the hovered object has changed, the old hover view gets HandleOnHover(false)
	/// and the new one is highlighted. In DRAG, a screen change aborts the drag: the dragged object
	/// is forgotten, the cursor view is hidden, and if something is hovered the state becomes CLICK
	/// on that object.
	/// </summary>
	void HandleInputManagerEvent()
	{
		if(UICamera.hoveredObject != this.m_CurrentHoverView && this.m_DragAndDropState == DragAndDropState.CLICK)
		{
			if(this.m_CurrentHoverView != null)
			{
				var _currentHoverViewDragAndDrop = this.m_CurrentHoverView.GetComponent<DragAndDropGUIBehaviourView>();
				if(_currentHoverViewDragAndDrop != null)
				{
					_currentHoverViewDragAndDrop.HandleOnHover(_currentHoverViewDragAndDrop.gameObject, false);
				}
			}
			if(UICamera.hoveredObject != null)
			{
				this.UpdateHoveredView();
			}
		}
		// This check comes after the CLICK block, so a drag aborted here is not handled by that
		// block again in the same call.
		if(this.m_DragAndDropState == DragAndDropState.DRAG)
		{
			this.m_DragAndDropState = DragAndDropState.IDLE;
			this.m_DragAndDropObject = null;
			this.ToggleCursorSelectionView(active: false);
			if(UICamera.hoveredObject != null)
			{
				this.m_DragAndDropState = DragAndDropState.CLICK;
				this.UpdateHoveredView();
			}
		}
	}

	/// <summary>
	/// Only an object with a DragAndDropGUIBehaviourView becomes the hover view; otherwise
	/// m_CurrentHoverView keeps its previous value.
	/// </summary>
	void UpdateHoveredView()
	{
		var _dragAndDrop = UICamera.hoveredObject.GetComponent<DragAndDropGUIBehaviourView>();
		if(_dragAndDrop != null)
		{
			_dragAndDrop.HandleOnHover(_dragAndDrop.gameObject, true);
			this.m_CurrentHoverView = _dragAndDrop.gameObject;
		}
	}

	/// <summary>
	/// Each command has its own payload type: PRESS a GameObject, DRAG a Vector2 cursor position,
	/// PRESS_DRAG an object array, and DROP an IDropTarget.
	/// </summary>
	void OnDragAndDropInputEvent(ref CommandEnvelope _eventArgs)
	{
		switch(_eventArgs.Command)
		{
		case CommandHandle.PRESS:
		{
			// The pressed object becomes the hover view in every state, not only in IDLE.
			this.m_CurrentHoverView = _eventArgs.Payload as GameObject;
			if(this.m_DragAndDropState == DragAndDropState.IDLE)
			{
				{
					this.m_DragAndDropState = DragAndDropState.CLICK;
					// A press enters CLICK unless the object's IDragAndDropComponent reports
					// nothing to drag. An object without that component still enters CLICK.
					var _dragDropComp = this.m_CurrentHoverView.GetComponent<IDragAndDropComponent>();
					if(_dragDropComp != null && !_dragDropComp.HasSomethingToDrag())
					{
						this.m_DragAndDropState = DragAndDropState.IDLE;
					}
				}
			}
			break;
		}
		case CommandHandle.RELEASE:
		{
			// RELEASE only ends a click; a release during DRAG is handled by RELEASE_DRAG.
			if(this.m_DragAndDropState == DragAndDropState.CLICK)
			{
				this.m_DragAndDropState = DragAndDropState.IDLE;
			}
			break;
		}
		case CommandHandle.DRAG:
		{
			// Nothing moves unless a cursor view is set, which happens from PRESS_DRAG onward.
			if(this.m_CursorSelectionView)
			{
				var _position = (Vector2)_eventArgs.Payload;
				var _view = this.m_CursorSelectionView.GetComponent<UIWidget>();
				var _parentWidget = this.m_CursorSelectionView.transform.parent.GetComponent<UIWidget>();
				var _parentBounds = _parentWidget.CalculateBounds();
				var _parentWidth = (int)_parentBounds.size.x;
				var _parentHeight = (int)_parentBounds.size.y;
				_view.SetAnchor(this.m_CursorSelectionView.transform.parent);
				// Horizontal offsets are measured from the parent's left edge (relative 0) and
				// vertical offsets from its top edge (relative 1), with sizes truncated to int.
				// For example, a 200x100 parent and cursor (50, 300) give left 50, right 250,
				// bottom 200 and top 300, so the view spans the parent's full size at the cursor.
				_view.SetAnchor(0, (int)_position.x, 1, (int)_position.y - _parentHeight, 0, (int)_position.x + _parentWidth, 1, (int)_position.y);
				_view.MarkAsChanged();
			}
			break;
		}
		case CommandHandle.PRESS_DRAG:
		{
			// A drag can start from IDLE or CLICK. The payload array holds, in order, the dragged
			// object, the cursor view GameObject and an optional parent for that view.
			if(this.m_DragAndDropState == DragAndDropState.CLICK || this.m_DragAndDropState == DragAndDropState.IDLE)
			{
				var _dragAndDropObjectandEffectParent = _eventArgs.Payload as object[];
				this.m_DragAndDropObject = _dragAndDropObjectandEffectParent[0];
				this.m_CursorSelectionView = _dragAndDropObjectandEffectParent[1] as GameObject;
				var _effectParent = _dragAndDropObjectandEffectParent[2] as GameObject;
				// With no effect parent given, the cursor view keeps its current parent.
				if(_effectParent != null)
				{
					this.m_CursorSelectionView.transform.parent = _effectParent.transform;
				}
				this.ToggleCursorSelectionView(active: true);
				this.m_DragAndDropState = DragAndDropState.DRAG;
			}
			break;
		}
		case CommandHandle.RELEASE_DRAG:
		{
			// This ends the drag and hides the cursor view, but the dragged object stays set until
			// a DROP or a screen change clears it.
			if(this.m_DragAndDropState == DragAndDropState.DRAG)
			{
				this.m_DragAndDropState = DragAndDropState.IDLE;
				this.ToggleCursorSelectionView(active: false);
			}
			break;
		}
		case CommandHandle.DROP:
		{
			var _component = _eventArgs.Payload as IDropTarget;
			// The target decides through CanReceiveObject whether to accept the object. Either way
			// the object is cleared afterward, so one drag delivers at most one drop.
			if(_component.CanReceiveObject(this.m_DragAndDropObject))
			{
				_component.ReceiveDrop(this.m_DragAndDropObject);
			}
			this.m_DragAndDropObject = null;
			break;
		}
		}
	}

	public void SetView(DragAndDropView _dragAndDropView) { this.m_DragAndDropView = _dragAndDropView; }

	/// <summary>
	/// Showing the view needs a cursor view to be set. Hiding it also forgets it, so later DRAG
	/// commands stop moving it.
	/// </summary>
	void ToggleCursorSelectionView(bool active)
	{
		if(active && this.m_CursorSelectionView != null)
		{
			this.m_CursorSelectionView.SetActive(true);
		}
		if(!active)
		{
			this.m_CursorSelectionView.SetActive(false);
			this.m_CursorSelectionView = null;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] TcObserver m_DataObserver;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] GuiScreenService m_HoverNotifier;
	object m_DragAndDropObject;
	GameObject m_CursorSelectionView;
	GameObject m_CurrentHoverView;
	DragAndDropState m_DragAndDropState;
	DragAndDropView m_DragAndDropView;
}
