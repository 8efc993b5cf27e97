/*
 * Sets a cube handler, drop target block, target object and 2D point, and resets or clears.
 */
using UnityEngine;

interface IViewController
{
    void SetHandler( CubeHandler handler );
    void Reset();
    void SetBlock( IDropTarget block );
    void SetTarget( GameObject target );
    void Clear();
    void SetPoint( Vector2 point );
}
