/*
 * Entity node pairing an activatable with health data, identified by ID.
 */
using Svelto.ECS;

internal sealed class SpawnNode2 : NodeWithID
{
    public IActivatable Activatable;

    public HealthData2 Health;

    public SpawnNode2() : 
            base()
    {

    }
}
