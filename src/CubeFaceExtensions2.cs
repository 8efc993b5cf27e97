/// <summary>
/// Static helpers for CubeFace: two fixed counts, and an extension that maps each of the six named
/// faces to the face across from it.
/// </summary>
internal static class CubeFaceExtensions2 {
    public static int FaceCount() {
        return 6;
    }
    public static int GridSize() {
        return 7;
    }
    public static CubeFace Opposite(this CubeFace face) {
        switch (face) {
        case CubeFace.Up:
            return CubeFace.Down;
        case CubeFace.Down:
            return CubeFace.Up;
        case CubeFace.Front:
            return CubeFace.Back;
        case CubeFace.Back:
            return CubeFace.Front;
        case CubeFace.Right:
            return CubeFace.Left;
        case CubeFace.Left:
            return CubeFace.Right;
        // Any value other than the six named faces, including Other itself, maps to Other.
        default:
            return CubeFace.Other;
        }
    }
}
