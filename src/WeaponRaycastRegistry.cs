/*
 * Maps integer ids to WeaponRaycast instances. Register throws ArgumentException on a duplicate
 * id, Find throws KeyNotFoundException for an unknown id, and Unregister ignores ids that are not
 * present.
 */
using System.Collections.Generic;

sealed class WeaponRaycastRegistry
{
    Dictionary<int, WeaponRaycast> _raycasts = new Dictionary<int, WeaponRaycast>();

    public void Register(int id, WeaponRaycast raycast)
    {
        _raycasts.Add(id, raycast);
    }

    public void Unregister(int id)
    {
        _raycasts.Remove(id);
    }

    public WeaponRaycast Find(int id)
    {
        return _raycasts[id];
    }
}
