using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Svelto.IoC;

/// <summary>
/// This class is responsible for generating and laying out the list of items collected from salvage crates
/// </summary>
internal sealed class SalvageCrateCollectListDisplay : MonoBehaviour, IInitialize
{
    public GameObject listItemTemplate;
    public GameObject panel;
    public UISlider slider;
    public int fixedItemSpacing = 30;

    //Helper Classes
    private UISliderPanelMover _panelMover;

    //Storage Variables
    private List<SalvageCrateCollectListItem> _sortedCollectedItemsList = new List<SalvageCrateCollectListItem>();
    /// <summary>
    /// Running total per name and the row that shows it. The rarity comes from the first add.
    /// </summary>
    private sealed class CollectedItemInfo
    {
        public int amount = 0;
        public Loot.CubeRarity rarity = Loot.CubeRarity.Undefined;
        public SalvageCrateCollectListItem Item = null;
    }

    private Dictionary<string, CollectedItemInfo> _itemInfo = new Dictionary<string, CollectedItemInfo>();

    private Vector2	_lastResolution;

	[Inject]
	internal CrateScreenPresenter salvageCrateController
	{ private get; set; }

	public void OnDependenciesInjected()
	{
		// From here on, every looted pack is fed into AddItems.
		salvageCrateController.PlayMakerSendCubeToFarmMissionSystem += AddItems;

		// Stores the current resolution so the first LateUpdate does not rebuild the list.
		_lastResolution.x	= Screen.width;
		_lastResolution.y	= Screen.height;

		_panelMover			= panel.GetComponent<UISliderPanelMover>();
	}

	private void OnDisable()
	{
		// Hiding the display clears the list, so it starts empty when shown again.
		EmptyList();
	}

    /// <summary>
    /// Removes all the Items In the TableList Except from the Template
    /// </summary>
    private void EmptyList()
    {
        foreach (Transform child in panel.transform)
        {
            if (child.gameObject != listItemTemplate)
            {
                // Destroy takes effect at the end of the frame, so removing children inside this
                // loop does not disturb the iteration.
                Destroy(child.gameObject);
            }
        }
        _sortedCollectedItemsList.Clear();
        _itemInfo.Clear();
    }

    /// <summary>
    /// Adds an item to the table, or increases its quantity if it is already listed
    /// </summary>
    public void AddItems(string itemName, uint amount, Loot.CubeRarity rarity)
    {
        // Items are keyed by name. A repeated name adds to its count and keeps its first rarity.
        if (_itemInfo.ContainsKey(itemName))
        {
            var info = _itemInfo[itemName];
            info.amount += (int)amount;
            info.Item.SetQuantity(info.amount);
        }
        else
        {
            var item = CreateNewListItem(itemName, (int)amount, rarity);
            var info = new CollectedItemInfo()
            {
                Item = item,
                amount = (int)amount,
                rarity = rarity
            };
            _itemInfo[itemName] = info;
        }
        // The whole list is re-sorted and laid out again after every add.
        OrganiseListByRarity();
    }

    private SalvageCrateCollectListItem CreateNewListItem(string itemName, int amount, Loot.CubeRarity rarity)
    {

        var listItemTemplateClone = GameObject.Instantiate(listItemTemplate.gameObject)as GameObject;

        // Update anchors on enable only, clear anchor targets 
        var widget = listItemTemplateClone.GetComponent<UIWidget>();
        // Clearing the anchor targets stops the template's anchors from overriding the positions
        // set in RefreshElementPositions.
        widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        widget.topAnchor.target = null;
        widget.bottomAnchor.target = null;
        widget.leftAnchor.target = null;
        widget.rightAnchor.target = null;

        var listItem = listItemTemplateClone.GetComponent<SalvageCrateCollectListItem>();
        // Clones share the template's parent. EmptyList destroys only children of panel.
        listItemTemplateClone.transform.SetParent(listItemTemplate.transform.parent);
        // By default SetParent keeps the world transform, which can change the local scale, so it
        // is reset to one.
        listItemTemplateClone.transform.localScale = Vector3.one;
        listItem.SetName(itemName);
        listItem.SetQuantity(amount);
        listItem.SetRarity(rarity);
        _sortedCollectedItemsList.Add(listItem);

        listItem.gameObject.SetActive(true);

        return listItem;
    }

    private void OrganiseListByRarity()
    {
        _sortedCollectedItemsList.Sort();
        // The slider goes back to the start and stays hidden until the layout runs next frame.
        slider.Set(0);
        slider.gameObject.SetActive(false);
        StartCoroutine(RefreshElementPositions());
    }

    private IEnumerator RefreshElementPositions()
    {
        // Several adds in one frame start several of these. Each one lays out the whole list.
        yield return null;
        var baseY = listItemTemplate.transform.localPosition.y;
        var baseX = listItemTemplate.transform.localPosition.x;
        // Rows step down by fixedItemSpacing from the template. With spacing 30 and the template
        // at y 10, rows sit at 10, -20 and -50, and the panel height is 30*3-10 = 80.
        for (int i = 0; i < _sortedCollectedItemsList.Count; i++)
        {
            _sortedCollectedItemsList[i].transform.localPosition = new Vector3(baseX, baseY - (i * fixedItemSpacing), 0);
        }

        //Update panel height
        _panelMover.panelSize.y = (fixedItemSpacing * _sortedCollectedItemsList.Count) - baseY;
        slider.gameObject.SetActive(true);
    }


    public void OnSliderChange()
    {
        _panelMover.OnValueChange();
    }

    private void RebuildEntireList()
    {
        OrganiseListByRarity();
        // Store latest resolution in screen size
		_lastResolution.x	= Screen.width;
		_lastResolution.y	= Screen.height;
    }

    /// <summary>
    /// Every frame this monitors the screen size to see if it has changed, and triggers a complete refresh of the Grid when it is
    /// </summary>
    private void LateUpdate()
    {
		// RebuildEntireList stores the new resolution, so each change rebuilds only once.
		if (_lastResolution.x != Screen.width || _lastResolution.y != Screen.height)
        {
            RebuildEntireList();
        }
    }
}
