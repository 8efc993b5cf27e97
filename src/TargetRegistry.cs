/*
 * Two-level lookup tables keyed first by target type and then by integer id. They keep collider
 * bounds builders and hit effect pools separately. Registering creates the inner table the first
 * time a type is used, and Get and Unregister expect that table to exist.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;

internal sealed class TargetRegistry
{
        private Dictionary<TargetType, Dictionary<int, ColliderBoundsBuilder>> colliderBuilders = new Dictionary<TargetType, Dictionary<int, ColliderBoundsBuilder>>(default(TargetTypeComparer));

        private Dictionary<TargetType, Dictionary<int, HitEffectPool>> hitEffectPools = new Dictionary<TargetType, Dictionary<int, HitEffectPool>>(default(TargetTypeComparer));

        public TargetRegistry()
        {
        }

        public void RegisterArg(TargetType targetType, int id, ColliderBoundsBuilder builder)
        {
            if (!colliderBuilders.ContainsKey(targetType))
            {
                colliderBuilders[targetType] = new Dictionary<int, ColliderBoundsBuilder>();
            }

            // Dictionary.Add throws on a duplicate id within the same target type.
            colliderBuilders[targetType].Add(id, builder);
        }

        public void UnregisterArg(TargetType targetType, int id)
        {
            // Throws KeyNotFoundException if nothing was ever registered for this type. A missing
            // id is ignored.
            colliderBuilders[targetType].Remove(id);
        }

        public ColliderBoundsBuilder GetArg(TargetType targetType, int id)
        {
            // Throws if either the type or the id is unknown. The same rules hold for the hit
            // effect pool methods below.
            return colliderBuilders[targetType][id];
        }

        public void RegisterGe(TargetType targetType, int id, HitEffectPool pool)
        {
            if (!hitEffectPools.ContainsKey(targetType))
            {
                hitEffectPools[targetType] = new Dictionary<int, HitEffectPool>();
            }

            hitEffectPools[targetType].Add(id, pool);
        }

        public void UnregisterGe(TargetType targetType, int id)
        {
            hitEffectPools[targetType].Remove(id);
        }

        public HitEffectPool GetGe(TargetType targetType, int id)
        {
            return hitEffectPools[targetType][id];
        }
}
