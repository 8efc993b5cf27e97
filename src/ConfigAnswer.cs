/*
 * Holds a scale, a map of layout metrics by integer key and a map of tuning rules by item
 * category, all fixed at construction through private setters. The getters hand back the very
 * dictionaries passed in, not copies, so changes made through either reference are seen by every
 * reader.
 */
using System.Collections.Generic;

internal sealed class ConfigAnswer
{
    private float _scale;
    private IDictionary<int, LayoutMetrics> _items;
    private IDictionary<ItemCategory, TuningBase> _categoryRules;

    public ConfigAnswer(float scale, IDictionary<int, LayoutMetrics> items, IDictionary<ItemCategory, TuningBase> categoryRules)
    {
        SetScale(scale);
        SetItems(items);
        SetCategoryRules(categoryRules);
    }

    public float GetScale()
    {
        return _scale;
    }

    private void SetScale(float scale)
    {
        _scale = scale;
    }

    public IDictionary<int, LayoutMetrics> GetItems()
    {
        return _items;
    }

    private void SetItems(IDictionary<int, LayoutMetrics> items)
    {
        _items = items;
    }

    public IDictionary<ItemCategory, TuningBase> GetCategoryRules()
    {
        return _categoryRules;
    }

    private void SetCategoryRules(IDictionary<ItemCategory, TuningBase> categoryRules)
    {
        _categoryRules = categoryRules;
    }
}
