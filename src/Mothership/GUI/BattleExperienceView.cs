using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI
{
	/// <summary>
	/// The battle experience screen: the labels of each kind of experience gained, the objects
	/// shown only with or only without a clan, and the show and hide animations.
	/// </summary>
	internal sealed class BattleExperienceView : MonoBehaviour
	{
		public GameObject battleExperienceLabel;
		public GameObject partyBonusLabel;
		public GameObject masteryBonusLabel;
		public GameObject leagueBonusLabel;
		public GameObject premiumExperienceLabel;
		public GameObject totalLabel;
		public GameObject partyBonusCaptionLabel;
		public GameObject premiumExperienceCaptionLabel;
		public GameObject leagueBonusCaptionLabel;
		public GameObject masteryBonusCaptionLabel;
		public GameObject seasonExperienceLabel;
		public GameObject clanAverageExperienceLabel;
		public GameObject clanTotalExperienceLabel;
		public GameObject clanRobitsLabel;
		public GameObject[] shownWithClan = new GameObject[0];
		public GameObject[] shownWithoutClan = new GameObject[0];
		public string showAnimation = "Show";
		public string hideAnimation = "Hide";

		public void BroadcastDownMessage(object message)
		{
			new SignalChain(transform).DeepBroadcast(message);
		}

		public void PlayShowAnimation()
		{
			Animation animation = GetComponent<Animation>();
			if (animation != null)
				animation.Play(showAnimation);
		}

		public void PlayHideAnimation()
		{
			Animation animation = GetComponent<Animation>();
			if (animation != null)
				animation.Play(hideAnimation);
		}

		public bool IsAnimationPlaying()
		{
			Animation animation = GetComponent<Animation>();
			return animation != null && animation.isPlaying;
		}

		public void SetLeagueBonusActive(bool active)
		{
			leagueBonusLabel.SetActive(active);
			leagueBonusCaptionLabel.SetActive(active);
		}
	}
}
