/// <summary>
/// Level is an int here, not the byte used by CubeColorUpdaterRegistry.
/// </summary>
interface CubeInfoSource : WeaponConfig
{
    int GetCount();
    void SetCount( int count );
    int GetIndex();
    void SetIndex( int index );
    int GetLevel();
    void SetLevel( int level );
    Byte3 GetColor();
    void SetColor( Byte3 color );
    bool GetIsActive();
    void SetIsActive( bool isActive );
    bool GetIsVisible();
    void SetIsVisible( bool isVisible );
    /// <summary>
    /// Four independent flags, each with its own getter and setter.
    /// </summary>
    bool GetIsLocked();
    void SetIsLocked( bool isLocked );
    bool GetIsSelected();
    void SetIsSelected( bool isSelected );
    /// <summary>
    /// Whether the weapon's sweeps pass through fusion shields (HitSweep.HitState.gog).
    /// </summary>
    bool GetFusionShieldLayer();
    bool __n483b31827a311f5743980081() { return GetFusionShieldLayer(); }
    bool __n0c875e5c9eda156d63af8a34() { return IsLocal(); }
    int __n7ec343f546daa708b6632a3d() { return GetMachineId(); }
    int GetShooterId() { return GetPlayerId(); }
    int GetTeamBaseMaskName() { return GetPlayerId(); }
    bool IsMaxRange() { return __nda3e883583af3de2ccdbe8cd(); }
    bool OwnedByMe() { return __nda3e883583af3de2ccdbe8cd(); }
    bool OwnedByAi() { return IsAI(); }
}
