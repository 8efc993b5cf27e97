namespace Robocraft.GUI
{
    /// <summary>
    /// A section header of an expandable list: it stands before the data item at positionInData,
    /// and the items after it show only while it is expanded.
    /// </summary>
    internal sealed class ExpandeableListHeaderData
    {
        public int positionInData;

        public bool expandedStatus;

        public string headerText;

        public int colorIndex;

        public ExpandeableListHeaderData(int positionInData, bool expandedStatus, string headerText, int colorIndex)
        {
            this.positionInData = positionInData;
            this.expandedStatus = expandedStatus;
            this.headerText = headerText;
            this.colorIndex = colorIndex;
        }
    }
}
