/*
 * Data node pairing an analog input source with an entity's body data.
 */
using Svelto.ECS;

internal sealed class EntityNode3 : NodeWithID
{
    public AnalogInputSource inputSource;
    public BodyData bodyData;
}
