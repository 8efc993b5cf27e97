/*
 * Answers synchronously: Execute passes CubeDataStore.Players to the answer's succeed callback
 * when SetAnswer supplied one, and otherwise does nothing.
 */
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class FetchDictionaryRequest : PlayerListRequest, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<string, PlayerRecord>>
{
	public void Execute()
	{
		if (this.answer != null && this.answer.succeed != null)
		{
			this.answer.succeed.Invoke(CubeDataStore.Players);
		}
	}


	public IServiceRequest SetAnswer(IServiceAnswer<ReadOnlyDictionary<string, PlayerRecord>> answer)
	{
		this.answer = answer;
		return this;
	}


	private IServiceAnswer<ReadOnlyDictionary<string, PlayerRecord>> answer;
}
