/// <summary>
/// Holds a buff's id, name and priority. The constructor passes each value through a private
/// setter, and no other member calls those setters, so the values are fixed after construction and
/// are read only through the public getters.
/// </summary>
internal sealed class BuffDescriptor {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int id;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string name;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int priority;

    /// <summary>
    /// Values are stored exactly as given, with no check for a null name or for any priority range.
    /// </summary>
    public BuffDescriptor(int id, string name, int priority) {
        SetId(id);
        SetName(name);
        SetPriority(priority);
    }

    private void SetId(int value) {
        id = value;
    }

    public int GetId() {
        return id;
    }

    private void SetName(string value) {
        name = value;
    }

    public string GetName() {
        return name;
    }

    private void SetPriority(int value) {
        priority = value;
    }

    public int GetPriority() {
        return priority;
    }
}
