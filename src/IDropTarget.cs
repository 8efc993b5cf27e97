/// <summary>
/// Checks whether an untyped object can be received and accepts dropped objects.
/// </summary>
internal interface IDropTarget
{
    void ReceiveDrop(object droppedObject);
    bool CanReceiveObject(object droppedObject);
}
