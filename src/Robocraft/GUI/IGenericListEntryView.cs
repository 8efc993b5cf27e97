/*
 * Contract for a list entry view that takes untyped entry data to show, or resets through Default.
 */
namespace Robocraft.GUI
{
    public interface IGenericListEntryView
    {
        void UpdateData(object newEntryData);
        void Default();
    }
}
