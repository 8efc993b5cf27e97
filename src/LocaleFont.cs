/*
 * Serializable record pairing a locale string with a set of Font references, one per weight or
 * family slot.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class LocaleFont
{
	public string locale;
	public Font   boldFontRef;
	public Font   mediumFontRef;
	public Font   lightFontRef;
	public Font   notoBoldFontRef;
	public Font   notoMediumFontRef;
	public Font   bookMagistralFontRef;
	public Font   bookCondensedFontRef;
  public Font   mediumCondensedFontRef;
}
