/*
 * Keeps a row of pooled slot objects, sized to the screen width, that shows a scrolling window
 * over a list of loadouts. _firstSlotOffset is the list index shown in the leftmost slot, and
 * every redraw goes through UpdateSlots, which clamps that offset, positions and fills the slots,
 * then places the arrows and new-robot button. BindView must run before Tick or any data call,
 * since the layout and redraw paths read _garageView. Data arrives through SetSlots, ReplaceSlots
 * or OnSlotChanged, and the slider, arrows and thumbnail callback then work on the stored list.
 */
using System.Collections.Generic;
using Mothership;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

sealed class GarageSlotController2: IInitialize, ITickable
{
    public GarageSlotController2()
    {
    }

    [Inject]
    internal IGameObjectFactory SlotFactory { private get; set; }
    [Inject]
    internal SlotThumbnailManager SlotData { private get; set; }
    [Inject]
    public ScreenNavigator Shortcuts { private get; set; }

    /// <summary>
    /// Both start at -1 so the first Tick after binding always counts as a screen change and builds
    /// the slots.
    /// </summary>
    int _screenResolutionY = -1;
    int _screenResolutionX = -1;
    int _currentSlotIndex;
    /// <summary>
    /// -1 means no scroll position yet; the next redraw then centres the window on the selected
    /// loadout before clamping.
    /// </summary>
    int _firstSlotOffset = -1;
    /// <summary>
    /// While true, redraws push their offset into the slider and slider callbacks are ignored,
    /// which stops the two from feeding each other.
    /// </summary>
    bool _uiIsChangingValue;
    bool _autoSnapSlots;
    uint _selectedLoadoutId;
    uint _selectedIndex;

    Mothership.GarageView _garageView;
    List<Mothership.GarageSlot> _slots = new List<GarageSlot>();
    FasterList<ItemData2> _loadouts;

    GarageSlotController _owner;

    void IInitialize.OnDependenciesInjected()
    {
        SlotData.SetThumbnailCallback(OnThumbnailRendered);
        _uiIsChangingValue = true;
        _uiIsChangingValue = false;
    }

    internal void SetCommands(GarageSlotController owner)
    {
        _owner = owner;
    }

    GarageSlotController GetViewportEntityObject()
    {
        return _owner;
    }

    public void BindView(Mothership.GarageView garageView)
    {
        _garageView = garageView;
        _garageView.SetSliderOnChangeCallback(new EventDelegate(OnScrollBarValueChanged));
        _garageView.SetArrowButtonCallbacks(new EventDelegate(OnLeftArrowClicked), new EventDelegate(OnRightArrowClicked));
        // Tick rebuilds nothing until a view is bound, since slot layout needs its sprites and
        // prefab.
        _autoSnapSlots = true;
    }

    public void Tick(float deltaTime)
    {
        // IsScreenSizeDifferent also stores the new size, so the rebuild runs once per change
        // rather than every frame.
        if (_autoSnapSlots && IsScreenSizeDifferent())
        {
            CreateSlots();
            UpdateSlots();
        }
    }

    public void SubmitRobotName(string newName)
    {
        GetViewportEntityObject().RenameRobot(newName);
    }

    public void OnNameInputToggled(GameObject obj, bool selected)
    {
        if(selected)
        {
            // The input is filled with the selected loadout's name; _currentSlotIndex was set by
            // the last FillSlots.
            _slots[_currentSlotIndex].robotNameInput.value = GetActiveRobotName();
            // Keyboard shortcuts stay off while the name field is focused so typed keys do not
            // trigger them.
            Shortcuts.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        }
        else
        {
            Shortcuts.SetShortCutMode(ShortCutMode.AllShortCuts);
        }
    }

    public void SelectSlot(uint component)
    {
        GetViewportEntityObject().SelectSlot(component);
    }

    internal void SetSlots(FasterList<ItemData2> loadouts, uint activeLoadoutId, uint mode)
    {
        _loadouts = loadouts;
        _selectedLoadoutId = activeLoadoutId;

        int index = GetViewportId(activeLoadoutId);
        // An id not in the list falls back to the first loadout.
        if (index == -1)
            index = 0;
        _selectedIndex = (uint)index;
        // Max keeps the divisor at least 1 for an empty list; with 4 loadouts the scroll speed is
        // 20 / 4 = 5.
        int numLoadouts = Mathf.Max(1, loadouts.Count);
        _garageView.SetScrollSpeed(20f / numLoadouts);

        // Marked as a code-driven change so UpdateSlots moves the slider to the new offset without
        // the slider handler reacting.
        _uiIsChangingValue = true;
        UpdateSlots();
        _uiIsChangingValue = false;
    }

    /// <summary>
    /// Linear search by loadout Id; returns the list position, or -1 when the id is absent or no
    /// list is set.
    /// </summary>
    int GetViewportId(uint loadoutId)
    {
        if (_loadouts != null)
        {
            for (int i = 0; i < _loadouts.Count; i++)
            {
                if (loadoutId == _loadouts[i].Id)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    void CreateSlots()
    {
        // The slot count fits the screen width: with width 1920, margin 10, slot sprite 200 and
        // arrow 40, slotWidth is 210; 1920 - (20 + 40) * 2 = 1800, minus 3 * 210 leaves 1170, and
        // 1170 / 420 gives 2 per side, so 5 slots, one centre slot plus equal sides.
        float margin = _garageView.Margin;
        float availableWidth = Screen.width;
        int amount = 1;
        float slotWidth = _garageView.garageSlotWidthSpriteHelper.width + margin;
        availableWidth -= (2f * margin + _garageView.arrowSprite.width) * 2f;
        availableWidth -= slotWidth * 3f;
        int slotsPerSide = (int)(availableWidth / (slotWidth * 2f));
        amount += slotsPerSide * 2;

        // The pool grows by building new slots and shrinks by destroying from the end, so existing
        // slots keep their order.
        while (_slots.Count < amount)
        {
            var garageSlot = CreateSlot();
            _slots.Add(garageSlot);
        }

        if (amount < _slots.Count)
        {
            DestroySlots(_slots.Count - amount);
        }
    }

    GarageSlot CreateSlot()
    {
        GameObject robotSlotGameObj = SlotFactory.Build(_garageView.garageSlotPrefab);
        robotSlotGameObj.transform.SetParent(_garageView.garageSlotParent);

        GarageSlot garageSlot = robotSlotGameObj.GetComponent<Mothership.GarageSlot>();
        // Both broadcasters point at the view's transform so slot button presses reach the view.
        garageSlot.buttonBroadcaster.listener = (_garageView.transform);
        garageSlot.toggleButtonBroadcaster.listenerParent = _garageView.transform;
        return garageSlot;
    }

    void DestroySlots(int tooMany)
    {
        for (int i = 0; i < tooMany; i++)
        {
            GameObject.Destroy(_slots[_slots.Count - 1].gameObject);
            _slots.RemoveAt(_slots.Count - 1);
        }
    }

    void UpdateSlotsPosition()
    {
        if (_loadouts == null)
        {
            return;
        }

        int loadoutsCount = _loadouts.Count;
        int slotsCount = _slots.Count;

        if (slotsCount == 0)
        {
            return;
        }

        int indexAdd = 0;
        int rightSide = loadoutsCount - slotsCount;

        if (rightSide < 0)
        {
            rightSide = 0;
        }

        // The first redraw after a reset centres the selection: with 5 slots and selected index 7
        // the offset becomes 7 - 2 = 5, and the clamp below then limits it.
        if (_firstSlotOffset == -1)
        {
            int amountPerSide = slotsCount / 2;
            _firstSlotOffset = (int)_selectedIndex - amountPerSide;
        }

        // The offset stays between 0 and loadouts minus slots (never below 0), so the window never
        // runs past either end; 8 loadouts in 5 slots allow offsets 0 to 3.
        _firstSlotOffset = Mathf.Clamp(_firstSlotOffset, indexAdd, rightSide);

        if (_uiIsChangingValue)
        {
            _garageView.ForceUpdateSliderValue((_firstSlotOffset - indexAdd) / (float)(rightSide - indexAdd));
        }
    }

    /// <summary>
    /// Returns the position of the leftmost slot so the row is centred on garageSlotPosition. With
    /// a step of 210 (width 200 plus margin 10), 5 slots over more loadouts shift 2 * 210 = 420; 4
    /// loadouts shift 2 * 210 - 105 = 315, centring between the middle two; 3 loadouts shift 210.
    /// </summary>
    Vector3 GetFirstScrollOffset()
    {
        int loadoutsCount = _loadouts.Count;
        int robotsCount = _slots.Count;
        Vector3 firstScrollingObjectPosition = _garageView.garageSlotPosition.localPosition;
        float widthRobotSlot = _garageView.garageSlotWidthSpriteHelper.width;

        float margin = _garageView.Margin;
        if (robotsCount < loadoutsCount)
        {
            firstScrollingObjectPosition.x -= robotsCount / 2 * (widthRobotSlot + margin);
        }
        else
        {
            if (loadoutsCount % 2 == 0)
            {
                firstScrollingObjectPosition.x -= (loadoutsCount / 2 * (widthRobotSlot + margin) - ((widthRobotSlot + margin) / 2));
            }
            else
            {
                firstScrollingObjectPosition.x -= loadoutsCount / 2 * (widthRobotSlot + margin);
            }

        }
        return firstScrollingObjectPosition;
    }

    public void OnSlotChanged(uint loadoutId, ItemData2 loadout)
    {
        _selectedLoadoutId = loadoutId;

        int index = GetViewportId(loadoutId);
        _selectedIndex = (uint)index;

        UpdateSlots();
    }

    /// <summary>
    /// Repeats the offset setup and clamp of UpdateSlotsPosition, so it also holds when called
    /// outside a redraw, as from the thumbnail callback. Returns how many slots show a loadout: 3
    /// loadouts in 5 slots give 3, and 8 loadouts at offset 3 give min(5, 5) = 5.
    /// </summary>
    int GetVisibleLoadoutsAmount()
    {
        int loadoutsToDraw;
        int rightSide;
        int loadoutsCount = _loadouts.Count;
        int robotsCount = _slots.Count;
        int robotLoopValue = 0;

        rightSide = loadoutsCount - robotsCount;

        if (rightSide < 0)
        {
            rightSide = 0;
        }

        if (_firstSlotOffset == -1)
        {
            int amountPerSide = robotsCount / 2;
            _firstSlotOffset = (int)_selectedIndex - amountPerSide;
        }

        _firstSlotOffset = Mathf.Clamp(_firstSlotOffset, robotLoopValue, rightSide);

        loadoutsToDraw = _loadouts.Count - _firstSlotOffset;
        loadoutsToDraw = Mathf.Min(loadoutsToDraw, _slots.Count);
        return loadoutsToDraw;
    }

    void UpdateArrows(Vector3 firstScrollingObjectPosition, int loadoutsToDraw)
    {
        int loadoutsCount = _loadouts.Count;
        int robotsCount = _slots.Count;

        float widthRobotSlot = _garageView.garageSlotWidthSpriteHelper.width;
        float arrowSpriteWidth = _garageView.arrowSprite.width;
        float margin = _garageView.Margin;

        // The left arrow sits half a slot plus half an arrow left of the first slot's centre, and
        // it shows whenever the window does not start at index 0.
        Vector3 leftArrowPosition = firstScrollingObjectPosition;
        leftArrowPosition.x -= widthRobotSlot / 2;
        leftArrowPosition.x -= arrowSpriteWidth / 2;
        bool showLeftArrow = _firstSlotOffset != 0;

        // Moves to the centre of the last drawn slot so the right arrow is placed the same way
        // past it.
        firstScrollingObjectPosition.x += (widthRobotSlot + margin) * (loadoutsToDraw - 1 /*(amount of offsets)*/);

        Vector3 rightArrowPosition = firstScrollingObjectPosition;
        rightArrowPosition.x += widthRobotSlot / 2;
        rightArrowPosition.x += arrowSpriteWidth / 2;
        // The right arrow shows when loadouts remain beyond the window: 8 loadouts at offset 2
        // with 5 slots give 6 > 5, so it shows; at offset 3 they give 5, so it hides.
        bool showRightArrow = loadoutsCount - _firstSlotOffset > robotsCount;


        Vector3 newRobotButtonPosition = rightArrowPosition;
        newRobotButtonPosition.y = _garageView.newRobotOptionTransform.transform.localPosition.y;
        // Arrows appear only when there are more loadouts than slots; otherwise both hide and the
        // new-robot button takes a different x offset from the right arrow position.
        if (robotsCount < loadoutsCount)
        {
            _garageView.SetLeftArrowActive(leftArrowPosition, showLeftArrow);
            _garageView.SetRightArrowActive(rightArrowPosition, showRightArrow);
            newRobotButtonPosition.x += _garageView.newRobotOptionOffset;
        }
        else
        {
            _garageView.HideArrows();
            newRobotButtonPosition.x += _garageView.newRobotOptionHiddenRightArrowOffset;
        }

        _garageView.SetNewRobotButtonPosition(newRobotButtonPosition);
    }

    bool IsScreenSizeDifferent()
    {
        // The new size is stored when it differs, so a later call with the same size returns
        // false.
        bool needsReCalculation = (Screen.width != _screenResolutionX || Screen.height != _screenResolutionY);

        if (!needsReCalculation)
        {
            return false;
        }

        _screenResolutionX = Screen.width;
        _screenResolutionY = Screen.height;

        return true;
    }

    void OnScrollBarValueChanged()
    {
        // Slider events raised while code sets the slider are ignored, since they would overwrite
        // the offset just chosen.
        if (_uiIsChangingValue)
        {
            return;
        }

        int visibleAmount = _slots.Count;
        // Maps the slider's 0 to 1 value onto offsets from 0 to loadouts minus slots, rounded: 8
        // loadouts, 5 slots and value 0.4 give 1.2, so offset 1.
        int toBeHidden = _loadouts.Count - visibleAmount;
        int maxValue = 0 + toBeHidden;
        float percentage = UIProgressBar.current.value;
        float val = Mathf.RoundToInt(percentage * maxValue);
        int index = (int)(val);
        _firstSlotOffset = index;
        UpdateSlots();
    }

    void OnLeftArrowClicked()
    {
        // The flag makes the redraw move the slider to the new offset instead of reading it back.
        _uiIsChangingValue = true;
        if (0 < _firstSlotOffset)
        {
            _firstSlotOffset--;
        }
        UpdateSlots();
        _uiIsChangingValue = false;
    }

    void OnRightArrowClicked()
    {
        _uiIsChangingValue = true;
        // This check only stops at the last loadout; UpdateSlotsPosition then clamps the offset to
        // loadouts minus slots.
        if (_firstSlotOffset < _loadouts.Count - 1)
        {
            _firstSlotOffset++;
        }
        UpdateSlots();
        _uiIsChangingValue = false;
    }

    void UpdateSlots()
    {
        // Nothing is drawn for a null or empty list, and the slots stay as they were.
        if (_loadouts == null || _loadouts.Count == 0)
        {
            return;
        }

        // Order matters: the offset is set up and clamped first, since the start position, visible
        // count, slot fill and arrows all read it.
        UpdateSlotsPosition();
        Vector3 firstScrollingObjectPosition = GetFirstScrollOffset();
        int loadoutsToDraw = GetVisibleLoadoutsAmount();
        int drawnLoadouts = FillSlots(firstScrollingObjectPosition, loadoutsToDraw);

        UpdateArrows(firstScrollingObjectPosition, drawnLoadouts);
    }

    /// <summary>
    /// Places, activates and fills one slot per visible loadout, stepping right by slot width plus
    /// margin, and returns how many it filled. The slot index wraps with modulo, but because
    /// loadoutsToDraw never exceeds the slot count it matches the loop index until it wraps to 0
    /// after the last slot.
    /// </summary>
    int FillSlots(Vector3 firstScrollingObjectPosition, int loadoutsToDraw)
    {
        int loopCounter = 0;
        int slotIndex = 0;

        float widthRobotSlot = _garageView.garageSlotWidthSpriteHelper.width;
        float margin = _garageView.Margin;

        int i = 0;
        for (; i < loadoutsToDraw; ++i)
        {
            _slots[slotIndex].gameObject.SetActive(true);
            _slots[slotIndex].gameObject.transform.localPosition = firstScrollingObjectPosition;
            _slots[slotIndex].gameObject.transform.localScale = Vector3.one;

            int index1 = _firstSlotOffset + i;

            ItemData2 loadout = _loadouts[index1];

            bool selected = index1 == (int)_selectedIndex;

            if(selected)
            {
                // Remembered so the name input edits the slot holding the selection.
                _currentSlotIndex = slotIndex;
            }

            _slots[slotIndex].SetData(loadout, selected, index1);

            // Each drawn loadout asks for a thumbnail; the image arrives later through
            // OnThumbnailRendered.
            SlotData.RequestThumbnail(loadout.SlotId);
            firstScrollingObjectPosition.x += widthRobotSlot + margin;
            ++loopCounter;
            ++slotIndex;
            slotIndex = (slotIndex) % _slots.Count;
        }

        HideUnusedSlots(i, slotIndex);

        return loopCounter;
    }

    /// <summary>
    /// Deactivates every slot after the filled ones, continuing from where FillSlots stopped; when
    /// all slots were filled the loop does not run.
    /// </summary>
    void HideUnusedSlots(int usedSlots, int slotIndex)
    {
        for (; usedSlots < _slots.Count; ++usedSlots)
        {
            _slots[slotIndex].gameObject.SetActive(false);
            ++slotIndex;
            slotIndex = (slotIndex) % _slots.Count;
        }
    }

    void OnThumbnailRendered(UniqueSlotIdentifier uniqueSlotIdentifier, Texture2D renderResult)
    {
        // A null render leaves the slots unchanged.
        if(renderResult == null)
        {
            return; 
        }
        int visibleSlots = GetVisibleLoadoutsAmount();
        // Every visible slot whose loadout has the matching SlotId gets the image, so duplicate
        // ids all update.
        for (int i = 0; i < visibleSlots; i++)
        {
            int visibleSlot;
            int arrayIndex;

            GetArrayIndex(i, out visibleSlot, out arrayIndex);

            if(_loadouts[arrayIndex].SlotId.Equals(uniqueSlotIdentifier))
                _slots[visibleSlot].ShowThumbnail(renderResult);
        }
    }

    /// <summary>
    /// Maps a visible position to its slot index and loadout index after the same offset setup as a
    /// redraw; with offset 3, position 1 gives slot 1 and loadout 4. Both outputs stay -1 when the
    /// position is not visible.
    /// </summary>
    void GetArrayIndex(int slotIndex, out int slotsIndex, out int arrayIndex)
    {
        slotsIndex = -1;
        arrayIndex = -1;

        int loadoutsToDraw;
        int robotsCount = _slots.Count;

        int robotLoopValue = 0;

        int rightSide = _loadouts.Count - robotsCount;

        if (rightSide < 0)
        {
            rightSide = 0;
        }

        if (_firstSlotOffset == -1)
        {
            int amountPerSide = robotsCount / 2;
            _firstSlotOffset = (int)_selectedIndex - amountPerSide;
        }

        _firstSlotOffset = Mathf.Clamp(_firstSlotOffset, robotLoopValue, rightSide);

        loadoutsToDraw = GetVisibleLoadoutsAmount();

        int slotsIndex2 = 0;
        for (int i = 0; i < loadoutsToDraw; i++)
        {
            int arrayIndex2 = _firstSlotOffset + i;

            if (slotIndex == i)
            {
                arrayIndex = arrayIndex2;
                slotsIndex = slotsIndex2;
                break;
            }
            slotsIndex2++;
            slotsIndex2 %= _slots.Count;
        }
    }

    public void ReplaceSlots(FasterList<ItemData2> loadouts, uint componentPurchased)
    {
        _loadouts = loadouts;
        _selectedLoadoutId = componentPurchased;

        int index = GetViewportId(componentPurchased);
        // Shifts the window by as far as the selection moved so the same loadouts stay in view: a
        // selection moving from 6 to 4 takes the offset from 3 to 1.
        int indexOffset = (int)_selectedIndex - index;
        _selectedIndex = (uint)index;
        _firstSlotOffset -= indexOffset;

        // Scroll speed here divides by the count plus 2, and Max still keeps the divisor at least
        // 1.
        int numLoadouts = Mathf.Max(1, loadouts.Count + 2);
        _garageView.SetScrollSpeed(20f / numLoadouts);

        _uiIsChangingValue = true;
        UpdateSlots();
        _uiIsChangingValue = false;
    }

    string GetActiveRobotName()
    {
        // Returns an empty string when no loadout has the selected id.
        string robotName = string.Empty;
        for (int i = 0; i < _loadouts.Count; i++)
        {
            if (_loadouts[i].Id == _selectedLoadoutId)
            {
                robotName = _loadouts[i].Name;
                return robotName;
            }
        }

        return robotName;
    }

    /// <summary>
    /// Returns the list position of the selection, not its loadout id.
    /// </summary>
    public uint GetSelectedSlotId()
    {
        return _selectedIndex;
    }

    public void ShowGarage()
    {
        // Resetting the offset makes the next redraw centre on the selected loadout again.
        _firstSlotOffset = -1;
        Show();
    }

    void Show()
    {
        _garageView.Show();
    }

    public void HideGarage()
    {
        _garageView.Hide();
    }
}
