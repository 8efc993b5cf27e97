/*
 * Shows and edits a robot's control settings through a control-type dropdown and three checkboxes.
 * After injection it registers itself with robotSettingsPresenter. ShowSettingsMenu loads existing
 * settings into the controls. Picking a control type greys out the checkboxes for keyboard
 * control. Confirm and Cancel button signals from child objects become SaveSettings or
 * HideSettings calls.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
    internal sealed class RobotSettingsView : MonoBehaviour, IInitialize, IChainListener
    {
        [Inject]
        private ItemCatalog robotSettingsPresenter { get; set; }
        
        public GameObject settingsPanel;
        
        public UIPopupList popupList;
        public CheckBoxSetting verticalStrafingCB;
        public CheckBoxSetting tracksTurnOnSpotCB;
        public CheckBoxSetting sidewaysSteeringCB;
        
        private Color _disabledColor;
        private Color _enabledTextColor;

        /// <summary>
        /// Reused between saves; Confirm overwrites all four fields before handing it over.
        /// </summary>
        private ControlSettings _currentSettings = new ControlSettings();
        /// <summary>
        /// Set only by the dropdown change callback, so Confirm saves whatever value it holds from
        /// the last change.
        /// </summary>
        private ControlType _controlTypeSelection;

        public void OnDependenciesInjected()
        {
            robotSettingsPresenter.AddView(this);
        }

        #region MonoBehaviour Implementation

        /// <summary>
        /// Caches the normal text color and the disabled color from one checkbox, and
        /// SetButtonsStates applies them to all three checkboxes.
        /// </summary>
        private void Awake()
        {
            _disabledColor = verticalStrafingCB.checkBoxButton.disabledColor;
            _enabledTextColor = verticalStrafingCB.checkBoxText.color;
        }

        private void OnEnable()
        {
            // Brings the panel's widgets forward each time it is enabled, so it draws above other
            // UI.
            NGUITools.BringForward(gameObject);
        }

        #endregion

        #region IChainListener

        public void Listen(object data)
        {
            if (data is ButtonType)
            {
                switch ((ButtonType) data)
                {
                    case ButtonType.Confirm:
                        _currentSettings.controlType = _controlTypeSelection;
                        _currentSettings.verticalStrafing = verticalStrafingCB.CheckStateAsBool();
                        _currentSettings.tracksTurnOnSpot = tracksTurnOnSpotCB.CheckStateAsBool();
                        _currentSettings.sidewaysDriving = sidewaysSteeringCB.CheckStateAsBool();

                        robotSettingsPresenter.SaveSettings(_currentSettings);

                        break;
                    case ButtonType.Cancel:
                        robotSettingsPresenter.HideSettings();
                        break;
                }
            }
        }

        #endregion

        #region Public Methods

        public void ShowSettingsMenu(ControlSettings controlSettings)
        {
            settingsPanel.SetActive(true);

            SetCheckboxesSelectionState(controlSettings);
            // Looks up the item by the enum's integer value, which relies on the items having been
            // added in enum order.
            popupList.value = popupList.items[(int)controlSettings.controlType];
        }

        public void HideSettingsMenu()
        {
            settingsPanel.SetActive(false);
        }

        /// <summary>
        /// Each option's array index is stored as its ControlType data, so the option order must
        /// match the enum order.
        /// </summary>
        public void InitialiseControlDropDownSettings(string[] controlOptions)
        {
            popupList.Clear();
            
            for (int index = 0; index < controlOptions.Length; index++)
            {
                popupList.AddItem(controlOptions[index], (ControlType) index);
            }
            popupList.onChange.Add(new EventDelegate(OnPopupListValueChanged));
        }

        #endregion

        #region Private Methods

        private void OnPopupListValueChanged()
        {
            // Reads the enum back from the item data stored by InitialiseControlDropDownSettings.
            _controlTypeSelection = (ControlType) popupList.data;

            // Keyboard control disables the three checkboxes, and every other type enables them.
            SetButtonsStates(_controlTypeSelection != ControlType.KeyboardControl);
        }

        private void SetButtonsStates(bool isEnabled)
        {
            // Disabled checkboxes take the button's disabled color for their text as well.
            var textColor = isEnabled ? _enabledTextColor : _disabledColor;
            
            verticalStrafingCB.EnableCheckbox(isEnabled, textColor);
            tracksTurnOnSpotCB.EnableCheckbox(isEnabled, textColor);
            sidewaysSteeringCB.EnableCheckbox(isEnabled, textColor);
        }
        
        private void SetCheckboxesSelectionState(ControlSettings settings)
        {
            verticalStrafingCB.SetState(settings.verticalStrafing);
            tracksTurnOnSpotCB.SetState(settings.tracksTurnOnSpot);
            sidewaysSteeringCB.SetState(settings.sidewaysDriving);
        }

        #endregion
    }
}
