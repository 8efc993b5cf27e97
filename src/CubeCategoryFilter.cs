/// <summary>
/// Tracks an enabled flag and a locked flag for each CubeCategory, indexed by the enum's integer
/// value, plus the selected category. Every category starts enabled and unlocked, and the selection
/// starts as Chassis. A change to either flag is logged and raises _WeaponEnabledStateChanged, and
/// selecting a disabled category returns false. Both callbacks are invoked without null checks, so
/// they must be assigned before any change or selection.
/// </summary>
internal sealed class CubeCategoryFilter
{
    public System.Action<CubeCategory> _WeaponSelected;
    public System.Action<CubeCategory, CubeCategoryFilter.CategoryState> _WeaponEnabledStateChanged;
    /// <summary>
    /// The array is sized by the number of enum names, which assumes CubeCategory values run from
    /// zero without gaps.
    /// </summary>
    private CubeCategoryFilter.CategoryState[] _weaponData = new CubeCategoryFilter.CategoryState[System.Enum.GetNames(typeof(CubeCategory)).Length];
    public CubeCategory selectedCategory = CubeCategory.Chassis;
    
    internal struct CategoryState
    {
      public bool isEnabled;
      public bool Locked;
      
      public CategoryState(bool val, bool locked)
      {
        isEnabled = val;
        Locked = locked;
      }
    }
    
    public CubeCategoryFilter()
    {
      for(int i = 0; i < _weaponData.Length; ++i)
      {
        _weaponData[i].isEnabled = true;
        _weaponData[i].Locked = false;
      }
    }
    
    public bool IsCategoryEnabled(CubeCategory category)
    {
      return _weaponData[(int)category].isEnabled;
    }

    public void SetCategoryEnabled(CubeCategory category, bool enabled, bool locked)
    {
      if(enabled != _weaponData[(int)category].isEnabled || locked != _weaponData[(int)category].Locked)
      {
        _weaponData[(int)category].isEnabled = enabled;
        _weaponData[(int)category].Locked = locked;
        Utility.Console.Log(StringLookup.Lookup(1458751502) + category + StringLookup.Lookup(1458751607) + (enabled ? StringLookup.Lookup(1458751588) : StringLookup.Lookup(1458751572)));
        _WeaponEnabledStateChanged(category, new CubeCategoryFilter.CategoryState(enabled, locked));
      }
      
      // This check runs even when no flag changed. Disabling the selected category moves the
      // selection to the lowest-indexed enabled one; for example, disabling selected index 0 while
      // index 1 is enabled selects 1. If no category is enabled, the selection stays and no event
      // fires.
      if(enabled == false && selectedCategory == category)
      {
        for(int i = 0; i < _weaponData.Length; ++i)
        {
          if(_weaponData[i].isEnabled)
          {
            selectedCategory = (CubeCategory)i;
            _WeaponSelected((CubeCategory)i);
            break;
          }
        }
      }
    }
    
    public bool SelectCategory(CubeCategory category)
    {
      if(_weaponData[(int)category].isEnabled)
      {
        selectedCategory = category;
        _WeaponSelected(category);
        return true;
      }
      return false;
    }
}
