/// <summary>
/// -1 is the value until something sets DefaultValue.
/// </summary>
internal class DefaultValueHolder
{
    public float DefaultValue = -1;
}
