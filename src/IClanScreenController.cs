internal interface IClanScreenController
{
	void Refresh();
}
