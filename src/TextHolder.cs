/// <summary>
/// Immutable holder for one string, set once in the constructor.
/// </summary>
internal sealed class TextHolder {
    public readonly string text;
    public TextHolder(string text) {
        this.text = text;
    }
}
