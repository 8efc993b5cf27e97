/// <summary>
/// Returns an EventDispatcher4 through GetData, with no setter.
/// </summary>
interface IDataProvider
{
    EventDispatcher4 GetData();
}
