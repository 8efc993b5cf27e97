/*
 * Extends the list entry view contract with a settable flag that marks the entry as a header.
 */
namespace Robocraft.GUI
{
    public interface IGenericListExpandeableEntryView : IGenericListEntryView
    {
        bool IsHeaderEntry { get; set; }
    }
}
