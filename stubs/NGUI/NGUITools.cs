// Stand-in for NGUI's NGUITools and NGUIText: helpers for objects and text; with no font here, text is never wrapped.
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
    public static void Destroy(Object obj)
    {
        if (obj != null)
            Object.Destroy(obj);
    }

    // Nothing is drawn, so there is no draw order to change.
    public static void BringForward(GameObject go)
    {
    }
}

public static class NGUIText
{
    public static int lineWidth;
    public static bool encoding = true;

    static readonly Regex Symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

    // Without glyph metrics every text fits its line: it comes back as it went in.
    public static bool WrapText(string text, ref string finalText, bool keepCharCount)
    {
        finalText = text;
        return true;
    }

    // Removes the colour and style codes of the markup.
    public static string StripSymbols(string text)
    {
        return text == null ? null : Symbols.Replace(text, string.Empty);
    }
}
