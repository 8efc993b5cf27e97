/// <summary>
/// Struct wrapping one public string; the constructor clears the struct to default before it
/// assigns the label.
/// </summary>
internal struct LabelHolder
{
    public LabelHolder(string label)
    {
        this = default(LabelHolder);
        this.label = label;
    }

    public string label;
}
