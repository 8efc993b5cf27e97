using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Clan
{
	/// <summary>
	/// The clan avatar's upload panel: the clan messages that reach it, its upload button's among
	/// them, go to its uploader, which lets the player pick an image; the picked image shows in the preview, and the panel tells
	/// the clan screen above it that an avatar was selected.
	/// </summary>
	internal sealed class UploadAvatarView : MonoBehaviour, IChainRoot, IChainListener
	{
		public UITexture avatarPreview;

		private ClanAvatarUploader _uploader;

		private void Awake()
		{
			_uploader = new ClanAvatarUploader();
			_uploader.BindView(this);
		}

		public void Listen(object message)
		{
			if (message is SocialMessage)
				_uploader.OnSocialMessage((SocialMessage)message);
		}

		public void BubbleUpToClanRoot(SocialMessage message)
		{
			new SignalChain(transform).Send(message);
		}

		/// <summary>
		/// The picked image also goes up to the clan section as the new clan's avatar.
		/// </summary>
		public void SetClanAvatarPreview(Texture2D avatar)
		{
			if (avatarPreview != null)
				avatarPreview.mainTexture = avatar;
			new BubbleSignal<IChainRoot>(transform.parent).Dispatch(new SocialMessage(SocialMessageType.CreateClanAvatarChanged, string.Empty, avatar.EncodeToJPG()));
		}
	}
}
