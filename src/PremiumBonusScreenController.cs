/*
 * Drives whichever of two registered recycler screens is active, which shows the premium bonus
 * rate and the player's premium state. ShowScreen opens a loading overlay and requests the premium
 * multiplier, then promotion state. The first reply fills the labels with the rate, and the second
 * toggles the premium objects. Grant and expiry callbacks are registered at injection and removed
 * at framework destruction. On each one, the cube catalog reloads its rarity data and, if a screen
 * is active, refreshes it through PremiumChanged.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Battle;
using Battle.Hud;
using Mothership.Recycler;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class PremiumBonusScreenController : IInitialize, IWaitForFrameworkDestruction
{
	public void OnDependenciesInjected()
	{
		this.TimerService.RegisterTimeCallback(new Action<TimeSpan>(this.OnPremiumGranted));
		this.UpdateService.Subscribe(new Action(this.OnPremiumExpired));
	}

	public void OnFrameworkDestroyed()
	{
		// New delegate instances still unregister the earlier ones, because C# delegates compare
		// equal by target and method.
		this.TimerService.UnregisterTimeCallback(new Action<TimeSpan>(this.OnPremiumGranted));
		this.UpdateService.Unsubscribe(new Action(this.OnPremiumExpired));
	}

	internal void ShowScreen(ScreenType screenType)
	{
		// screenType indexes the two-slot array filled by RegisterScreen. An empty slot gives
		// null, and Show then throws.
		this.activeScreen = this.screens[(int)screenType];
		this.LoadingOverlay.Show("PremiumBonusHud:DisplayHud", false);
		this.RequestFactory.Create<IPremiumMultiplierRequest>().SetAnswer(new ServiceAnswer<float>(new Action<float>(this.OnPremiumRateLoaded), new Action<ServiceBehaviour>(this.OnPremiumRateFailed))).Execute();
		this.activeScreen.Show();
	}

	private void OnPremiumRateLoaded(float premiumXpBonusRate)
	{
		// The rate is formatted with the current culture and replaces the {0} placeholder in both
		// localized strings.
		this.activeScreen.PremiumBonusButtonLabel.text = Localization.Get("Platoon_MapText2", true).Replace("{0}", premiumXpBonusRate.ToString(CultureInfo.CurrentCulture));
		this.activeScreen.PremiumBonusActiveLabel.text = Localization.Get("Platoon_MapNotLink7", true).Replace("{0}", premiumXpBonusRate.ToString(CultureInfo.CurrentCulture));
		RefreshRequest refreshRequest = this.RequestFactory.Create<RefreshRequest>();
		refreshRequest.SetAnswer(new ServiceAnswer<CooldownState>(new Action<CooldownState>(this.OnPromotionLoaded), delegate(ServiceBehaviour a)
		{
			Logger.LogError(StringLookup.Lookup(1458723713), a.exceptionThrown.ToString(), null, null);
		}));
		refreshRequest.Execute();
	}

	private void OnPremiumRateFailed(ServiceBehaviour serviceAction)
	{
		// Closes the overlay opened by ShowScreen before reporting the error.
		this.LoadingOverlay.Hide("PremiumBonusHud:DisplayHud");
		ErrorReporter.pdf(serviceAction);
	}

	private void OnPromotionLoaded(CooldownState promotionData)
	{
		this.LoadingOverlay.Hide("PremiumBonusHud:DisplayHud");
		this.SetPremiumDisplay(promotionData.IsActive());
	}

	/// <summary>
	/// OnPremiumGranted and OnPremiumExpired differ only in the display state they set. Both always
	/// trigger a catalog reload, and they pass the screen's PremiumChanged only while a screen is
	/// active.
	/// </summary>
	private void OnPremiumGranted(TimeSpan a)
	{
		if (this.activeScreen != null)
		{
			this.CubeCatalog.WhenReady(new Action(this.activeScreen.PremiumChanged));
			this.SetPremiumDisplay(true);
		}
		else
		{
			this.CubeCatalog.WhenReady(null);
		}
	}

	private void OnPremiumExpired()
	{
		if (this.activeScreen != null)
		{
			this.CubeCatalog.WhenReady(new Action(this.activeScreen.PremiumChanged));
			this.SetPremiumDisplay(false);
		}
		else
		{
			this.CubeCatalog.WhenReady(null);
		}
	}

	private void SetPremiumDisplay(bool premium)
	{
		if (this.activeScreen != null)
		{
			// Keeps the two objects in opposite states: premium shows HasPremiumGameObject and
			// hides GetPremiumGameObject.
			this.activeScreen.GetPremiumGameObject.SetActive(!premium);
			this.activeScreen.HasPremiumGameObject.SetActive(premium);
		}
	}

	/// <summary>
	/// Throws NullReferenceException when no screen is active, because activeScreen is used before
	/// it is cleared.
	/// </summary>
	internal void HideScreen()
	{
		this.activeScreen.Hide();
		this.activeScreen = null;
	}

	internal bool IsScreenActive()
	{
		return this.activeScreen != null && this.activeScreen.IsActive();
	}

	internal void RegisterScreen(ScreenType screenType, CubeRecycler screen)
	{
		this.screens[(int)screenType] = screen;
	}

	[Inject]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ICubeValueProvider CubeCatalog
	{
		private get
		{
			return this.cubeCatalog;
		}
		set
		{
			this.cubeCatalog = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	[Inject]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TimeCallbackRegistrar TimerService
	{
		private get
		{
			return this.timerService;
		}
		set
		{
			this.timerService = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Inject]
	internal LifecycleCallbackRelay UpdateService
	{
		private get
		{
			return this.updateService;
		}
		set
		{
			this.updateService = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Inject]
	internal LoadingScreenController LoadingOverlay
	{
		private get
		{
			return this.loadingOverlay;
		}
		set
		{
			this.loadingOverlay = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICubeValueProvider cubeCatalog;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory requestFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TimeCallbackRegistrar timerService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LifecycleCallbackRelay updateService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LoadingScreenController loadingOverlay;

	private CubeRecycler activeScreen;

	private CubeRecycler[] screens = new CubeRecycler[2];
}
