/*
 * PlayMaker action that, on entering its state, copies the current quality level into an FSM int
 * and finishes at once, with no request round trip.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace PlayMaker
{
	/// <summary>
	/// Gets the current quality settings
	/// </summary>
	[ActionCategory (ActionCategory.GameLogic)]
	[HutongGames.PlayMaker.Tooltip ("Gets the current quality settings")]
	public class GetGameQualitySettings : FsmStateAction
	{
		[UIHint (UIHint.Variable)]
		[HutongGames.PlayMaker.Tooltip ("output : Quality setting ")]
		public HutongGames.PlayMaker.FsmInt qualitySetting;

		public override void Reset ()
		{
		}
		
		public override void OnEnter ()
		{
			// GetQualityLevel returns an index into the project's quality level list, for example
			// 0 for the first entry.
			qualitySetting.Value = QualitySettings.GetQualityLevel ();
			Finish ();
		}
	}
}
