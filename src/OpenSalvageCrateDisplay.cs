/*
 * Runs the crate-opening screen. It switches the open-all, pause and buy-premium buttons, writes
 * the crate count and award labels, and places a hover popup over 3D crate slots. It also owns a
 * cube-manager object, built from a factory, whose state machine plays the 3D sequence. Once
 * injected, the display hands itself to the presenter, which drives it through the public and
 * internal methods, while button events arrive through Listen. Listen and SetNumCratesRemaining
 * share _remainingCrates and _openAllState, so button visibility stays consistent on both paths.
 * HideScreen destroys the cube manager, so setup or Show must build it again before the next
 * display.
 */
using System;
using System.Text;
using System.Collections;
using Svelto.IoC;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Emcil;
using Svelto.SignalChain;
using UnityEngine;
using Loot;

internal sealed class OpenSalvageCrateDisplay : MonoBehaviour, IInitialize, IChainListener
{
	[Inject]
	internal CrateScreenPresenter openCrateController {private get; set;}

	[Inject]
	internal Svelto.Factories.IGameObjectFactory gameObjectFactory
	{
		get;
		set;
	}

	[Inject]
	internal PremiumTimer premiumMembership {private get; set;}

	public CubeInfoPopupHint cubeInfoPopup;
	public GameObject openAllButton;
	public GameObject openAllDisabledButton;
	public GameObject pauseButton;
	public UILabel numCratesLabel;
	public GameObject buyPremiumButton;
	public GameObject[] crateIcons;
	public GameObject[] crateSourcePanels;
	public GameObject[] crateTypeLabels;
	public UILabel dailyAwardLabel1;
	public UILabel singlePlayerAwardLabel;
	public UILabel rebateCrateLabel;

	private Animation _animation;
	private GameObject _cubeManager;
	private Camera _crateCamera;
	private PlaymakerStateMachineIntegration _stateMachineIntegration;

	/// <summary>
	/// Last count passed to SetNumCratesRemaining; Listen reads it to choose between the enabled
	/// and disabled open-all button.
	/// </summary>
	private int _remainingCrates;
	/// <summary>
	/// True while all crates are being opened in a row; SetNumCratesRemaining then updates the
	/// pause button instead of the open-all button.
	/// </summary>
	private bool _openAllState;
	private bool _isActive;

	/// <summary>
	/// Index of the slot whose popup is on screen, or -1 when none is shown.
	/// </summary>
	private int _currentlyShownSlotIndex;

	private const string ANIMATE_CUBE_PANEL_IN = "CrateOpenUI_In";
	private const string ANIMATE_CUBE_PANEL_OUT = "CrateOpenUI_Out";
	private const string ANIMATE_CRATE_AWARD_IN = "CrateAward_In";
	private const string ANIMATE_CRATE_AWARD_OUT = "CrateAward_Out";
	private const string ANIMATE_CRATE_TYPE_IN = "CrateType_In";
	private const string ANIMATE_CRATE_TYPE_OUT = "CrateType_Out";

	public void OnDependenciesInjected()
	{
		// Registering here gives the presenter its reference to this display; the premium
		// listeners then keep the buy button in step with membership changes after the initial
		// state set below.
		this.openCrateController.SetCrateDisplay(this);
		this.premiumMembership.AddTimeChangedListener(new Action<TimeSpan>(PremiumActivated));
		this.premiumMembership.AddExpiredListener(new Action(PremiumExpired));
		this.buyPremiumButton.SetActive(!this.premiumMembership.IsPremium());
	}

	public void Awake()
	{
		_animation = GetComponent<Animation>();
	}

	public void ToggleBuyPremiumButton(bool a)
	{
		this.buyPremiumButton.SetActive(a);
	}

	public void Start()
	{
		// Default state of the UI should be off
		gameObject.SetActive(false);
	}

	private void PremiumActivated(TimeSpan a)
	{
		buyPremiumButton.SetActive(false);
	}

	private void PremiumExpired()
	{
		buyPremiumButton.SetActive(true);
	}



	public void Listen(object a)
	{
		if (a is ButtonType) {
			ButtonType type = (ButtonType) a;
			switch(type) {
				case ButtonType.PurchasePremium:
					break;
				case ButtonType.PurchaseCrate:
					pauseButton.SetActive (false);
					// With 2 or more crates the open-all button shows; with 1 or 0 only its
					// disabled copy does.
					openAllButton.SetActive (_remainingCrates > 1);
					openAllDisabledButton.SetActive(_remainingCrates <= 1);
					_openAllState = false;
					break;
				case ButtonType.OpenAllCrates:
					openAllButton.SetActive (false);
					openAllDisabledButton.SetActive(false);
					pauseButton.SetActive (true);
					_openAllState = true;
					break;
				case ButtonType.PauseOpenAllCrates:
					pauseButton.SetActive (false);
					openAllButton.SetActive (_remainingCrates > 1);
					openAllDisabledButton.SetActive(_remainingCrates <= 1);
					_openAllState = false;
					break;
			}
		}
	}

	public void SetupScreenAndStateMachine()
	{
		// Resetting to -1 lets the next hover on any slot, slot 0 included, show the popup.
		_currentlyShownSlotIndex = -1;

		// This text stays until SetNumCratesRemaining writes the real count.
		numCratesLabel.text = ("NULL");
		InitialiseStateMachine();
	}

	public bool IsActive()
	{
		return _isActive;
	}

	public void InitialiseStateMachine()
	{
		// Building only when no manager exists avoids a second instance; Unity objects compare
		// equal to null after Destroy, so HideScreen makes this branch run again.
		if (_cubeManager == null) {
			_cubeManager = gameObjectFactory.Build("CubeManager_Crate");

			Transform tmpParent = _cubeManager.transform;

			// Climbs the parent chain until it reaches a transform that has no parent.
			while (tmpParent != null) {
				if (tmpParent.transform.parent != null) {
					tmpParent = tmpParent.transform.parent;
				}
				else {
					break;
				}
			}

			_cubeManager.transform.parent = tmpParent;
			_cubeManager.transform.localScale = new Vector3 (1f, 1f, 1f);

			_stateMachineIntegration = _cubeManager.GetComponent<PlaymakerStateMachineIntegration>();
			_crateCamera = _cubeManager.GetComponentInChildren<Camera>();
		}
	}

	public void Show()
	{
		pauseButton.SetActive (false);
		openAllButton.SetActive(true);
		_openAllState = false;
		// Init UI state machine and camera
		ShowAnimations();
		// Hide the cubes list until they're all in view
		HideCubeListPanel();

		_isActive = true;
	}

	private void ShowAnimations()
	{
		// Show may run before any setup call, so the manager is built here on demand.
		if (_stateMachineIntegration == null) {
			InitialiseStateMachine();
		}

		gameObject.SetActive(true);
		_stateMachineIntegration.BeginStateMachine();
	}

	public void HideScreen()
	{
		Destroy(_stateMachineIntegration.gameObject); // Destroy cube manager to prevent multiple instances
		gameObject.SetActive(false);

		_isActive = false;
	}

	public void SetNumCratesRemaining(int a)
	{
		string s = StringTableBase<StringTable>.Instance.GetString ("CRATE_LEFT_MSG");
		_remainingCrates = a;
		numCratesLabel.text = FastConcatUtility.FastConcat(s, ": ", a.ToString ());
		// Example: with 3 crates and no batch running, the label reads the message followed by ":
		// 3" and the open-all button shows; at 1 crate only the disabled button is visible.
		if (!this._openAllState)
		    this.openAllButton.SetActive(a > 1);
	    else
		    pauseButton.SetActive(a > 1);
		openAllDisabledButton.SetActive(a <= 1);
	}

	public void SetCubeHintPopupInfo(CubeTypeData a, CubeRarity b)
	{
		this.cubeInfoPopup.SetUpLabelsForCubeType(a, b);
	}

	public void ToggleCubeHintPopupOn(bool a, int b, GameObject c, bool g = false)
	{
		if (a) {
			// The info popup is actually on the 3D claymation UI camera, but the crate slots themselves
			// are 3D objects onscreen at a 2.5f height, so pull it apart so it's on the claymation camera,
			// but the hover is on the crate
			if (this._currentlyShownSlotIndex != b) {
				// The slot centre plus the renderer's extents projects to a corner, and the
				// difference is the popup's screen offset, e.g. centre (400, 300) and corner (430,
				// 340) give (30, 40).
				Vector3 ScreenPosOfSlot = this._crateCamera.WorldToScreenPoint (c.transform.position);
				Vector3 RelativeHeightOffset = c.transform.position + c.GetComponent<Renderer>().bounds.extents;
				RelativeHeightOffset = this._crateCamera.WorldToScreenPoint (RelativeHeightOffset);

				RelativeHeightOffset = RelativeHeightOffset - ScreenPosOfSlot;

				this.cubeInfoPopup.Show (ScreenPosOfSlot, RelativeHeightOffset, g);
				this._currentlyShownSlotIndex = b;
			}
		} else {
			// Hiding only when b matches stops a leave event from one slot closing the popup shown
			// for another.
			if (this._currentlyShownSlotIndex == b) {
				this.cubeInfoPopup.Hide ();
				_currentlyShownSlotIndex = -1;
			}
		}
	}

	public void ShowCubeListPanel()
	{
		_animation.Play(ANIMATE_CUBE_PANEL_IN);
	}

	public void HideCubeListPanel()
	{
		_animation.Play(ANIMATE_CUBE_PANEL_OUT);

		this.ToggleCubeHintPopupOn(false, -1, null, false);
	}

	internal void SetCurrentCrateIcon(CrateCategory type)
	{
		if (type != CrateCategory.Undefined)
		{
			// Icon order follows the enum's integer values, so icon i is shown only when type
			// equals i; Undefined leaves every icon as it was.
			for (int i = 0; i < crateIcons.Length; i++)
			{
				// Show the correct icon, hide the others
				crateIcons[i].SetActive((int)type == i);
			}
		}
	}

	internal void ToggleAwardPanel(bool _tf, CrateSource source, CrateCategory type)
	{
		if (_tf)
		{
			if (type != CrateCategory.Undefined)
			{
				// The category and source enum values index crateTypeLabels and crateSourcePanels
				// directly, so each array needs an entry for every value used.
				crateTypeLabels[(int)type].SetActive(true);
				_animation.Play(ANIMATE_CRATE_TYPE_IN);
			}
			
			crateSourcePanels[(int)source].SetActive(true);
			_animation.Play(ANIMATE_CRATE_AWARD_IN);
		}
		else
		{
			// Hiding goes through the coroutine so each panel is disabled only after its out
			// animation finishes.
			if (type != CrateCategory.Undefined)
			{
				// Hide the crate type indicator (rookie, etc) 
				StartCoroutine(PlayAnimationAndDisableGO(
					ANIMATE_CRATE_TYPE_OUT, crateTypeLabels[(int)type]));
			}
			
			// Hide the source information
			StartCoroutine(PlayAnimationAndDisableGO(
				ANIMATE_CRATE_AWARD_OUT, crateSourcePanels[(int)source]));
		}
	}

	private IEnumerator PlayAnimationAndDisableGO(string animName, GameObject go)
	{
		_animation.Play(animName);

		// Wait until we're finished playing before we disable the gameObject
		while (_animation.IsPlaying(animName))
		{
			yield return null;
		}

		go.SetActive(false);
	}

	internal void setDailyCrateInfo(Loot.CrateCategory cat1, Loot.CrateCategory cat2)
	{
		string str1 = CrateDefinition.getShortCrateTypeName(cat1);
		string str2 = CrateDefinition.getShortCrateTypeName(cat2);

		StringBuilder sb = new StringBuilder(StringTableBase<StringTable>.Instance.GetString("DAILY_CRATE_INFO"));
		// Plain token replacement fills the localized template with the two short crate names, so
		// "{0}" becomes the first category's name.
		sb.Replace("{0}", str1);
		sb.Replace("{1}", str2);

		this.dailyAwardLabel1.text = sb.ToString();
	}

	internal void setSinglePlayerCrateInfo(int val)
	{
		this.singlePlayerAwardLabel.text = val.ToString();
	}

	internal void setRebateCrateInfo(string info)
	{
		this.rebateCrateLabel.text = info;
	}
}
