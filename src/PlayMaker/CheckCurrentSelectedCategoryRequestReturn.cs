namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="CheckCurrentSelectedCategoryRequest"/>.
	/// </summary>
	public class CheckCurrentSelectedCategoryRequestReturn : IPlaymakerRequestReturnResults
	{
		public CheckCurrentSelectedCategoryRequestReturn ()
		{
			SelectedCategory = default(CubeCategory);
		}

		public CheckCurrentSelectedCategoryRequestReturn (CubeCategory a)
		{
			SelectedCategory = a;
		}

		/// <summary>
		/// The category selected in the inventory.
		/// </summary>
		public CubeCategory SelectedCategory;

		public void SetDefaultReturnResults ()
		{
			SelectedCategory = default(CubeCategory);
		}
	}
}
