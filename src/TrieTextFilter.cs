/*
 * Masks listed words in text by searching a character trie loaded per language from Resources.
 * LoadDictionary reads three text assets and, only when all three exist, rebuilds the trie, the
 * character substitution rules and the ignored characters. Filter lowercases the input and runs a
 * recursive Search from every index, which appends matched ranges to the parallel start and end
 * lists. Mask then overwrites those ranges in the original text. A TextSource state callback
 * switches filtering on or off, and while it is off or no dictionary is loaded, Filter returns its
 * input unchanged.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

sealed class TrieTextFilter : IInitialize, IWaitForFrameworkDestruction
{
    [Inject] internal GameDataLoader TextSource { private get; set; }

    TrieNode _root;
    string _originalText;
    bool _hasDictionary;
    bool _isInitialized;

    /// <summary>
    /// Parallel lists: entry i of each holds the first and last index of one match; Search appends
    /// to them and Mask reads them.
    /// </summary>
    List<int> _matchStarts = new List<int>();
    List<int> _matchEnds = new List<int>();
    List<FilterRule> _rules = new List<FilterRule>();
    List<char> _ignoredChars = new List<char>();
    bool _isEnabled = true;

    void IInitialize.OnDependenciesInjected()
    {
        TextSource.SubscribeState(OnStateChanged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        TextSource.UnsubscribeState(OnStateChanged);
    }

    /// <summary>
    /// Marks the filter initialized even when an asset is missing; in that case _hasDictionary
    /// stays false and Filter passes text through.
    /// </summary>
    public void LoadDictionary(string language)
    {
        // Swaps one language value for another before the asset paths are built.
        if (language == StringLookup.Lookup(1458746825))
        {
            language = StringLookup.Lookup(1458732527);
        }

        string path = StringLookup.Lookup(1458732509) + language + StringLookup.Lookup(1458732485) + language;
        TextAsset rulesAsset = Resources.Load<TextAsset>(path);

        path = StringLookup.Lookup(1458732509) + language + StringLookup.Lookup(1458732336) + language;
        TextAsset ignoredAsset = Resources.Load<TextAsset>(path);

        path = StringLookup.Lookup(1458732509) + language + StringLookup.Lookup(1458732335) + language;
        TextAsset wordsAsset = Resources.Load<TextAsset>(path);

        _hasDictionary = wordsAsset != null && rulesAsset != null && ignoredAsset != null;

        if (_hasDictionary)
        {
            Build(wordsAsset, rulesAsset, ignoredAsset);
        }
        else
        {
            Utility.Console.Log(StringLookup.Lookup(1458732314));
        }

        _isInitialized = true;
    }

    public bool IsInitialized()
    {
        return _isInitialized;
    }

    void Build(TextAsset wordsAsset, TextAsset rulesAsset, TextAsset ignoredAsset)
    {
        Reset();
        LoadWords(wordsAsset);
        LoadRules(rulesAsset);
        LoadIgnoredChars(ignoredAsset);
    }

    void OnStateChanged(bool enabled)
    {
        SetEnabled(enabled);
    }

    void SetEnabled(bool enabled)
    {
        _isEnabled = enabled;
    }

    void Reset()
    {
        _root = null;
        _root = new TrieNode('r');
        _originalText = string.Empty;
        _matchStarts.Clear();
        _matchEnds.Clear();
        _rules.Clear();
        _ignoredChars.Clear();
    }

    void LoadWords(TextAsset asset)
    {
        char[] separators = new char[] { '\n', ',', '\r' };
        // Words may be separated by newline, comma or carriage return, and empty pieces are
        // dropped, so no empty word reaches BuildTrie.
        List<string> words = new List<string>(asset.text.Split(separators, StringSplitOptions.RemoveEmptyEntries));
        BuildTrie(words);
    }

    void LoadRules(TextAsset asset)
    {
        if (asset != null)
        {
            char[] separators = new char[] { '\n' };
            // Splits lines on newline only, so a trailing carriage return stays on the line, but
            // it does not shift characters 0 and 2.
            List<string> lines = new List<string>(asset.text.Split(separators, StringSplitOptions.RemoveEmptyEntries));

            foreach (string line in lines)
            {
                if (line.Length >= 3)
                {
                    // Character 1 is skipped as a separator; for example, the line "a=b" yields a
                    // rule from 'a' and 'b'.
                    FilterRule rule = new FilterRule(line[0], line[2]);
                    _rules.Add(rule);
                }
            }
        }
    }

    void LoadIgnoredChars(TextAsset asset)
    {
        if (asset != null)
        {
            char[] separators = new char[] { '\n' };
            List<string> lines = new List<string>(asset.text.Split(separators, StringSplitOptions.RemoveEmptyEntries));

            foreach (string line in lines)
            {
                _ignoredChars.Add(line[0]);
            }
        }
    }

    /// <summary>
    /// Words share prefix nodes; for example, "ab" then "abc" gives a→b→c with b and c terminal,
    /// and adding "a" later only marks the existing a node terminal.
    /// </summary>
    void BuildTrie(List<string> words)
    {
        TrieNode child;
        int i;

        foreach (string word in words)
        {
            TrieNode node = _root;

            for (i = 0; i < word.Length; i++)
            {
                char character = word[i];
                child = node.Children.Find(candidate => candidate.Value.Equals(character));

                if (child == null)
                {
                    if (i == word.Length - 1)
                    {
                        child = new TrieNode(character) { IsTerminal = true };
                        node.Children.Add(child);
                    }
                    else
                    {
                        child = new TrieNode(character) { IsTerminal = false };
                        node.Children.Add(child);
                    }
                }
                else if (i == word.Length - 1)
                {
                    child.IsTerminal = true;
                }

                node = child;
            }
        }
    }

    public string Filter(string text)
    {
        if (!_isEnabled || !_hasDictionary)
        {
            return text;
        }

        _matchStarts.Clear();
        _matchEnds.Clear();
        _originalText = text;

        // The search runs on a lowercased copy while Mask rewrites _originalText, so the recorded
        // indexes are applied to the text as given.
        string lowered = text.ToLower();
        FindMatches(ref lowered);

        return Mask('\0');
    }

    void FindMatches(ref string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            Search(ref text, i, i, false, _root, 0);
        }
    }

    /// <summary>
    /// index is the character being read, start is the first masked index of the current match,
    /// matching says whether a match is in progress, node is the trie position, and wildcards
    /// counts the '*' characters this path has consumed.
    /// </summary>
    void Search(ref string text, int index, int start, bool matching, TrieNode node, int wildcards)
    {
        if (index >= text.Length)
        {
            return;
        }

        char character = text[index];
        TrieNode next;
        List<TrieNode> candidates = new List<TrieNode>();

        // At the very start of the text only, a root child ' ' is tried as if a space came before
        // the text, and each rule whose ahfb equals the first character adds the child whose value
        // equals its ahfc.
        if (index == 0 && !matching)
        {
            TrieNode spaceNode = _root.Children.Find(IsSpaceNode);

            if (spaceNode != null)
            {
                Search(ref text, 0, 0, true, spaceNode, wildcards);
            }

            List<FilterRule> startRules = _rules.FindAll(rule => rule.ahfb.Equals(character));

            foreach (FilterRule rule in startRules)
            {
                TrieNode substitute = node.Children.Find(child => child.Value.Equals(rule.ahfc));

                if (substitute != null)
                {
                    candidates.Add(substitute);
                }
            }
        }

        next = node.Children.Find(child => child.Value.Equals(character));

        if (character == '*' && wildcards < 2)
        {
            wildcards++;

            foreach (TrieNode child in node.Children)
            {
                candidates.Add(child);
            }
        }

        // Inside a match, an ignored character is stepped over without moving in the trie.
        if (_ignoredChars.Contains(character) && matching)
        {
            Search(ref text, index + 1, start, matching, node, wildcards);
        }
        else if (next == null && matching)
        {
            if (index > 0)
            {
                // A repeated letter with no trie child stays on the same node. Example with the
                // word "ab" and text "xaab": 'a' at 1 starts the match, the second 'a' repeats,
                // and 'b' at 3 reaches the terminal node, recording start 1 and end 3; the search
                // from index 2 also records 2 and 3.
                if (character == text[index - 1])
                {
                    if (node.IsTerminal)
                    {
                        _matchStarts.Add(start);
                        _matchEnds.Add(index);
                    }

                    Search(ref text, index + 1, start, matching, node, wildcards);
                }
                else
                {
                    List<FilterRule> rules = _rules.FindAll(rule => rule.ahfb.Equals(character));

                    foreach (FilterRule rule in rules)
                    {
                        next = node.Children.Find(child => child.Value.Equals(rule.ahfc));

                        if (next != null)
                        {
                            candidates.Add(next);
                        }
                    }
                }
            }
        }
        else if (next != null)
        {
            candidates.Add(next);

            if (index > 0 && character == text[index - 1] && node.IsTerminal)
            {
                _matchStarts.Add(start);
                _matchEnds.Add(index);

                Search(ref text, index + 1, start, matching, node, wildcards);
            }
        }

        // The first candidate fixes start for itself and all later candidates, moving it past the
        // character when the candidate is a space node.
        foreach (TrieNode candidate in candidates)
        {
            if (!matching)
            {
                matching = true;

                if (candidate.Value == ' ')
                {
                    start = index + 1;
                }
                else
                {
                    start = index;
                }
            }

            if (candidate.IsTerminal)
            {
                _matchStarts.Add(start);
                _matchEnds.Add(index);
            }

            Search(ref text, index + 1, start, matching, candidate, wildcards);
        }
    }

    /// <summary>
    /// Replaces each range with a string of equal length, so later ranges still point at the same
    /// characters. In the xaab example the length is 3 - 1 + 1 = 3, giving "x~~~"; the overlapping
    /// 2..3 range then re-masks the same characters.
    /// </summary>
    string Mask(char maskChar)
    {
        string result = _originalText;

        for (int i = 0; i < _matchStarts.Count; i++)
        {
            int length = _matchEnds[i] - _matchStarts[i] + 1;

            if (length > _originalText.Length)
            {
                length = _originalText.Length;
            }

            if (length <= 0)
            {
                continue;
            }

            result = result.Remove(_matchStarts[i], length);

            string replacement;

            if (maskChar == '\0')
            {
                replacement = new string('~', length);
            }
            else
            {
                replacement = new string(maskChar, length);
            }

            result = result.Insert(_matchStarts[i], replacement);
        }

        // Only with the default mask is the looked-up string removed from the result.
        if (maskChar == '\0')
        {
            result = result.Replace(StringLookup.Lookup(1458732398), string.Empty);
        }

        return result;
    }

    static bool IsSpaceNode(TrieNode node)
    {
        return node.Value.Equals(' ');
    }
}
