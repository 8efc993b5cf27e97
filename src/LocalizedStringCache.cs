/*
 * Single static string-to-string dictionary shared by every caller, created once when the class
 * initialises.
 */
using System.Collections.Generic;

static class LocalizedStringCache
{
    public static readonly Dictionary<string, string> entries = new Dictionary<string, string>();
}
