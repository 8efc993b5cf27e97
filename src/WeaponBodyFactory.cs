/// <summary>
/// Builds a kinematic, gravity-enabled, interpolated Rigidbody for a group of cubes and wraps it,
/// together with the transforms, in a RigidbodyStripper. The body sits on a child object under a
/// new root object, and its mass is the sum of the cubes' masses. Each cube's voxel object is moved
/// under the body unless its game object is marked as reused. AdjustMass later changes a body's
/// mass by adding one cube list and subtracting another.
/// </summary>
internal static class WeaponBodyFactory {
    public static RigidbodyStripper CreateWeaponBody(Svelto.DataStructures.FasterList<UnityEngine.Transform> a, Svelto.DataStructures.FasterList<CubeEntity> b, IVoxelGrid c, Simulation.Hardware.Weapons.TargetType g) {
        UnityEngine.GameObject r = new UnityEngine.GameObject(StringLookup.Lookup(1458824443));
        RigidbodyStripper t = CreateBody(a, b, c, r.transform, g);
        return t;
    }

    private static RigidbodyStripper CreateBody(Svelto.DataStructures.FasterList<UnityEngine.Transform> a, Svelto.DataStructures.FasterList<CubeEntity> b, IVoxelGrid c, UnityEngine.Transform g, Simulation.Hardware.Weapons.TargetType r) {
        UnityEngine.GameObject t = new UnityEngine.GameObject(StringLookup.Lookup(1458824417));
        UnityEngine.Transform w = t.transform;
        w.parent = g;
        // The stripper receives the transform list and the root object, not the body object; the
        // body is assigned to it right after.
        RigidbodyStripper x = new RigidbodyStripper(a, ((UnityEngine.Component)g).gameObject);
        x.cachedBody = t.AddComponent<UnityEngine.Rigidbody>();
        x.cachedBody.useGravity = true;
        x.cachedBody.isKinematic = true;
        x.cachedBody.interpolation = UnityEngine.RigidbodyInterpolation.Interpolate;
        t.AddComponent<InactiveTerrainDetector>();
        SetupBody(x.cachedBody, b, c);
        return x;
    }

    internal static void AdjustMass(UnityEngine.Rigidbody a, Svelto.DataStructures.FasterList<CubeEntity> b, Svelto.DataStructures.FasterList<CubeEntity> c) {
        float g = a.mass;
        // Starts from the current mass and skips a null list; 10 plus an added 3 minus a removed 2
        // gives 11.
        if (c != null) {
            for (int r = 0; r < c.Count; r++) {
                g += c[r].mass;
            }
        }

        if (b != null) {
            for (int t = 0; t < b.Count; t++) {
                g -= b[t].mass;
            }
        }

        a.mass = g;
    }

    private static void SetupBody(UnityEngine.Rigidbody a, Svelto.DataStructures.FasterList<CubeEntity> b, IVoxelGrid c) {
        SetMass(a, b);
        ParentCubes(((UnityEngine.Component)a).transform, b, c);
    }

    private static void SetMass(UnityEngine.Rigidbody a, Svelto.DataStructures.FasterList<CubeEntity> b) {
        float c = 0f;
        // Replaces any previous mass; an empty cube list gives a mass of 0.
        for (int g = 0; g < b.Count; g++) {
            CubeEntity r = b[g];
            c += r.mass;
        }

        a.mass = c;
    }

    private static void ParentCubes(UnityEngine.Transform a, Svelto.DataStructures.FasterList<CubeEntity> b, IVoxelGrid c) {
        // Walks the list from the end; each cube's voxel object is looked up by grid position
        // before the reuse check.
        for (int g = b.Count - 1; g >= 0; g--) {
            CubeEntity r = b[g];
            UnityEngine.GameObject t = c.GetVoxelObject(r.gridPosition);
            if (!IsGameObjectReused(r)) {
                t.transform.parent = a;
            }
        }
    }

    private static bool IsGameObjectReused(CubeEntity a) {
        bool b = true;
        // True only when the cube data's isGoReused flag is set.
        return a.GetCubeData().isGoReused == b;
    }
}
