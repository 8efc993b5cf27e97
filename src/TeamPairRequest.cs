/*
 * Answers with the local team id paired with the first other id found in CubeDataStore.Teams, or
 * -1 when there is none.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class TeamPairRequest : ServiceRequestBase3, IServiceRequest, IAnswerOnComplete<int[]>
{
	/// <summary>
	/// With local team 2 and teams {1, 2} the answer is [2, 1]; with teams {2} it is [2, -1]. With
	/// three or more teams, HashSet order decides which other id comes back.
	/// </summary>
	public void Execute()
	{
		int selectedId = CubeDataStore.LocalTeam.Value;
		int otherId = -1;
		HashSet<int>.Enumerator enumerator = CubeDataStore.Teams.GetEnumerator();
		while (enumerator.MoveNext() && otherId < 0)
		{
			if (selectedId != enumerator.Current)
			{
				otherId = enumerator.Current;
			}
		}
		int[] result = new int[]
		{
			selectedId,
			otherId
		};
		if (this.answer != null && this.answer.succeed != null)
		{
			this.answer.succeed(result);
		}
	}

	public IServiceRequest SetAnswer(IServiceAnswer<int[]> answer)
	{
		this.answer = answer;
		return this;
	}

	private IServiceAnswer<int[]> answer;
}
