using Robocraft.GUI;

/// <summary>
/// Presenter of a generic slider: it shows the target's value at its data index, read again on a
/// refresh and whenever that index changes.
/// </summary>
internal sealed class SliderComponent : GuiComponentBase
{
	private GenericSliderComponentView view;

	private int dataIndex;

	public override ComponentView GetView()
	{
		return this.view;
	}

	public override void SetView(ComponentView view)
	{
		this.view = (view as GenericSliderComponentView);
	}

	public override void HandleMessage(GenericComponentMessage message)
	{
		if (message.Message == MessageType.RefreshData && base.GetTarget() != null && base.GetTarget().GetCount(0) != 0)
		{
			this.SetValue(base.GetTarget().GetData<float>(this.dataIndex, 0));
		}
		base.HandleMessage(message);
	}

	/// <summary>
	/// Sets the index of the target's value that the slider shows.
	/// </summary>
	public void jcu(int index)
	{
		this.dataIndex = index;
	}

	protected override void OnProgressChanged(int index, int progress)
	{
		if (index == this.dataIndex)
		{
			this.SetValue(base.GetTarget().GetData<float>(this.dataIndex, 0));
		}
	}

	private void SetValue(float value)
	{
		this.view.slider.value = value;
	}
}
