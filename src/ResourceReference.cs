/// <summary>
/// Pairs a path with a FlagCountMessage definition; both fields are readonly after construction.
/// </summary>
internal sealed class ResourceReference {
    internal readonly string Path;

    internal readonly FlagCountMessage Definition;

    internal ResourceReference(string a, FlagCountMessage b) {
        this.Path = a;
        this.Definition = b;
    }
}
