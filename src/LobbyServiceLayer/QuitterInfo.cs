/*
 * Immutable value holding whether the last game was quit and a block time, both fixed at
 * construction.
 */
namespace LobbyServiceLayer
{
	public struct QuitterInfo
	{
		public readonly bool QuitLastGame;
		public readonly int QuitterBlockTime;

		public QuitterInfo (bool quitLastGame, int quitterBlockTime)
		{
			QuitLastGame = quitLastGame;
			QuitterBlockTime = quitterBlockTime;
		}
	}
}
