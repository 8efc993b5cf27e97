using UnityEngine;

namespace Robocraft.GUI
{
    /// <summary>
    /// A list whose rows are items or section headers; headers come from their own template and
    /// pool.
    /// </summary>
    internal class GenericExpandeableListComponentView : GenericListComponentView
    {
        private GameObject headerTemplate;

        private string headerPoolName;

        public void SetListItemHeader(GameObject template, string poolName)
        {
            headerTemplate = template;
            headerPoolName = poolName;
        }

        public void AddNewHeaderItemAtBottom()
        {
            AddRow(headerPoolName, headerTemplate);
        }
    }
}
