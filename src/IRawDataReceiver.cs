/// <summary>
/// Receives raw data as a byte array through one method.
/// </summary>
internal interface IRawDataReceiver
{
    void ReceiveData(byte[] data);
}
