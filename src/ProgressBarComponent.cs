/*
 * GUI component that drives a progress slider view from a float stored at index 0 of its target's
 * data under sourceId. A RefreshData message with a target reads that value, or sets 0 when the
 * target's count at 0 is zero. Progress notifications for sourceId and completion read the value
 * again. Every message is also passed on to the base handler.
 */
using Robocraft.GUI;

internal sealed class ProgressBarComponent : GuiComponentBase
{
	private GenericProgressBarComponentView view;

	private int sourceId;

	public ProgressBarComponent()
	{
	}

	public override ComponentView GetView()
	{
		return this.view;
	}

	public override void HandleMessage(GenericComponentMessage message)
	{
		switch (message.Message)
		{
		case MessageType.RefreshData:
			if (base.GetTarget() != null)
			{
				if (base.GetTarget().GetCount(0) != 0)
				{
					float progress = base.GetTarget().GetData<float>(this.sourceId, 0);
					this.SetProgress(progress);
				}
				else
				{
					this.SetProgress(0f);
				}
			}
			break;
		case MessageType.SetData:
			break;
		}
		base.HandleMessage(message);
	}

	private void SetProgress(float newProgress)
	{
		this.view.SetSliderValue(newProgress);
	}

	public void SetSourceId(int property)
	{
		this.sourceId = property;
	}

	public override void SetView(ComponentView view)
	{
		// The as-cast stores null for any other view type, and later SetProgress calls need a
		// non-null view.
		this.view = (view as GenericProgressBarComponentView);
	}

	protected override void OnProgressChanged(int whichProperty, int index)
	{
		if (whichProperty == this.sourceId)
		{
			this.SetProgress(base.GetTarget().GetData<float>(this.sourceId, 0));
		}
	}

	protected override void OnCompleted()
	{
		// Completion reuses the change path with sourceId, so the id check there always passes.
		this.OnProgressChanged(this.sourceId, 0);
	}
}
