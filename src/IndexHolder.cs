/// <summary>
/// Wraps one int that is fixed at construction and can only be read back through GetValue.
/// </summary>
sealed class IndexHolder
{
    int value;

    public IndexHolder(int value)
    {
        this.value = value;
    }

    public int GetValue()
    {
        return this.value;
    }
}
