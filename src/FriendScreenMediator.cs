/*
 * Drives the friend screen from social messages: it opens, closes and resizes the screen and holds
 * a navigation screen lock while the screen is open. SetFriendScreen must be called before any
 * other member, since each one uses the screen. Closing only acts when the screen is active; it
 * then releases the lock, hides the panel and bubbles a FriendScreenClosed message.
 */
using System;
using Mothership;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class FriendScreenMediator : IClanScreenController {
	public Action<IAnchorUISource> ActivatedCallback = source => { };
	private FriendScreen _friendScreen;

	[Inject]
	public ScreenNavigator Navigation { private get; set; }

	[Inject]
	public IServiceRequestFactory RequestFactory { private get; set; }

	public void SetFriendScreen(FriendScreen friendScreen) {
		_friendScreen = friendScreen;
	}

	public bool IsScreenActive() {
		return _friendScreen.IsActive();
	}

	/// <summary>
	/// Passes the screen to ActivatedCallback as an anchor source but keeps its panel hidden and
	/// reports NotShown. The panel opens later, on a maximize message.
	/// </summary>
	public ScreenResult Activate() {
		ActivatedCallback(_friendScreen);
		_friendScreen.HideMainPanel();
		return ScreenResult.NotShown;
	}

	public void HandleMessage(SocialMessage message) {
		switch (message.messageDispatched) {
		case SocialMessageType.MaximizeFriendScreen:
			ToggleFriendScreenVisibility();
			break;
		case SocialMessageType.MaximizeClanScreen:
			CloseFriendScreen();
			break;
		case SocialMessageType.ClickedOutsideSocial:
		case SocialMessageType.SocialViewDisabled:
			CloseFriendScreen();
			break;
		case SocialMessageType.CloseSocialScreens:
			// Only a close request carrying this particular detail string closes the screen; other
			// close requests are ignored.
			if (message.extraDetails == StringLookup.Lookup(1458705752)) {
				CloseFriendScreen();
			}
			break;
		}
	}

	private void ToggleFriendScreenVisibility() {
		if (!_friendScreen.IsActive()) {
			Navigation.AddScreenLock(this);
			_friendScreen.ShowMainPanel();
		} else {
			CloseFriendScreen();
		}
	}

	private void CloseFriendScreen() {
		if (_friendScreen.IsActive()) {
			Navigation.RemoveScreenLock(this);
			_friendScreen.HideMainPanel();
			_friendScreen.BubbleSocialMessage(new SocialMessage(SocialMessageType.FriendScreenClosed, string.Empty, null));
		}
	}

	public void SendMessage(SocialMessage message) {
		if (message != null) {
			_friendScreen.SendFriendMessage(message);
		}
	}

	public void OnScreenSizeChanged(int oldHeight, int newHeight) {
		// Switches layout only when the height crosses the screen's threshold. With a threshold of
		// 600, going from 700 to 600 minimizes, 600 to 700 maximizes, and 700 to 800 does nothing.
		if (oldHeight > _friendScreen.screenSizeSwitchHeight && newHeight <= _friendScreen.screenSizeSwitchHeight) {
			_friendScreen.Minimize();
		} else if (oldHeight <= _friendScreen.screenSizeSwitchHeight && newHeight > _friendScreen.screenSizeSwitchHeight) {
			_friendScreen.Maximize();
		}
	}

	public void Close() {
		CloseFriendScreen();
	}
}
