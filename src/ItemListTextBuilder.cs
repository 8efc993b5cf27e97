/*
 * Builds lists of display lines for item filters and value brackets, plus the name lists of the
 * item sort modes and text search fields. The filter methods wrap one formatted line per item,
 * showing its category and size, between a fixed first and last line. FormatValueLines turns each
 * value into short text, using a million or thousand suffix from the string table, and pairs it
 * with the previous value so consecutive entries read as ranges. Every method returns a new list,
 * which the caller owns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Svelto.DataStructures;

sealed class ItemListTextBuilder
{
    /// <summary>
    /// The invariant culture keeps the number format independent of the user's locale.
    /// </summary>
    public static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Weapon and movement filter lists share the per-item format and differ only in the first and
    /// last lines.
    /// </summary>
    public FasterList<string> FormatWeaponFilterLines(List<ItemDescriptor> items)
    {
        var lines = new FasterList<string>();
        lines.Add(StringLookup.Lookup(1458723440));
        for (int i = 0; i < items.Count; i++)
        {
            ItemDescriptor item = items[i];
            // Enum ToString gives the member names rather than numbers whenever the value has a
            // named member.
            lines.Add(string.Format(StringLookup.Lookup(1458723428), item.itemCategory.ToString(), item.itemSize.ToString()));
        }
        lines.Add(StringLookup.Lookup(1458723400));
        return lines;
    }

    public FasterList<string> FormatMovementFilterLines(List<ItemDescriptor> items)
    {
        var lines = new FasterList<string>();
        lines.Add(StringLookup.Lookup(1458724285));
        for (int i = 0; i < items.Count; i++)
        {
            ItemDescriptor item = items[i];
            lines.Add(string.Format(StringLookup.Lookup(1458723428), item.itemCategory.ToString(), item.itemSize.ToString()));
        }
        lines.Add(StringLookup.Lookup(1458724259));
        return lines;
    }

    public FasterList<string> FormatValueLines(List<IndexHolder> values)
    {
        var lines = new FasterList<string>();
        // The first line is a header taken from the string table.
        lines.Add(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724246)));

        // An empty previous marks the first entry, which uses its own template holding only the
        // current value.
        string previous = string.Empty;
        var    builder  = new StringBuilder();
        for (int i = 0; i < values.Count; i++)
        {
            IndexHolder value = values[i];
            // Resetting Length lets one builder be reused for every value.
            builder.Length = 0;

            // Values of a million and up are divided before formatting, so 2500000 becomes 2.5
            // followed by the million suffix; the branch for thousands works the same way with
            // 1000.
            if (value.GetValue() >= 1000000)
            {
                builder.AppendFormat(StringLookup.Lookup(1458757367),
                                     (value.GetValue() / 1e+06).ToString(StringLookup.Lookup(1458724230), Culture),
                                     StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724350)));
            }
            else if (value.GetValue() >= 1000)
            {
                builder.AppendFormat(StringLookup.Lookup(1458757367),
                                     (value.GetValue() / 1000d).ToString(StringLookup.Lookup(1458724230), Culture),
                                     StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724324)));
            }
            else
            {
                // Below 1000 the value is written as it is, with no suffix.
                builder.Append(value.GetValue());
            }

            string current = builder.ToString();
            if (previous == string.Empty)
            {
                lines.Add(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724301))
                                                       .Replace(StringLookup.Lookup(1458711696), current));
            }
            else
            {
                // Every later entry fills two placeholders, one with the previous value's text and
                // one with the current value's text, so the second line is built from the first
                // and second values.
                lines.Add(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724155))
                                                       .Replace(StringLookup.Lookup(1458763497), previous)
                                                       .Replace(StringLookup.Lookup(1458723136), current));
            }

            previous = current;
        }

        return lines;
    }

    public FasterList<string> GetItemSortModeNames()
    {
        var names = new FasterList<string>();
        // Enum.GetValues returns the members sorted by their underlying value, so the names come
        // out in that order.
        var modes = (ItemSortMode[])Enum.GetValues(typeof(ItemSortMode));
        for (int i = 0; i < modes.Length; i++)
        {
            names.Add(modes[i].ToString());
        }
        return names;
    }

    public FasterList<string> GetTextSearchFieldNames()
    {
        var names  = new FasterList<string>();
        var fields = (TextSearchField[])Enum.GetValues(typeof(TextSearchField));
        for (int i = 0; i < fields.Length; i++)
        {
            names.Add(fields[i].ToString());
        }
        return names;
    }
}
