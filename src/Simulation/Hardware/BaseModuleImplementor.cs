using Svelto.ECS;
using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation.Hardware
{
    /// <summary>
    /// Implementor on a module cube: holds the machine's dimension offsets, set before the module's
    /// entity is built, the module's item, its activation and confirmation events and its item
    /// events, its ready effect, and the stats that the stats engine gives it (the power cost, the
    /// cooldown and the range), and the machine's rigidbody and dimensions (its size and centre).
    /// </summary>
    internal class BaseModuleImplementor : MonoBehaviour, IItemHolder, ModuleEquipEvent, IActivatable, IItemEvents, InventoryComponent2, IItemBlockedState, HealthData2, IFloatSetting, PlayerAudioData, MovementData2, WeaponStateData
    {
        public Vector3 fromOffset;

        public Vector3 toOffset;

        public void SetMachineDimensionData(Vector3 from, Vector3 to)
        {
            fromOffset = from;
            toOffset = to;
        }

        public ItemCategory category;

        public ItemSize size;

        public ItemDescriptor itemDescriptor { get { return new DefaultModuleItemDescriptor(category, size); } }

        public float manaCost, cooldown, range;

        Dispatcher<ModuleEquipEvent, int> _activation;
        Dispatcher<IActivatable, int> _confirmed;
        Dispatcher<IItemEvents, int> _itemId;
        Dispatcher<IItemEvents, ItemCategory> _added, _removed, _changed;
        DispatchOnChange<bool> _readyEffect;

        public Dispatcher<ModuleEquipEvent, int> GetActivationEvent() { return _activation ?? (_activation = new Dispatcher<ModuleEquipEvent, int>(this)); }
        public Dispatcher<IActivatable, int> activationConfirmed { get { return _confirmed ?? (_confirmed = new Dispatcher<IActivatable, int>(this)); } }
        public Dispatcher<IItemEvents, int> GetItemIdDispatcher() { return _itemId ?? (_itemId = new Dispatcher<IItemEvents, int>(this)); }
        public Dispatcher<IItemEvents, ItemCategory> GetItemCategoryAddedDispatcher() { return _added ?? (_added = new Dispatcher<IItemEvents, ItemCategory>(this)); }
        public Dispatcher<IItemEvents, ItemCategory> GetItemCategoryRemovedDispatcher() { return _removed ?? (_removed = new Dispatcher<IItemEvents, ItemCategory>(this)); }
        public Dispatcher<IItemEvents, ItemCategory> GetItemCategoryChangedDispatcher() { return _changed ?? (_changed = new Dispatcher<IItemEvents, ItemCategory>(this)); }
        public bool effectActive { get; set; }
        public DispatchOnChange<bool> activateReadyEffect { get { return _readyEffect ?? (_readyEffect = new DispatchOnChange<bool>(gameObject.GetInstanceID())); } }
        public bool IsBlocked() { return false; }
        float HealthData2.GetValue() { return manaCost; }
        void HealthData2.SetValue(float value) { manaCost = value; }
        public float GetSettingValue() { return cooldown; }
        public void SetSettingValue(float value) { cooldown = value; }
        float PlayerAudioData.GetValue() { return range; }
        void PlayerAudioData.SetValue(float value) { range = value; }
        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }
        Vector3 WeaponStateData.GetMachineSize() { return fromOffset; }
        Vector3 WeaponStateData.GetMachineCenter() { return toOffset; }
    }
}
