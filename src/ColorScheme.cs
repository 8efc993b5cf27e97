/*
 * Holds a named colour set: two colours come from the caller, and the shadow, outline and alert
 * colours start from fixed defaults. A highlight flag is set only by the four-argument
 * constructor.
 */
using UnityEngine;

internal sealed class ColorScheme
{
    public Color PrimaryColor;

    public bool IsHighlighted;

    public Color SecondaryColor;

    public string Name;

    public Color ShadowColor = new Color(0f, 0.376f, 1f, 0.49f);

    /// <summary>
    /// The three-component Color constructor leaves alpha at 1, so the outline is opaque.
    /// </summary>
    public Color OutlineColor = new Color(0f, 0f, 0f);

    public Color AlertColor = new Color(0.506f, 0f, 0f, 0.435f);

    public ColorScheme(string name, Color primaryColor, Color secondaryColor)
    {
        Name = name;
        PrimaryColor = primaryColor;
        SecondaryColor = secondaryColor;
    }

    public ColorScheme(string name, Color primaryColor, Color secondaryColor, bool isHighlighted)
    {
        Name = name;
        PrimaryColor = primaryColor;
        SecondaryColor = secondaryColor;
        IsHighlighted = isHighlighted;
    }
}
