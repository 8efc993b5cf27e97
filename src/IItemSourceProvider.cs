/// <summary>
/// Supplies MachineInputData through a single getter.
/// </summary>
internal interface IItemSourceProvider
{
    MachineInputData GetItemSource();
}
