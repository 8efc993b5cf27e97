using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	public class CreateClanView : ClanSectionViewBase, IChainRoot
	{
		// Error label
		[SerializeField]
		GameObject errorLabel;

		/// <summary>
		/// Get the object used as an error-label template.
		/// </summary>
		public GameObject errorLabelTemplate
		{
			get
			{
				// Returns the serialized field itself, so callers share one object.
				return errorLabel;
			}
		}

		/// <summary>
		/// Return what section type we are.
		/// </summary>
		internal override ClanSectionType SectionType
		{
			get
			{
				// Always CreateClan for this view.
				return ClanSectionType.CreateClan;
			}
		}
	}
}
