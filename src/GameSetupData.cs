/*
 * Mutable holder that groups setup values in public fields with no behavior, so callers set and
 * read each field directly.
 */
using SocialServiceLayer;

sealed class GameSetupData
{
    public ControlSettings controlSettings;

    public uint primaryId;

    public uint secondaryId;

    public bool isEnabled;

    public MachineModel machineInfo;

    public Svelto.DataStructures.FasterList<ItemCategory> itemCategories;

    public MachineWeaponOrder qualityProfile;

    public int qualityIndex;
}
