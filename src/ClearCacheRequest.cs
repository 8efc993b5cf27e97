/*
 * Service request that empties the client slot cache. Execute swaps ClientCache.slotIdentifiers
 * for a new empty dictionary, deletes the per-user file named by UserFileNaming if it exists, and
 * then reports to the answer given through SetAnswer.
 */
using Svelto.ServiceLayer;
using System.Collections.Generic;
using System.IO;

sealed class ClearCacheRequest : ServiceRequestBase2, IServiceRequest, IAnswerOnComplete
{
	public ClearCacheRequest()
	{
		_serviceBehaviour = new ServiceBehaviour(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458804637));
	}

	public IServiceRequest SetAnswer(IServiceAnswer answer)
	{
		_answer = answer;
		return this;
	}

	public void Execute()
	{
		ClientCache.slotIdentifiers = new Dictionary<UniqueSlotIdentifier, uint>();
		// The dictionary was just created, so this count is 0 and the file check always runs.
		if (ClientCache.slotIdentifiers.Count == 0)
		{
			string path = UserFileNaming.GetUserFileName();
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}
		// The failed callback is reached only when no success callback is set. With no answer at
		// all, nothing is reported.
		if (_answer != null && _answer.succeed != null)
		{
			_answer.succeed();
			return;
		}
		if (_answer != null && _answer.failed != null)
		{
			_answer.failed(_serviceBehaviour);
			return;
		}
	}

	IServiceAnswer _answer;

	ServiceBehaviour _serviceBehaviour;
}
