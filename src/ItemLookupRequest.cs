/*
 * Service request that answers with the control settings stored under the first item ID. It
 * answers with null when either global lookup is missing or the ID has no entry.
 */
using Svelto.ServiceLayer;

internal sealed class ItemLookupRequest : IControlSettingsRequest, IServiceRequest, IAnswerOnComplete<ControlSettingsHolder>
{
	private IServiceAnswer<ControlSettingsHolder> answer;

	void IServiceRequest.Execute()
	{
		ControlSettingsHolder value = null;
		if (GlobalState.EntityById != null && GlobalState.ItemIds != null)
		{
			GlobalState.EntityById.TryGetValue(GlobalState.ItemIds[0], out value);
		}
		this.answer.succeed(value);
	}

	public IServiceRequest SetAnswer(IServiceAnswer<ControlSettingsHolder> answer)
	{
		this.answer = answer;
		return this;
	}
}
