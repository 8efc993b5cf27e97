/*
 * A settings panel that reads the stored values into its widgets each time it is shown and writes
 * them back only on OK. Show must run before the panel is used, since it fills the quality list
 * and builds the language buttons; Listen then receives both plain strings, treated as language
 * names, and ButtonType values from the panel's buttons.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The settings screen's view: shown and hidden by its HUD state, SettingsScreenComponent, to
    /// which it hands itself. It shows the stored volumes, the quality level and the privacy flags;
    /// OK applies and keeps them, Cancel leaves them. A language button's language goes to the
    /// language service, and the controls button shows the controls screen.
    /// </summary>
    internal sealed class SettingsScreen : MonoBehaviour, IInitialize, IChainListener
    {
        public UISlider masterVolume;
        public UISlider musicVolume;
        public UISlider sfxVolume;
        public UIPopupList quality;
        public UIToggle hidden;
        public UIToggle muted;
        public UILabel language;
        public UILanguageButton languageButtonTemplate;

        [Inject]
        internal SettingsScreenComponent Component { private get; set; }
        [Inject]
        internal AudioVolumeSettings Volumes { private get; set; }
        [Inject]
        internal PrivacySettings Privacy { private get; set; }
        [Inject]
        internal LanguageService Languages { private get; set; }
        [Inject]
        internal ScreenNavigator Navigator { private get; set; }

        public void OnDependenciesInjected()
        {
            // Registering itself is what lets the component call Show and Hide on this view.
            Component.SettingsView = this;
        }

        public void Show()
        {
            masterVolume.value = Volumes.LoadMasterVolume();
            musicVolume.value = Volumes.LoadMusicVolume();
            sfxVolume.value = Volumes.LoadSfxVolume();
            // Cleared first so that repeated Shows do not list the quality names twice.
            quality.items.Clear();
            quality.items.AddRange(QualitySettings.names);
            // Preselects the name of the quality level in force now.
            quality.value = QualitySettings.names[QualitySettings.GetQualityLevel()];
            hidden.value = Privacy.IsHidden();
            muted.value = Privacy.IsMuted();
            foreach (string name in Languages.GetLanguages().Values)
            {
                // A child already named after the language was made by an earlier Show and is not
                // cloned again.
                if (languageButtonTemplate.transform.parent.Find(name) != null)
                    continue;
                GameObject button = Instantiate(languageButtonTemplate.gameObject, languageButtonTemplate.transform.parent);
                button.name = name;
                button.GetComponent<UILanguageButton>().language = name;
                button.GetComponent<UILanguageButton>().label.text = name;
                // Activated explicitly, since the clone takes on the template's active state.
                button.SetActive(true);
            }
            language.text = Languages.GetCurrentLanguage();
            // The panel appears only after every widget is filled.
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        public void Listen(object message)
        {
            if (message is string)
            {
                Languages.SetLanguage((string)message);
                // The label shows what the service reports after the change, not the message
                // itself.
                language.text = Languages.GetCurrentLanguage();
                return;
            }
            if (!(message is ButtonType))
                return;
            switch ((ButtonType)message)
            {
                case ButtonType.ControlSettings:
                    Navigator.ShowScreen(GuiScreens.ControlsScreen);
                    break;
                case ButtonType.SettingsOk:
                    // The volumes are applied and then saved, both with the same three slider
                    // values.
                    Volumes.ApplyVolumes(masterVolume.value, musicVolume.value, sfxVolume.value);
                    Volumes.SaveVolumes(masterVolume.value, musicVolume.value, sfxVolume.value);
                    // Items were filled from QualitySettings.names in order, so the selected
                    // name's index is its quality level; the third name, for example, selects
                    // level 2.
                    QualitySettings.SetQualityLevel(quality.items.IndexOf(quality.value));
                    Privacy.SetPrivacy(hidden.value, muted.value);
                    Privacy.SavePrivacy();
                    Navigator.HideCurrentScreen(true);
                    break;
                case ButtonType.SettingsCancel:
                    // Cancel writes nothing; the next Show reloads the stored values, so unsaved
                    // edits are discarded.
                    Navigator.HideCurrentScreen(true);
                    break;
            }
        }
    }
}
