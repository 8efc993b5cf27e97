using UnityEngine;

namespace Mothership.GUI
{
	/// <summary>
	/// The level bar of the battle experience screen: the level number, the bar of the experience
	/// before the battle and the bar that fills with the experience gained, and how long the fill
	/// waits and takes.
	/// </summary>
	internal sealed class BattleExperienceLevelView : MonoBehaviour
	{
		public UILabel numberLabel;
		public UISprite previousProgressBar;
		public UISprite progressBar;
		public float animationDelay;
		public float levelFillDuration = 1f;
		[Svelto.IoC.Inject]
		public LevelProgressAnimator presenter;
	}
}
