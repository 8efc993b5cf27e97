/*
 * Ties a box collider to its owner, taking the root object from the collider itself.
 */
using UnityEngine;

internal struct HitboxBinding
{
    public GameObject Root;
    public HitboxOwner Owner;
    public BoxCollider Hitbox;

    public HitboxBinding(HitboxOwner owner, BoxCollider hitbox)
    {
        Root = hitbox.gameObject;
        Owner = owner;
        Hitbox = hitbox;
    }
}
