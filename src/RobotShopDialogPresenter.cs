/*
 * Drives the robot shop transaction dialogs. Each Show method fills the bound view, then locks the
 * screen navigator to this presenter with Esc as the only shortcut. Confirm, cancel and close
 * events from the view all close every dialog and release the lock. Confirm also runs the callback
 * stored by the most recent forge or construct request. BindView must run before any Show call.
 */
using System;
using System.Collections.Generic;
using Mothership;
using Svelto.IoC;

internal sealed class RobotShopDialogPresenter : IClanScreenController
{
	private ScreenNavigator navigation;

	/// <summary>
	/// Set only by the two confirmation methods. The other dialogs leave any earlier callback in
	/// place.
	/// </summary>
	private Action onConfirm;

	private RobotShopTransactionView transactionView;

	[Inject]
	internal ScreenNavigator Navigation
	{
		get
		{
			return navigation;
		}
		set
		{
			navigation = value;
		}
	}

	public void BindView(RobotShopTransactionView view)
	{
		transactionView = view;
		// The subscriptions are added on every call, so binding the same view twice makes each
		// event run its handler twice.
		view.OnConfirmEvent += OnConfirmed;
		view.OnCancelEvent += Close;
		view.OnCloseEvent += Close;
	}

	public void ShowIllegalCubeUploadDialog(List<LootCubeData> cubes, string message)
	{
		transactionView.ShowIllegalCubeUploadDialog(cubes, message);
		OpenDialog();
	}

	public void ShowTooManySlotsDialog(string message)
	{
		transactionView.ShowTooManySlotsDialog(message);
		OpenDialog();
	}

	public void ShowNotEnoughCubesDialog()
	{
		transactionView.ShowNotEnoughCubesDialog();
		OpenDialog();
	}

	public void ShowNotEnoughRobitsDialog(string title, string body, uint robits)
	{
		transactionView.ShowNotEnoughRobitsDialog(title, body, robits);
		OpenDialog();
	}

	public void ShowForgeConfirmation(uint cost, Dictionary<CubeTypeID, LootCubeData> cubes, Action onConfirmed)
	{
		onConfirm = onConfirmed;
		transactionView.ShowForgeConfirmationDialog(cost, cubes);
		OpenDialog();
	}

	public void ShowConstructConfirmation(uint cost, Dictionary<CubeTypeID, LootCubeData> cubes, Action onConfirmed)
	{
		onConfirm = onConfirmed;
		transactionView.ShowConstructConfirmationDialog(cost, cubes);
		OpenDialog();
	}

	public void Close()
	{
		transactionView.CloseAllDialogs();
		CloseDialog();
	}

	private void OnConfirmed()
	{
		transactionView.CloseAllDialogs();
		// Dialogs close before the callback runs, and the screen lock is released only after it
		// returns.
		onConfirm();
		CloseDialog();
	}

	private void OpenDialog()
	{
		Navigation.SetShortCutMode(ShortCutMode.OnlyEsc);
		Navigation.AddScreenLock(this);
	}

	private void CloseDialog()
	{
		// Removes the lock before restoring the shortcut mode the navigator treats as current.
		Navigation.RemoveScreenLock(this);
		Navigation.ApplyCurrentShortCutMode();
	}
}
