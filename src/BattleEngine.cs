/*
 * Sets up the social chat presenter for battle. It sets the chat state to Battle, never restores a
 * minimized preference, and leaves the startup and release hooks empty.
 */
using Svelto.IoC;

internal sealed class BattleEngine : SocialChatPresenter
{
	public BattleEngine() : base(true)
	{
		base.m_chatEngineState = GameMode.Battle;
	}

	[Inject]
	internal ConsoleCommandSetup Dependency
	{
		private get
		{
			return this.dependency;
		}
		set
		{
			this.dependency = value;
		}
	}

	protected override void OnStartupComplete()
	{
	}

	protected override bool LoadMinimizedPreference()
	{
		return false;
	}

	protected override void OnReleaseResources()
	{
	}

	private ConsoleCommandSetup dependency;
}
