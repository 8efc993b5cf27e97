/*
 * Rows are added one by one while the menu is built, shown with Show, and dropped by Hide, which
 * empties the list so the next build starts fresh. The presenter must be injected before Show runs
 * or any row is clicked, since both call it without a null check. DispatchGenericMessage
 * broadcasts down this object's hierarchy, while Listen filters incoming component messages by the
 * name given to SetViewName.
 */
using System.Collections.Generic;
using Svelto.SignalChain;
using UnityEngine;

namespace Robocraft.GUI
{
    /// <summary>
    /// A popup menu of pooled item rows. A click on a row reaches the controller as ButtonClicked
    /// from the row's button name; every other message that reaches the menu goes to the
    /// controller too.
    /// </summary>
    internal sealed class GenericPopupMenuView : MonoBehaviour, IChainRoot, IChainListener, IGenericMessageDispatcher
    {
        public PopupMenuType popupMenuType;

        public GameObject popupItemTemplate;

        public UITable itemTable;

        private PopupMenuPresenter controller;

        private string viewName;

        /// <summary>
        /// Holds the rows added since the last Hide; only Hide clears it, so adding the same object
        /// twice lists it twice.
        /// </summary>
        private readonly List<GameObject> items = new List<GameObject>();

        public void SetViewName(string name)
        {
            viewName = name;
        }

        public void InjectController(PopupMenuPresenter menuController)
        {
            controller = menuController;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Rows are laid out again on every show; a menu without a table skips this.
            if (itemTable != null)
            {
                itemTable.Reposition();
            }
            controller.OnShown();
        }

        /// <summary>
        /// Disabling the rows gives them back to their pool.
        /// </summary>
        public void Hide()
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].SetActive(false);
            }
            items.Clear();
            gameObject.SetActive(false);
        }

        public void SetUnAnchoredPosition(Vector3 position, bool isLocal, float depth)
        {
            if (isLocal)
            {
                transform.localPosition = position;
            }
            else
            {
                transform.position = position;
            }
            // The depth always replaces z in local space, even when the position was given in
            // world space, so the final local z is the depth whatever z was passed.
            Vector3 local = transform.localPosition;
            local.z = depth;
            transform.localPosition = local;
        }

        public void SetUnAnchoredPosition(UIWidget widget)
        {
            // Moves the menu to the widget's world position and sets its local depth to 0.
            SetUnAnchoredPosition(widget.transform.position, false, 0f);
        }

        public void AddItemToMenu(GameObject item, string optionTitle, string buttonText)
        {
            item.transform.parent = itemTable != null ? itemTable.transform : transform;
            item.transform.localScale = Vector3.one;
            // The button text is both the row's object name and the value the click message
            // carries, so two rows with the same text can't be told apart by the controller.
            item.name = buttonText;
            UILabel label = item.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = optionTitle;
            }
            // Assigning onClick replaces any handler the row already had, so a reused row reports
            // only its newest button text.
            UIEventListener.Get(item).onClick = delegate
            {
                // The empty target sends this straight to the controller, skipping Listen's name
                // filter.
                controller.OnComponentMessage(new GenericComponentMessage(MessageType.ButtonClicked, string.Empty, buttonText));
            };
            item.SetActive(true);
            items.Add(item);
        }

        public void DispatchGenericMessage(GenericComponentMessage message)
        {
            new SignalChain(transform).DeepBroadcast(message);
        }

        public void Listen(object message)
        {
            GenericComponentMessage componentMessage = message as GenericComponentMessage;
            // Non-component messages go to OnGenericMessage unfiltered; component messages pass
            // only when they are untargeted or addressed to this view's name, and any others are
            // dropped.
            if (componentMessage == null)
            {
                controller.OnGenericMessage(message);
            }
            else if (string.IsNullOrEmpty(componentMessage.Target) || componentMessage.Target == viewName)
            {
                controller.OnComponentMessage(componentMessage);
            }
        }
    }
}
