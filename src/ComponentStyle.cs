/// <summary>
/// Reads and writes a mass, a drag and an angular drag value.
/// </summary>
interface ComponentStyle
{
    float GetMass();
    void SetMass( float mass );
    float GetDrag();
    void SetDrag( float drag );
    float GetAngularDrag();
    void SetAngularDrag( float angularDrag );
}
