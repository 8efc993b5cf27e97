/*
 * PlayMaker action that asks Unity to refresh the global-illumination materials of one
 * GameObject's Renderer. It does its work in OnEnter and finishes at once. When the target
 * resolves to nothing, or the target has no Renderer, it does nothing and still finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("DynamicGI.UpdateMaterials")]
	[ActionCategory(ActionCategory.Lights)]
	public class DynamicGIUpdateMaterials : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to update GI material.")]
		public FsmOwnerDefault gameObject;

		public override void Reset()
		{
			this.gameObject = null;
		}

		public override void OnEnter()
		{
			if (this.gameObject != null)
			{
				this.DoDynamicGI();
			}
			else
			{
				Debug.LogWarning("Missing Gameobject");
			}
			base.Finish();
		}

		private void DoDynamicGI()
		{
			// The owner-default field resolves either to the FSM's own object or to a chosen one.
			GameObject ownerDefaultTarget = base.Fsm.GetOwnerDefaultTarget(this.gameObject);
			Renderer renderer = (ownerDefaultTarget != null) ? ownerDefaultTarget.GetComponent<Renderer>() : null;
			if (renderer != null)
			{
				renderer.UpdateGIMaterials();
			}
		}
	}
}
