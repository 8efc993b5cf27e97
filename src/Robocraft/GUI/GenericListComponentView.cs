using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

namespace Robocraft.GUI
{
    /// <summary>
    /// A list of rows taken from the game object pool under the template's name. Row i shows the
    /// data that SetListData gives it through the row's IGenericListEntryView.
    /// </summary>
    internal class GenericListComponentView : GenericComponentViewBase
    {
        public UITable table;

        public UIScrollView scrollView;

        public UISlider scrollBar;

        [Inject]
        internal GameObjectPool Pool { private get; set; }

        private readonly List<GameObject> items = new List<GameObject>();

        private readonly List<string> itemPoolNames = new List<string>();

        private string itemPoolName;

        private GameObject itemTemplate;

        public int CurrentItemCount
        {
            get { return items.Count; }
        }

        public void SetListItemTemplate(string poolName, GameObject template)
        {
            itemPoolName = poolName;
            itemTemplate = template;
        }

        public void AddItemAtBottom()
        {
            AddRow(itemPoolName, itemTemplate);
        }

        protected void AddRow(string poolName, GameObject template)
        {
            GameObject row = Pool.Use(poolName, () => Object.Instantiate(template));
            row.transform.parent = table != null ? table.transform : transform;
            row.transform.localScale = Vector3.one;
            row.SetActive(true);
            items.Add(row);
            itemPoolNames.Add(poolName);
        }

        public void RemoveItemFromBottom()
        {
            int last = items.Count - 1;
            GameObject row = items[last];
            items.RemoveAt(last);
            // A row made to recycle itself goes back to the pool as it is disabled.
            row.SetActive(false);
            if (row.GetComponent<PoolRecycler>() == null)
            {
                Pool.Recycle(row, itemPoolNames[last]);
            }
            itemPoolNames.RemoveAt(last);
        }

        public void Clear()
        {
            while (items.Count > 0)
            {
                RemoveItemFromBottom();
            }
        }

        /// <summary>
        /// Puts every row back to its empty state, so a row given back to the pool holds no data.
        /// </summary>
        public void ForceRefreshContents()
        {
            for (int i = 0; i < items.Count; i++)
            {
                IGenericListEntryView entry = items[i].GetComponent<IGenericListEntryView>();
                if (entry != null)
                {
                    entry.Default();
                }
            }
        }

        public bool IsThisGameObjectOneOfMine(IGenericListEntryView row)
        {
            return GetIndexOfGameObjectInList(row) >= 0;
        }

        /// <summary>
        /// The index of the row whose entry view is the one given, or -1.
        /// </summary>
        public int GetIndexOfGameObjectInList(IGenericListEntryView row)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].GetComponent<IGenericListEntryView>() == row)
                {
                    return i;
                }
            }
            return -1;
        }

        public void SetListData<T>(int row, T data)
        {
            items[row].GetComponent<IGenericListEntryView>().UpdateData(data);
        }

        public void RepositionToTop()
        {
            if (table != null)
            {
                table.Reposition();
            }
            if (scrollView != null)
            {
                scrollView.ResetPosition();
            }
        }

        public void ScrollToPosition(float position)
        {
            if (scrollBar != null)
            {
                scrollBar.value = position;
            }
        }
    }
}
