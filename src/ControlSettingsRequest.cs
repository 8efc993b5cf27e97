/*
 * Answers a control-settings request: Execute looks up the entity stored under the first item id
 * in global state and passes its control settings to the callback given to SetAnswer.
 */
using System;
using Svelto.ServiceLayer;

internal sealed class ControlSettingsRequest : ControlSettingsRequest3, IServiceRequest, IAnswerOnComplete<ControlSettings>
{
	public ControlSettingsRequest()
	{
	}

	void IServiceRequest.Execute()
	{
		IServiceAnswer<ControlSettings> serviceAnswer = this.answer;
		ControlSettingsHolder holder;
		// Throws when SetAnswer was never called, when the id is not in the table, or when the
		// stored holder is null.
		if (serviceAnswer != null && GlobalState.EntityById.TryGetValue(GlobalState.ItemIds[0], out holder) && holder != null)
		{
			serviceAnswer.succeed(holder.controlSettings);
		}
		else
		{
			throw new Exception(StringLookup.Lookup(1458807150));
		}
	}

	public IServiceRequest SetAnswer(IServiceAnswer<ControlSettings> callbacks)
	{
		this.answer = callbacks;
		return this;
	}

	private IServiceAnswer<ControlSettings> answer;
}
