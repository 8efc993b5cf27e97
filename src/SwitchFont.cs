/*
 * Swaps the dynamic fonts behind a fixed set of UIFont references to the set configured for the
 * current localization language. This happens once on Awake and again whenever
 * Localization.onLocalize fires. OnDestroy removes the handler so a destroyed component is not
 * called. After a swap, a MarkForDirty message is broadcast through UIRoot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class SwitchFont : MonoBehaviour
{
    public UIFont boldFontRef;
    public UIFont mediumFontRef;
    public UIFont lightFontRef;
    public UIFont notoBoldFontRef;
    public UIFont notoMediumFontRef;
    public UIFont bookMagistralFontRef;
    public UIFont bookCondensedFontRef;
    public UIFont mediumCondensedFontRef;
    public List<LocaleFont> localeFont = new List<LocaleFont>();

	public void Awake ()
	{
		ChangeFont();
		Localization.onLocalize += ChangeFont;
	}

	public void OnDestroy ()
	{
		Localization.onLocalize -= ChangeFont;
	}

    void ChangeFont()
    {
        LocaleFont localeFont = this.localeFont.FirstOrDefault<LocaleFont>(font => font.locale == Localization.language);

        // Comparing only the light font skips reassignment when that locale's fonts are already
        // applied. No matching locale leaves the fonts unchanged.
        if (localeFont != null && lightFontRef.dynamicFont != localeFont.lightFontRef)
        {
            boldFontRef.dynamicFont = localeFont.boldFontRef;
            mediumFontRef.dynamicFont = localeFont.mediumFontRef;
            lightFontRef.dynamicFont = localeFont.lightFontRef;
            notoBoldFontRef.dynamicFont = localeFont.notoBoldFontRef;
            notoMediumFontRef.dynamicFont = localeFont.notoMediumFontRef;
            bookMagistralFontRef.dynamicFont = localeFont.bookMagistralFontRef;
            bookCondensedFontRef.dynamicFont = localeFont.bookCondensedFontRef;
            mediumCondensedFontRef.dynamicFont = localeFont.mediumCondensedFontRef;

            UIRoot.Broadcast("MarkForDirty");
        }
    }
}
