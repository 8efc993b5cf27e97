/*
 * Holds a cube type, index, level and color scheme, each with a getter, a setter, and subscribe
 * and unsubscribe calls for a matching change listener.
 */
using System;

interface CubeColorUpdaterRegistry
{
    void SubscribeCubeTypeChanged( Action<CubeTypeID> listener );
    void UnsubscribeCubeTypeChanged( Action<CubeTypeID> listener );
    void SubscribeCubeChanged( Action<ColorSchemeData> listener );
    void UnsubscribeCubeChanged( Action<ColorSchemeData> listener );
    /// <summary>
    /// Level is a byte, so its listeners receive values from 0 to 255.
    /// </summary>
    void SubscribeLevelChanged( Action<byte> listener );
    void UnsubscribeLevelChanged( Action<byte> listener );
    void SubscribeIndexChanged( Action<int> listener );
    void UnsubscribeIndexChanged( Action<int> listener );
    void SetCubeType( CubeTypeID cubeType );
    CubeTypeID GetCubeType();
    void SetIndex( int index );
    int GetIndex();
    void SetLevel( byte level );
    byte GetLevel();
    void SetCube( ColorSchemeData cube );
    ColorSchemeData GetCube();
}
