using UnityEngine;

namespace Simulation.Hardware
{
	/// <summary>
	/// Who a machine belongs to: its player and machine ids, its team, and whether the local
	/// player or an AI bot drives it. The spawn commands set it before the entity is built. It is
	/// the owner component of the machine's nodes too, which carries no ammunition or lock state.
	/// </summary>
	internal sealed class MachineOwnerMonoBehaviour : MonoBehaviour, BodyData, TeamComponent, WeaponConfig
	{
		private bool ownedByMe;

		private bool ownedByAi;

		private int playerId;

		private int machineId;

		private int targetId;

		private bool isLocalTarget;

		public TeamId ownerTeam { get; set; }

		public void SetOwnedByMe(bool value)
		{
			ownedByMe = value;
		}

		public void SetOwnedByAi(bool value)
		{
			ownedByAi = value;
		}

		public void SetOwner(int player, int machine)
		{
			playerId = player;
			machineId = machine;
		}

		public int GetPlayerId()
		{
			return playerId;
		}

		public int GetMachineId() { return machineId; }
		public int GetOwnerId() { return playerId; }
		public int GetTeam() { return (int)ownerTeam; }
		public bool IsLocal() { return ownedByMe; }
		public bool IsRemote() { return !ownedByMe; }
		public bool IsInControl() { return ownedByMe; }
		public bool IsPlayer() { return true; }
		public bool IsAI() { return ownedByAi; }
		public bool IsAiDriven() { return ownedByAi; }
		public bool IsEnemy() { return ownerTeam == TeamId.EnemyTeam; }
		public bool IsSpectated() { return false; }
		public int GetHitCount() { return 0; }
		public int GetShotCount() { return 0; }
		public int GetMaxCount() { return 0; }
		public bool IsAvailable() { return true; }
		public bool IsEmpty() { return false; }
		public bool IsLocked() { return false; }

		public bool IsLocalPlayer()
		{
			return ownedByMe;
		}

		public void SetIsLocalTarget(bool isLocal)
		{
			isLocalTarget = isLocal;
		}

		public void SetTargetId(int id)
		{
			targetId = id;
		}

		public int GetTargetId()
		{
			return targetId;
		}

		public bool IsAiBot()
		{
			return ownedByAi;
		}

		public bool IsAlly()
		{
			return ownerTeam == TeamId.MyTeam;
		}

		/// <summary>
		/// The machines whose movement this client simulates with the input of their driver: those
		/// of AI bots, which drive with machine-relative axes whatever the camera does.
		/// </summary>
		public bool ArqueEntity()
		{
			return ownedByAi;
		}

		/// <summary>
		/// The local player's own machine, the other one whose movement this client simulates.
		/// </summary>
		public bool BattleRoyaleEntity()
		{
			return ownedByMe;
		}
	}
}
