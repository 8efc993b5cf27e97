/*
 * Acts as the chain root of one forge screen, registering itself with CubeForgeScreens under
 * screenType in Start and starting hidden. Listen passes the five forge message types on to its
 * children.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.SignalChain;

namespace Mothership.Forge {
	internal sealed class CubeForge : MonoBehaviour, IChainRoot {
		[Inject]
		internal CubeForgeScreens presenter { private get; set; }

		public ScreenType screenType;

		bool _isActive = false;

		void Start() {
			presenter.RegisterScreen(screenType, this);
			Hide();
		}

		/// <summary>
		/// Other messages are dropped here, so a new forge message type has to be added to this
		/// check before child listeners such as CubeForgeLayout receive it.
		/// </summary>
		public void Listen (object message) {
			if ((message is CubeInfo)
				|| (message is CubeTypeReference)
				|| (message is TimestampHolder2)
				|| (message is ForgeActionHolder)
				|| (message is ScreenPlaceholder)) {
				new Svelto.SignalChain.SignalChain(transform).Broadcast<object>(message);
			}
		}

		public void Show() {
			_isActive = true;
			gameObject.SetActive(true);
		}

		public void Hide() {
			_isActive = false;
			gameObject.SetActive(false);
		}

		public bool IsActive() {
			return _isActive;
		}
	}
}
