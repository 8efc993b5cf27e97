/*
 * A connection flag, a name and a HashSet of tags; copying the struct shares the same HashSet
 * instance.
 */
using System.Collections.Generic;

struct SessionEntry
{
    public bool IsConnected;
    public string SessionName;
    public HashSet<string> Tags;
}
