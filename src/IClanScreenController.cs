/// <summary>
/// Exposes one method, Close, for whoever holds the controller.
/// </summary>
internal interface IClanScreenController
{
	void Close();
}
