/*
 * Item descriptor whose isActivable is always false; category and size pass to the base.
 */
using UnityEngine;

internal sealed class NonActivatableItemDescriptor : ItemDescriptor {
    public NonActivatableItemDescriptor(ItemCategory category, ItemSize size) : base(category, size) { }
    public override bool isActivable => false;
}
