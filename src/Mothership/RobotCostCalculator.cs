/*
 * Prices the forging of a cube list, given as cube ID mapped to quantity, using a rarity table
 * that is loaded once after injection. OnDependenciesInjected starts a coroutine that fetches the
 * cube rarity data through the service layer while a loading screen is shown, then stores it in
 * _forgeCostLookup. The calculation methods read that table, so they depend on the load having
 * finished. Each method compares the requested amounts with owned amounts from AppConfig and
 * builds LootCubeData entries named from the string table.
 */
using System;
using System.Collections.Generic;

using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

namespace Mothership
{
	public class RobotCostCalculator : IInitialize
	{
		#region Dependencies

		[Inject]
		internal CubeCatalog CubeTypes { set; private  get; }

		[Inject]
		internal AppConfig CubeInventory { set; private  get; }

		[Inject]
		internal IServiceRequestFactory ServiceRequests { set; private  get; }

		[Inject]
		internal LoadingScreenController UiState { set; private get; }

		#endregion

		#region Implementation of IInitialize

		void IInitialize.OnDependenciesInjected()
		{
			TaskRunner.Instance.Run(new Func<System.Collections.IEnumerator>(dependenciesInjectedCoroutine));
		}

		#endregion
		
		#region Public Methods

		/// <summary>
		/// Returns the cost of the part covered by owned cubes and puts the cost of the unowned
		/// part in remainingCost. Example: need 5, own 3, forgeCost 10 gives a return of 30,
		/// remainingCost 20, and an entry of 3 cubes.
		/// </summary>
		internal uint CalculateForgeCost(Dictionary<uint, uint> payload, out Dictionary<CubeTypeID, LootCubeData> additionalCubesNeeded, out uint remainingCost)
		{
			CubeRarityData cubeRarity;

			uint cost = 0;
			additionalCubesNeeded = new Dictionary<CubeTypeID, LootCubeData>();
			remainingCost = 0;

			foreach (var cube in payload)
			{
				var baseID = new CubeTypeID(cube.Key);
				var cubeCount = cube.Value;
				var cubeData = CubeTypes.GetCubeTypeData(baseID);
				// A cube missing from the table, or one that is neither in a crate nor forgeable,
				// is logged and skipped, so it adds nothing to either total.
				if (!_forgeCostLookup.ContainsKey(baseID.ID))
				{
					Utility.Console.LogWarning("Cube with ID: " + baseID.ID + " Missing from ForgeCost Lookup");
					continue;
				}
				cubeRarity = _forgeCostLookup[baseID.ID];
				if (!cubeRarity.inCrate && !cubeRarity.canBeForged)
				{
					Utility.Console.LogWarning("Cube with ID: " + baseID.ID + " Is not present in any crates and cannot be forged");
					continue;
				}
				var ownedAmount = CubeInventory.GetCubeCapacity(baseID);
				if (ownedAmount > 0)
				{
					var amountNeeded = cubeCount;
					var amountOwned = ownedAmount;
					// Caps the owned portion at the amount needed, so owning 8 of 5 still charges
					// only 5.
					var amountToBeUsedInCost = amountNeeded > amountOwned ? amountOwned : amountNeeded;
					cost += (uint)(amountToBeUsedInCost * cubeRarity.forgeCost);
					remainingCost += (uint)(amountOwned > amountNeeded ? 0 : ((amountNeeded - amountOwned)) * cubeRarity.forgeCost);
					additionalCubesNeeded[baseID] = new LootCubeData
					(
						amountToBeUsedInCost,
						cubeRarity.rarity,
						StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey)
					);
				}
				else
				{
					// When nothing is owned, the whole quantity goes to remainingCost and no
					// dictionary entry is made.
					remainingCost += cubeCount * (uint)cubeRarity.forgeCost;
				}
			}

			return cost;
		}

		/// <summary>
		/// Lists cubes that cannot be forged and are owned in smaller numbers than requested. Each
		/// entry carries the full requested quantity, not the shortfall.
		/// </summary>
		internal List<LootCubeData> GetMissingCubes(Dictionary<uint, uint> payload)
		{
			// Keyed by cube type, so each type appears at most once in the result.
			var locklist = new Dictionary<CubeTypeID, LootCubeData>();

			foreach (KeyValuePair<uint, uint> cube in payload)
			{
				uint cubeID = cube.Key;
				uint quantity = cube.Value;

				CubeRarityData cubeRarity = _forgeCostLookup[cubeID];
				uint ownedAmount = CubeInventory.GetCubeCapacity((CubeTypeID)cubeID);
				CubeTypeData cubeData = CubeTypes.GetCubeTypeData((CubeTypeID)cubeID);

				if (!cubeRarity.canBeForged && ownedAmount < quantity)
				{
					locklist[(CubeTypeID)cubeID] = new LootCubeData
					(
						quantity,
						cubeRarity.rarity,
						StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey)
					);
				}
			}

			var result = new List<LootCubeData>();
			result.AddRange(locklist.Values);

			return result;
		}

		/// <summary>
		/// Stops and returns false at the first unforgeable cube that is short, leaving cost and
		/// missingMaterials partly filled. Otherwise cost adds up shortfall times forgeCost.
		/// Example: need 5, own 2, forgeCost 10 adds 30 and a missing entry of 3.
		/// </summary>
		internal bool TryCalculateForgeCost(Dictionary<uint, uint> payload, out Dictionary<CubeTypeID, LootCubeData> missingMaterials, out uint cost)
		{
			CubeRarityData cubeRarity;

			missingMaterials = new Dictionary<CubeTypeID, LootCubeData>();
			cost = 0;

			foreach (var cube in payload)
			{
				var baseID = new CubeTypeID(cube.Key);
				var amountNeeded = cube.Value;
				var cubeData = CubeTypes.GetCubeTypeData(baseID);
				if (!_forgeCostLookup.ContainsKey(baseID.ID))
				{
					Utility.Console.LogWarning("Cube with ID: " + baseID.ID + " Missing from ForgeCost Lookup");
					continue;
				}

				// Reads GetCubeCount, whereas the other two methods read GetCubeCapacity.
				var amountOwned = CubeInventory.GetCubeCount(baseID);
				cubeRarity = _forgeCostLookup[baseID.ID];
				if (!cubeRarity.canBeForged && amountOwned < amountNeeded)
				{
					return false;
				}
				else
				{
					// Owning at least the amount needed gives a shortfall of 0, so no cost or
					// entry is added for that cube.
					var amountMissing = amountOwned > amountNeeded ? 0 : (amountNeeded - amountOwned);

					if (amountMissing > 0)
					{
						cost += (uint)amountMissing * (uint)cubeRarity.forgeCost;
						missingMaterials[baseID] = new LootCubeData
						(
							amountMissing,
							cubeRarity.rarity,
							StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey)
						);
					}
				}
			}

			return true;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Run through TaskRunner. The wait sequence gets callbacks that show and hide the loading
		/// screen under one key, and the result is stored once the wait yields back.
		/// </summary>
		private System.Collections.IEnumerator dependenciesInjectedCoroutine()
		{
			const string UI_TASK = "LoadCubeRarityData";

			var getTask = ServiceRequests.Create<CubeRaritiesRequest>();

			TaskService<ReadOnlyDictionary<uint, CubeRarityData>> taskService = new TaskService<ReadOnlyDictionary<uint, CubeRarityData>>(getTask);

			yield return new TaskWaitSequence(taskService, () => UiState.Show(UI_TASK, false), () => UiState.Hide(UI_TASK)).GetEnumerator();

			this._forgeCostLookup = (IDictionary<uint, CubeRarityData>)taskService.result;
		}

		#endregion

		#region Members

		/// <summary>
		/// Maps cube ID to rarity data and stays null until the coroutine above completes.
		/// </summary>
		private IDictionary<uint, CubeRarityData> _forgeCostLookup;

		#endregion
	}
}
