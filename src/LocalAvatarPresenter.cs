/// <summary>
/// Drives the local player's avatar view. Initialize hides the view and requests the avatar
/// setting. The answer either loads the player's texture by username or takes a catalog texture by
/// number, and then shows the view. Loaded-avatar events from the injected hub replace the texture
/// only while acceptsAvatarUpdates is true. The hub subscription is added on injection and removed
/// on framework destruction. Initialize must run before any method that touches avatarView.
/// </summary>
internal sealed class LocalAvatarPresenter : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction {
	AvatarViewLocalPlayer avatarView;
	/// <summary>
	/// Gate for OnAvatarLoaded; it stays false until ApplyDefaultTexture runs or an answer reports
	/// IsEnabled.
	/// </summary>
	bool acceptsAvatarUpdates;

	[Svelto.IoC.Inject]
	internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory { private get; set; }
	[Svelto.IoC.Inject]
	internal Svelto.Command.ICommandFactory CommandFactory { private get; set; }
	[Svelto.IoC.Inject]
	internal AvatarCatalogService TextureLoader { private get; set; }
	[Svelto.IoC.Inject]
	internal AvatarObserverHub TextureChanges { private get; set; }
	[Svelto.IoC.Inject]
	internal ImageLoader RoomController { private get; set; }

	void Svelto.IoC.IInitialize.OnDependenciesInjected ()
	{
		acceptsAvatarUpdates = false;
		((Svelto.Observer.InterNamespace.Observer<AvatarLoadedEvent, AvatarLoadedEvent>) TextureChanges).AddAction(new Svelto.Observer.ObserverAction<AvatarLoadedEvent>(OnAvatarLoaded));
	}

	/// <summary>
	/// Delegate removal matches by target and method, so this new delegate built from
	/// OnAvatarLoaded removes the one added on injection.
	/// </summary>
	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed ()
	{
		((Svelto.Observer.InterNamespace.Observer<AvatarLoadedEvent, AvatarLoadedEvent>) TextureChanges).RemoveAction(new Svelto.Observer.ObserverAction<AvatarLoadedEvent>(OnAvatarLoaded));
	}

	public void ApplyDefaultTexture ()
	{
		((UIWidget) avatarView.Texture).mainTexture = (UnityEngine.Texture) AvatarUtilities.GetPlaceholderAvatar();
		acceptsAvatarUpdates = true;
	}

	public void HandleMessage (object message)
	{
		// Compares exact runtime types; a null message throws at GetType.
		if (message.GetType() == typeof(ButtonType))
		{
			ButtonType buttonType = (ButtonType) message;
			if (buttonType == ButtonType.ShowAPanel)
			{
				ShowPanel();
			}
		}
		else if (message.GetType() == typeof(LeaderStatus) && (UnityEngine.Object) avatarView.PartyLeaderCrown != (UnityEngine.Object) null && (UnityEngine.Object) avatarView.GreenTick != (UnityEngine.Object) null)
		{
			// Reached only when both the crown and the tick exist; each is shown or hidden from
			// the leader and ready flags.
			LeaderStatus status = (LeaderStatus) message;
			((UnityEngine.Component) avatarView.PartyLeaderCrown).gameObject.SetActive(status.IsLeader);
			((UnityEngine.Component) avatarView.GreenTick).gameObject.SetActive(status.IsReady);
		}
	}

	public void Initialize (AvatarViewLocalPlayer view)
	{
		avatarView = view;
		// The view stays hidden until OnAnswerReceived shows it; if the request fails,
		// OnServiceError runs and the view stays hidden.
		Hide();
		((Svelto.ServiceLayer.IAnswerOnComplete<FlagCountMessage>) ServiceRequestFactory.Create<AvatarRequest>()).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<FlagCountMessage>(new System.Action<FlagCountMessage>(OnAnswerReceived), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnServiceError))).Execute();
	}

	public void OnAnswerReceived (FlagCountMessage message)
	{
		// When enabled, later loaded events for this player may overwrite the texture; when
		// disabled they are ignored, so the catalog texture set below stays.
		acceptsAvatarUpdates = message.IsEnabled;
		if (message.IsEnabled)
		{
			RoomController.LoadTexture(ClanAction.Player, AvatarUtilities.GetCurrentUsername());
		}
		else
		{
			((UIWidget) avatarView.Texture).mainTexture = (UnityEngine.Texture) TextureLoader.GetAvatarTexture(message.Amount);
		}
		Show();
	}

	void OnAvatarLoaded (ref AvatarLoadedEvent avatarEvent)
	{
		// Lets through only the current user's Player-type avatar, so loads for other players
		// arriving through the shared hub are ignored.
		if (avatarEvent.avatarName == AvatarUtilities.GetCurrentUsername() && avatarEvent.avatarType == ClanAction.Player && acceptsAvatarUpdates)
		{
			((UIWidget) avatarView.Texture).mainTexture = (UnityEngine.Texture) avatarEvent.texture;
		}
	}

	void OnServiceError (Svelto.ServiceLayer.ServiceBehaviour behaviour)
	{
		ErrorReporter.pdf(behaviour);
	}

	void ShowPanel ()
	{
		CommandFactory.Build<ShowPanelCommand>().Execute();
	}

	void Show ()
	{
		((UnityEngine.Component) avatarView).gameObject.SetActive(true);
	}

	void Hide ()
	{
		((UnityEngine.Component) avatarView).gameObject.SetActive(false);
	}
}
