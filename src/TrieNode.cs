/*
 * Trie node keyed by one character, holding its child nodes and whether a word ends here. Equals,
 * GetHashCode and Matches compare only the character, so two nodes with the same char but
 * different children are equal.
 */
using System.Collections.Generic;

internal sealed class TrieNode
{
    public TrieNode(char a)
    {
        Value = a;
        Children = new List<TrieNode>();
    }

    public override int GetHashCode()
    {
        // The char converts to its code, so a node for 'a' hashes to 97.
        return Value;
    }

    public override bool Equals(object a)
    {
        if (a == (object)null)
        {
            return false;
        }

        var node = a as TrieNode;

        if (node == null)
        {
            return false;
        }

        if (node.Value != Value)
        {
            return false;
        }

        return true;
    }

    public bool Matches(TrieNode a)
    {
        if (a == (object)null)
        {
            return false;
        }

        return Value.Equals(a.Value);
    }

    public char Value;

    public bool IsTerminal;

    public List<TrieNode> Children;
}
