using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The state of a mech leg that its controllers share: where the foot stands and the ground
	/// under it, how much of the leg is grounded, and whether it is in the air, grounded, stepping or
	/// jumping. The gait controller and the leg's audio read it under its short names, the jump
	/// controller under the long ones.
	/// </summary>
	internal sealed class LegData
	{
		public Vector3 yxc;
		public float groundedRatio;
		public float yxh;
		public bool yxk;
		public bool yxm;
		public Vector3 yxp;
		public bool yxs;
		public bool yxt;
		public bool yxv;
		public bool yxw;
		public bool yyf;

		public Vector3 defaultFootPosition;
		public Vector3 moveDirection;
		public bool isStumbling;
		public bool longJump;

		private bool inAir;
		private bool grounded;
		private bool stepping;
		private bool jumping;

		public float yxg
		{
			get { return groundedRatio; }
			set { groundedRatio = value; }
		}

		public bool yyg()
		{
			return inAir;
		}

		public void yyh(bool value)
		{
			inAir = value;
		}

		public bool yym()
		{
			return grounded;
		}

		public void yyn(bool value)
		{
			grounded = value;
		}

		public bool yyo()
		{
			return stepping;
		}

		public void yyp(bool value)
		{
			stepping = value;
		}

		public bool IsInAir()
		{
			return inAir;
		}

		public bool IsJumping()
		{
			return jumping;
		}

		public void SetJumping(bool value)
		{
			jumping = value;
		}
	}
}
