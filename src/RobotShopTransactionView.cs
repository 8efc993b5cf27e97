/*
 * Each Show method writes its labels first and then calls ShowOnly, which activates the chosen
 * panel and deactivates every other one, so at most one dialog is visible at a time.
 * CloseAllDialogs passes null to hide them all. The presenter binds itself to this view once
 * injection finishes. Button clicks become the three events, which subscribers handle.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The shop's transaction dialogs: one panel per dialog, each shown alone with its labels filled,
/// and the confirm, cancel and close buttons reported through events.
/// </summary>
internal sealed class RobotShopTransactionView : MonoBehaviour, IInitialize
{
	[Inject] internal RobotShopDialogPresenter presenter { private get; set; }

	public GameObject illegalCubeUploadDialog;
	public UILabel illegalCubeUploadMessage;
	public UILabel illegalCubeList;
	public GameObject tooManySlotsDialog;
	public UILabel tooManySlotsMessage;
	public GameObject notEnoughCubesDialog;
	public GameObject notEnoughRobitsDialog;
	public UILabel notEnoughRobitsTitle;
	public UILabel notEnoughRobitsBody;
	public UILabel notEnoughRobitsCost;
	public GameObject forgeConfirmationDialog;
	public UILabel forgeCost;
	public UILabel forgeCubeList;
	public GameObject constructConfirmationDialog;
	public UILabel constructCost;
	public UILabel constructCubeList;

	/// <summary>
	/// Each event starts with an empty handler, so raising it with no subscribers doesn't throw.
	/// </summary>
	public event Action OnConfirmEvent = delegate { };
	public event Action OnCancelEvent = delegate { };
	public event Action OnCloseEvent = delegate { };

	void IInitialize.OnDependenciesInjected()
	{
		presenter.BindView(this);
	}

	public void ShowIllegalCubeUploadDialog(List<LootCubeData> cubes, string message)
	{
		List<string> names = new List<string>();
		// Names are joined one per line in list order; an empty list leaves the label empty.
		foreach (LootCubeData cube in cubes)
		{
			names.Add(cube.cubeName);
		}
		SetText(illegalCubeUploadMessage, message);
		SetText(illegalCubeList, string.Join("\n", names.ToArray()));
		ShowOnly(illegalCubeUploadDialog);
	}

	public void ShowTooManySlotsDialog(string message)
	{
		SetText(tooManySlotsMessage, message);
		ShowOnly(tooManySlotsDialog);
	}

	public void ShowNotEnoughCubesDialog()
	{
		ShowOnly(notEnoughCubesDialog);
	}

	public void ShowNotEnoughRobitsDialog(string title, string body, uint robits)
	{
		SetText(notEnoughRobitsTitle, title);
		SetText(notEnoughRobitsBody, body);
		// The cost is written in plain digits, e.g. 1500 shows as "1500".
		SetText(notEnoughRobitsCost, robits.ToString());
		ShowOnly(notEnoughRobitsDialog);
	}

	public void ShowForgeConfirmationDialog(uint cost, Dictionary<CubeTypeID, LootCubeData> cubes)
	{
		SetText(forgeCost, cost.ToString());
		SetText(forgeCubeList, CubeNames(cubes));
		ShowOnly(forgeConfirmationDialog);
	}

	public void ShowConstructConfirmationDialog(uint cost, Dictionary<CubeTypeID, LootCubeData> cubes)
	{
		SetText(constructCost, cost.ToString());
		SetText(constructCubeList, CubeNames(cubes));
		ShowOnly(constructConfirmationDialog);
	}

	public void CloseAllDialogs()
	{
		ShowOnly(null);
	}

	public void OnConfirmClicked()
	{
		OnConfirmEvent();
	}

	public void OnCancelClicked()
	{
		OnCancelEvent();
	}

	public void OnCloseClicked()
	{
		OnCloseEvent();
	}

	private void ShowOnly(GameObject dialog)
	{
		// Unassigned dialogs are skipped. If two fields point at the same object, that object ends
		// up active whenever either field is chosen.
		GameObject[] dialogs = { illegalCubeUploadDialog, tooManySlotsDialog, notEnoughCubesDialog, notEnoughRobitsDialog, forgeConfirmationDialog, constructConfirmationDialog };
		foreach (GameObject each in dialogs)
		{
			if (each != null)
			{
				each.SetActive(each == dialog);
			}
		}
	}

	private static string CubeNames(Dictionary<CubeTypeID, LootCubeData> cubes)
	{
		List<string> names = new List<string>();
		// Names follow the dictionary's enumeration order, not any sort, and an empty dictionary
		// gives an empty string.
		foreach (LootCubeData cube in cubes.Values)
		{
			names.Add(cube.cubeName);
		}
		return string.Join("\n", names.ToArray());
	}

	private static void SetText(UILabel label, string text)
	{
		// A missing label is ignored, so a dialog can be shown without every text field assigned.
		if (label != null)
		{
			label.text = text;
		}
	}
}
