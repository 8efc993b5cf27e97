/*
 * Switches the scene props between the mothership, garage and robot shop views and keeps the
 * garage labels up to date. After injection it subscribes to world-switch, packet, remaining-CPU
 * and item-change events and hands itself to the garage, robot shop, build and prebuilt-robot
 * objects, which then call its Activate and Deactivate methods. The _active fields hold the prop
 * objects currently in use; the garage prop can be swapped at runtime, so methods act through
 * these fields rather than the serialized ones. Megabot and non-megabot objects are always toggled
 * opposite each other by comparing CPU load with base capacity.
 */
using ExitGames.Client.Photon;
using Simulation;
using Svelto.IoC;
using UnityEngine;


namespace Mothership
{
	internal sealed class MothershipPropActivator : MonoBehaviour, IInitialize, Svelto.Context.IWaitForFrameworkDestruction
	{
		[SerializeField]
		private int numberDigits = 2;
		
		[SerializeField]
		private GameObject[] _whenMegabot;
		[SerializeField]
		private GameObject[] _whenNotMegabot;
		
		[SerializeField]
		private GameObject defaultProp;
		[SerializeField]
		private GameObject[] mothershipProp;
		
		public GameObject garageProp;
		
		[SerializeField]
		private GameObject robotShopProp;
		
		[SerializeField]
		private GameObject mothershipFloor;
		[SerializeField]
		private GameObject mothershipBuildFloor;
		
		[SerializeField]
		private Transform bayCentreFloor;
		
		/// <summary>
		/// The bay number in the garage panel.
		/// </summary>
		[SerializeField]
		private UILabel[] BayNumberLabels;
		
		[SerializeField]
		private UILabel[] RobotNameLabels;
		
		[SerializeField]
		private UILabel[] PremiumLabels;
		/// <summary>
		/// Built in OnDependenciesInjected, so SetGarageNameAndBay depends on injection having run
		/// first.
		/// </summary>
		private string _bayStringFormat;
		
		/// <summary>
		/// Holds the same array as mothershipProp; IsMothershipActive reads element 0, so it throws
		/// if the array is empty.
		/// </summary>
		private GameObject[] _activeMothershipProp;
		private GameObject _activeGarageProp;
		private GameObject _activeRobotShopProp;
		
		[Inject]
		internal GarageMediator garage { private get; set; }
		
		[Inject]
		internal IMachineSync robotShop { private get; set; }
		
		[Inject]
		internal MothershipController build { private get; set; }
		
		[Inject]
		internal CameraOrbitController cameraController { private get; set; }
		
		[Inject]
		internal AvatarVisibility avatarHider { private get; set; }

		[Inject]
		internal WorldSwitchNotifier worldSwitching { private get; set; }
		
		[Inject]
		internal Svelto.ServiceLayer.IServiceRequestFactory serviceFactory { private get; set; }
		
		[Inject]
		private BrawlService cpuPower { get; set; }
		
		[Inject]
		private NetworkEvents robotShopObserver { get; set; }
		
		[Inject]
		private ItemChangeObserver garageObserver { get; set; }
		
		[Inject]
		private PrebuiltRobotPanel prebuiltRobotPresenter { get; set; }

		public void OnDependenciesInjected()
		{
			_activeMothershipProp = mothershipProp;
			_activeGarageProp = garageProp;
			_activeRobotShopProp = robotShopProp;
			
			worldSwitching.AddModeChangedListener(OnWorldJustSwitched);
			robotShopObserver.AddPacketReceivedHandler(OnPreviewCRFRobot);
			garage.SetPropActivator(this);
			cpuPower.AddRemainingChangedListener(OnCPULoadChanged);
			
			// Appends numberDigits (2 by default) to a looked-up prefix; the result is used as the
			// numeric format string for the bay number.
			_bayStringFormat = StringLookup.Lookup(1458735592) + numberDigits.ToString();
			
			robotShop.SetPropActivator(this);
			build.SetPropActivator(this);
			
			prebuiltRobotPresenter.SetPropActivator(this);
			
			garageObserver.AddAction(ToggleGarageProp);
		}

		/// <summary>
		/// Undoes the world-switch, packet and item-change subscriptions made in
		/// OnDependenciesInjected.
		/// </summary>
		public void OnFrameworkDestroyed()
		{
			worldSwitching.RemoveModeChangedListener(OnWorldJustSwitched);
			robotShopObserver.RemovePacketReceivedHandler(OnPreviewCRFRobot);
			
			garageObserver.RemoveAction(ToggleGarageProp);
		}

		/// <summary>
		/// Activates the mothership.
		/// </summary>
		public void ActivateMothership()
		{
			ResetCameraPosition();
			
			avatarHider.ShowAvatars();
			
			for (int i = 0; i < _activeMothershipProp.Length; i++)
			{
				_activeMothershipProp[i].SetActive(true);
			}
		}
		
		private void ResetCameraPosition()
		{
			if (Camera.main != null)
			{
				Camera.main.transform.localPosition = Vector3.zero;
			}
		}

		/// <summary>
		/// Disables the Mothership.
		/// </summary>
		public void DeactivateMothership()
		{
			if (avatarHider != null)
			{
				avatarHider.HideAvatars();
			}

			ResetCameraPosition();
			
			for (int i = 0; i < _activeMothershipProp.Length; i++)
			{
				_activeMothershipProp[i].SetActive(false);
			}
		}

		public void ActivateGarage()
		{
			cameraController.SetTargetPoint(bayCentreFloor.position);
			avatarHider.HideAvatars();
			_activeGarageProp.SetActive(true);
		}
		
		public bool IsGarageActive()
		{
			return _activeGarageProp.activeSelf;
		}
		
		public void ActivateGarageForThumbnail()
		{
			_activeGarageProp.SetActive(true);
		}
		
		/// <summary>
		/// Translate defaults to the prop's local space, and offsets add up across calls, so moving
		/// back needs the negated value.
		/// </summary>
		public void MoveGarage(int yOffset)
		{
			_activeGarageProp.transform.Translate(new Vector3(0, yOffset, 0));
		}
		
		public void DeactivateGarage()
		{
			_activeGarageProp.SetActive(false);
		}

		public void ActivateRoboshop()
		{
			ResetCameraPosition();
			cameraController.SetTargetPoint(bayCentreFloor.position);
			
			_activeRobotShopProp.SetActive(true);
			avatarHider.HideAvatars();
		}
		
		/// <summary>
		/// Carries visibility across the swap: if the previous robot-shop prop was shown,
		/// robotShopProp ends up shown.
		/// </summary>
		public void SwitchRobotShopProp()
		{
			DeactivateGarage();
			bool wasActive = _activeRobotShopProp.activeSelf;
			_activeRobotShopProp.SetActive(false);
			_activeRobotShopProp = robotShopProp;
			_activeRobotShopProp.SetActive(wasActive);
		}

		public void DeactivateRoboshop()
		{
			_activeRobotShopProp.SetActive(false);
		}
		
		public void SetGarageNameAndBay(string robotName, uint bayNumber)
		{
			foreach (UILabel label in RobotNameLabels)
			{
				label.text = robotName;
			}
			
			foreach (UILabel label in BayNumberLabels)
			{
				// The bay number is shown one-based: bayNumber 0 is printed as 1, padded by
				// _bayStringFormat.
				label.text = StringTable.Instance.GetString(StringLookup.Lookup(1458719783)) + StringLookup.Lookup(1458735671) + (bayNumber + 1).ToString(_bayStringFormat);
			}
			
			foreach (UILabel label in PremiumLabels)
			{
				label.text = StringTable.Instance.GetString(StringLookup.Lookup(1458719762));
			}
		}
		
		public void ActivatePrebuiltRobotBuilder()
		{
			DeactivateRoboshop();
			// Resets to garageProp so the builder uses it even if an item change had swapped in
			// robotShopProp.
			_activeGarageProp = garageProp;
			ActivateGarage();

			foreach (UILabel label in RobotNameLabels)
			{
				label.text = string.Empty;
			}
			
			foreach (UILabel label in BayNumberLabels)
			{
				label.text = string.Empty;
			}
		}
		
		public void SetRobotName(string robotName)
		{
			foreach (UILabel label in RobotNameLabels)
			{
				label.text = robotName;
			}
		}

		public bool IsMothershipActive()
		{
			return _activeMothershipProp[0].activeSelf;
		}
		
		private void OnWorldJustSwitched(WorldSwitchMode mode)
		{
			if (mode == WorldSwitchMode.GarageMode)
			{
				ActivateGarage();	
			}
			else
			{
				ActivateMothership();
			}

			// A one-shot handler: it unsubscribes after the first switch, so only the initial mode
			// sets props here.
			worldSwitching.RemoveModeChangedListener(OnWorldJustSwitched);
		}
		
		private void OnPreviewCRFRobot(PackageRecord robot)
		{
			// The packet's flags value is passed on as the total CPU load.
			OnCPULoadChanged(robot.GetFlags());
		}
		
		private void OnCPULoadChanged(uint totalCPULoad)
		{
			// The comparison is strict: with a base capacity of 1000, a load of 1000 is not a
			// megabot, while 1001 is.
			bool showMegabot = totalCPULoad > cpuPower.BaseCapacity();
			
			for (int i = 0; i < _whenMegabot.Length; ++i)
			{
				GameObject object0 = _whenMegabot[i];				
				object0.SetActive(showMegabot);
			}
			
			for (int i = 0; i < _whenNotMegabot.Length; ++i)
			{
				GameObject object0 = _whenNotMegabot[i];				
				object0.SetActive(!showMegabot);
			}
		}
		
		private void ToggleGarageProp(ref ItemData2 change)
		{
			// A visible item selects robotShopProp, otherwise garageProp; on a change the old prop
			// is hidden and the new one is shown even if the garage was hidden before.
			var newGarageProp = (change.IsVisible ? robotShopProp : garageProp);
			
			if (newGarageProp != _activeGarageProp)
			{
				_activeGarageProp.SetActive(false);
				_activeGarageProp = newGarageProp;
				_activeGarageProp.SetActive(true);
			}
		}
	}
}
