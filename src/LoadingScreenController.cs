using UnityEngine;
using System;
using System.Text;
using Svelto.Factories;
using System.Collections.Generic;
using Svelto.IoC;

/// <summary>
/// Shares one loading screen object among all callers; a per-name show count and a stack of saved
/// opacities let nested Show/Hide pairs unwind in order.
/// </summary>
internal sealed class LoadingScreenController
{
    [Inject]
    internal GuiScreenService InputBlocker
    {
        private get; set;
    }

    [Inject]
    internal IGameObjectFactory GameObjectFactory
    {
        private get; set;
    }

    public void SetForceFullOpacity(bool forceFullOpacity)
    {
        m_ignoreFade = forceFullOpacity;
    }

    /// <summary>
    /// The fade duration is stored and used as the background opacity by the next Show without a
    /// forced fade, and Hide resets it to 0.
    /// </summary>
    public void Show(string name, float fadeDuration)
    {
        m_fadeDuration = fadeDuration;

        Show(name, false);
    }

    public void Show(string name, bool ignoreFade)
    {
        Show(name, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754758)), ignoreFade);
    }

    public void Show(string name, string message, Vector3 position, bool ignoreFade)
    {
        Show(name, message, ignoreFade);

        m_loadingScreen.transform.localPosition = position;
    }

    public void Show(string name, string message, bool ignoreFade)
    {
        // Built lazily on the first Show and reused afterwards, so later calls only rename it and
        // change its text.
        if (m_loadingScreenGO == null)
        {
            m_loadingScreenGO = GameObjectFactory.Build(StringLookup.Lookup(1458754814));
            m_loadingScreen = m_loadingScreenGO.GetComponent<GenericLoadingScreen>();
        }

        m_loadingScreenGO.name = name;
        m_loadingScreen.text = message;

        // Counts repeated Shows under the same name so each needs its own Hide.
        if (!m_loadingScreens.ContainsKey(name))
            m_loadingScreens.Add(name, 1);
        else
            m_loadingScreens[name]++;

        // Only the first open screen activates the object and blocks input; nested Shows leave
        // both as they are.
        if (m_openScreens.Count == 0)
        {
            m_loadingScreenGO.SetActive(true);
            InputBlocker.SetShortCutsDisabled(true);
        }

        // Saves the opacity in effect before this Show so the matching Hide can restore it.
        m_openScreens.Push(m_loadingScreen.BackgroundOpacity);


        // Full opacity wins over a fade duration; with neither set the background falls back to
        // half opacity.
        if (ignoreFade || m_ignoreFade)
        {
            m_loadingScreen.BackgroundOpacity = 1f;
        }
        else if (m_fadeDuration > 0)
        {
            m_loadingScreen.BackgroundOpacity = m_fadeDuration;
        }
        else
        {
            m_loadingScreen.BackgroundOpacity = 0.5f;
        }
    }



    public void SetInputBlocked(bool blocked) { InputBlocker.SetShortCutsDisabled(blocked); }

    public void Hide(string name)
    {
        // Moves the screen back to the origin, undoing any position given to Show.
        m_loadingScreen.transform.position = m_screenPos;
        m_fadeDuration = 0;

        int count;

        // An unknown name or a count already at zero is logged, but the stack is still popped
        // below.
        if (!m_loadingScreens.TryGetValue(name, out count))
        {
            Utility.Console.LogError(StringLookup.Lookup(1458760192));
        }
        else if (count > 0)
            m_loadingScreens[name]--;
        else
        {
            Utility.Console.LogError(StringLookup.Lookup(1458760264));
        }

        if (m_openScreens.Count > 0)
        {
            float opacity = m_openScreens.Pop();
            // While full opacity is forced, the forced value is kept instead of the saved one.
            if (!m_ignoreFade)
                m_loadingScreen.BackgroundOpacity = opacity;

            // Only the last Hide deactivates the object and unblocks input.
            if (m_openScreens.Count == 0)
            {
                m_loadingScreenGO.SetActive(false);
                InputBlocker.SetShortCutsDisabled(false);
            }
        }
    }

    private GameObject m_loadingScreenGO;

    private GenericLoadingScreen m_loadingScreen;

    private Vector3 m_screenPos = Vector3.zero;
    private float m_fadeDuration;

    private Stack<float> m_openScreens = new Stack<float>();
    private Dictionary<string, int> m_loadingScreens = new Dictionary<string, int>();

    bool m_ignoreFade;
}
