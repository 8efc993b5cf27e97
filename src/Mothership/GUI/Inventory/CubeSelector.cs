using Mothership.GUI.Inventory;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Inventory
{
    internal sealed class CubeSelector : MonoBehaviour, IChainListener, IChainRoot
    {
        #region Public Variables

        /// <summary>
        /// The Screen Type that this CubeSelector object is associated with
        /// </summary>
        public ScreenType screenType;

        /// <summary>
        /// The BuildConfirmPopUp associated with this CubeSelector object
        /// </summary>
        public GameObject buildConfirmPopup;

        /// <summary>
        /// Reference to "Don't Show This Again"  checkbox 
        /// </summary>
        public UIToggle dontShowAgainCheckbox;

        #endregion Public Variables

        #region Private Variables
        /// <summary>
        /// Variable to keep track of the Cube Selector view's enabled status
        /// </summary>
        private bool _isActive = false;

        #endregion Private Variables

        #region Public Methods
        /// <summary>
        /// Called for first intialization for this object   
        /// </summary>
        private void Start()
        {
            // Registration needs the injected presenter, so injection must have happened before
            // Start. After registering, the panel starts hidden.
            presenter.RegisterSelector(screenType, this);

            Hide();
        }

        /// <summary>
        /// Shows the build entity panel screen
        /// </summary>
        public void Show()
        {
            _isActive = true;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the build entity panel screen
        /// </summary>
        public void Hide()
        {
            _isActive = false;
            // Hiding also closes the confirm popup, so it never stays open over a hidden panel;
            // Show does not reopen it.
            buildConfirmPopup.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns true if the view is active; else false    
        /// </summary>
        /// <returns></returns>
        public bool IsActive()
        {
            // Reflects the last Show or Hide call, not activeInHierarchy, so a disabled parent
            // does not change it.
            return _isActive;
        }

        /// <summary>
        /// Callback to listen for incoming signals   
        /// </summary>
        /// <param name="signal">The signal object to listen for</param>
        public void Listen(object signal)
        {
            // Every signal is forwarded unfiltered; the controller decides what to act on.
            presenter.OnInputReceived(signal);
        }

        /// <summary>
        /// Shows or Hides the popup asking user to confirm entity building or crafting request 
        /// </summary>
        /// <param name="value">True if the popup should be shown</param>
        public void ShowBuildConfirmPopUp(bool value)
        {
            buildConfirmPopup.SetActive(value);
        }

        #endregion Public Methods

        /// <summary>
        /// Gets the state of the toggle button
        /// required to obtain user's choice to show the popup again or not
        /// </summary>
        /// <returns></returns>
        internal bool GetToggleButtonstate()
        {
            // True when the player ticked "don't show again".
            return dontShowAgainCheckbox.value;
        }

        [Inject]
        internal BuildScreenController presenter { private get; set; }
    }
}
