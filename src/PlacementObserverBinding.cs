/*
 * Subscribes enter and exit listeners and tests a ghost cube, a cube type and whether a ghost cube
 * can attach.
 */
using System;
using Mothership;

interface PlacementObserverBinding
{
    void SubscribeEnter( Action listener );
    void UnsubscribeEnter( Action listener );
    void SubscribeExit( Action listener );
    void UnsubscribeExit( Action listener );
    bool IsGhost( GhostCube cube );
    bool IsCubeType( CubeTypeID cubeType );
    bool CanAttach( GhostCube cube );
}
