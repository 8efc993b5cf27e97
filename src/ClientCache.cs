/// <summary>
/// Static fields shared across the program: cached avatar bytes, drag data, a texture cache created
/// with the argument 150, slot identifiers, a loaded flag, a pending flag and a set of pending ids.
/// </summary>
internal static class ClientCache
{
    internal static byte[] cachedAvatarData = null;

    internal static RobotDragData dragData = null;

    internal static Svelto.DataStructures.CircularBufferIndexer<string, UnityEngine.Texture2D> textureCache = new Svelto.DataStructures.CircularBufferIndexer<string, UnityEngine.Texture2D>(150);

    internal static System.Collections.Generic.Dictionary<UniqueSlotIdentifier, uint> slotIdentifiers = new System.Collections.Generic.Dictionary<UniqueSlotIdentifier, uint>();

    internal static bool isLoaded = false;

    internal static bool isPending = false;

    internal static System.Collections.Generic.HashSet<uint> pendingIds = new System.Collections.Generic.HashSet<uint>();
}
