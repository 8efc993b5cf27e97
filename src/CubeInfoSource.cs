/// <summary>
/// Extends the weapon config with a cube's count, index, level, color, and active, visible, locked
/// and selected flags, each as a getter and setter pair, plus read-only fusion-shield,
/// team-base-mask and max-range queries.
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
    bool GetIsLocked();
    void SetIsLocked( bool isLocked );
    bool GetIsSelected();
    void SetIsSelected( bool isSelected );
    /// <summary>
    /// Whether the weapon's sweeps pass through fusion shields (HitSweep.HitState.gog).
    /// </summary>
    bool GetFusionShieldLayer();
    int GetTeamBaseMaskName();
    bool IsMaxRange();
}
