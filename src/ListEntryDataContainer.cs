/// <summary>
/// Holds one EntryData, a list entry view with its index, behind generic pack and unpack calls.
/// Pack ignores any type other than EntryData, and unpack returns default for it. The constructor
/// that takes only a view uses index 0.
/// </summary>
internal sealed class ListEntryDataContainer : Robocraft.GUI.IGenericComponentDataContainer {
    private EntryData entryData;

    public ListEntryDataContainer(EntryData a) {
        this.PackData<EntryData>(a);
    }

    public ListEntryDataContainer(Robocraft.GUI.IGenericListEntryView a, int b) {
        EntryData c = new EntryData();
        c.index = b;
        c.view = a;
        this.PackData<EntryData>(c);
    }

    public ListEntryDataContainer(Robocraft.GUI.IGenericListEntryView a) {
        EntryData b = new EntryData();
        b.index = 0;
        b.view = a;
        this.PackData<EntryData>(b);
    }

    public void PackData<T>(T a) {
        if (typeof(T) == typeof(EntryData)) {
            // With T already known to be EntryData, ChangeType returns the boxed value as it is;
            // the type check keeps any other struct from reaching this call.
            this.entryData = (EntryData)System.Convert.ChangeType((object)a, typeof(EntryData));
        }
    }

    public T UnpackData<T>() {
        if (typeof(T) == typeof(EntryData)) {
            T a = (T)System.Convert.ChangeType((object)this.entryData, typeof(T));
            return a;
        }

        return default(T);
    }

    internal struct EntryData {
        internal int index;

        internal Robocraft.GUI.IGenericListEntryView view;
    }
}
