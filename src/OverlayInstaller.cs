/*
 * Builds the payment view. It uses the Steam overlay authenticator when Steam is ready and its
 * overlay is enabled, and otherwise an Xsolla view wrapping a game object built by the factory.
 * Whichever view is chosen has its dependencies injected from the container before it is returned.
 */
using System.Diagnostics;
using Svelto.Factories;
using Svelto.IoC;

internal sealed class OverlayInstaller
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IMonoBehaviourFactory monoBehaviourFactory;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IGameObjectFactory gameObjectFactory;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IContainer container;
	[Inject]
	internal IMonoBehaviourFactory MonoBehaviourFactory
	{
		private get
		{
			return monoBehaviourFactory;
		}
		set
		{
			monoBehaviourFactory = value;
		}
	}

	[Inject]
	internal IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return gameObjectFactory;
		}
		set
		{
			gameObjectFactory = value;
		}
	}

	[Inject]
	internal IContainer Container
	{
		private get
		{
			return container;
		}
		set
		{
			container = value;
		}
	}

	public OverlayInstaller()
	{
	}

	public IPaymentView CreateOverlay()
	{
		IPaymentView paymentView;
		// Because of short-circuit evaluation, the overlay setting is only queried once Steam
		// reports ready.
		if (SteamInitializer.GetInstance().IsSteamReady() && Steamworks.SteamUtils.IsOverlayEnabled())
		{
			paymentView = new SteamOverlayAuthenticator();
		}
		else
		{
			UnityEngine.GameObject unityObject = this.GameObjectFactory.Build(StringLookup.Lookup(1458722213));
			paymentView = new XsollaPaymentView(unityObject);
		}
		// Injection runs for both branches, so callers always get a view with its dependencies
		// filled.
		this.Container.Inject<IPaymentView>(paymentView);
		return paymentView;
	}
}
