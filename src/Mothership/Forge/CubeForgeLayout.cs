/*
 * Builds a scrolling grid of cube cells for the forge screen. It keeps cube types that pass the
 * visibility check for the selected category, have a defined rarity and are store cubes or have no
 * forge state, then places one clone of the cubeWidget template per type, row by row. The whole
 * grid is rebuilt on a ScreenPlaceholder message, on a category change while the panel is active,
 * on enable after injection, and when the screen size differs from the last build.
 * TimestampHolder2 messages only refresh the counts and subtract buttons on the existing cells.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Linq;
using Loot;
using Svelto.IoC;
using Svelto.Context;
using Svelto.SignalChain;
using Svelto.Factories;

namespace Mothership.Forge {
	internal sealed class CubeForgeLayout : MonoBehaviour, IInitialize, IWaitForFrameworkDestruction, IChainListener {
		[Inject]
		internal CubeCatalog cubeList { private get; set; }
		[Inject]
		internal AppConfig cubeInventory { private get; set; }
		[Inject]
		internal ICubeForgeService cubeForgeData { private get; set; }
		[Inject]
		internal IGameObjectFactory gameObjectFactory { private get; set; }
		[Inject]
		internal CubeCategoryFilter currentCategory { private get; set; }
		[Inject]
		internal CubeForgeBasket forgeCart { private get; set; }
		[Inject]
		internal AudioService cubeVisibilityChecker { private get; set; }

		public GameObject cubeWidget;
		public GameObject panel;
		public UISlider slider;
		public Vector2 cubeWidgetSize;
		public float leftBorder;
		public float rightBorder;
		public float spacing;

		/// <summary>
		/// Screen size at the last rebuild. It starts at zero, so the first Update sees a
		/// difference and rebuilds.
		/// </summary>
		Vector2 _lastResolution = new Vector2(0f, 0f);

		UISliderPanelMover _panelMover;
		UIPanel _panel;

		const float MIN_SCREEN_HEIGHT = 600.0f;

		/// <summary>
		/// Set only after injection, so OnEnable never rebuilds before the services and panel
		/// components exist.
		/// </summary>
		bool _initialized = false;

		void OnEnable() {
			if(_initialized) {
				UpdateCubeButtons();
			}
		}

		/// <summary>
		/// Destroy is deferred to the end of the frame, so the old cells are still children while
		/// the new ones are added in this call.
		/// </summary>
		void UpdateCubeButtons() {
			ClearCubeButtons();
			RecreateButtons();
		}

		/// <summary>
		/// The category subscription made here is removed in OnFrameworkDestroyed. The template is
		/// deactivated so that only its clones are visible.
		/// </summary>
		void IInitialize.OnDependenciesInjected() {

			currentCategory._WeaponSelected += OnSelectedNewCubeCategory;

			_panelMover = panel.GetComponent<UISliderPanelMover>();
			_panel = panel.GetComponent<UIPanel>();

			cubeWidget.SetActive(false);

			currentCategory.selectedCategory = CubeCategory.Chassis;
			_initialized = true;
		}

		/// <summary>
		/// A ScreenPlaceholder causes a full rebuild, while a TimestampHolder2 causes only a count
		/// refresh. Both arrive through CubeForge's broadcast.
		/// </summary>
		public void Listen(object message) {
			if (message is ScreenPlaceholder) {
				UpdateCubeButtons();
			}

			if (message is TimestampHolder2) {
				UpdateWidgetsOnTotalChanged();
			}
		}

		/// <summary>
		/// Skips the template. For each cell it shows 0 owned when the cube is not in the
		/// inventory, and it enables the subtract button only when the cart holds at least one of
		/// that type.
		/// </summary>
		void UpdateWidgetsOnTotalChanged() {
			foreach (Transform childTransform in panel.transform) {
				if (childTransform.gameObject != cubeWidget) {
					var cubeWidget = childTransform.gameObject.GetComponent<CubeCellWidget>();
					if (cubeWidget != null) {
						uint cubesInInventory = 0;
						if (cubeInventory.HasCube(cubeWidget.type)) {
							cubesInInventory = cubeInventory.GetCubeCapacity(cubeWidget.type);
						}
						var cubesInCart = forgeCart.GetCountOf(cubeWidget.type);
						
						if (cubesInCart > 0) {
							cubeWidget.subtractButton.SetActive(true);
							cubeWidget.disabledSubtractButton.SetActive(false);
						} else {
							cubeWidget.subtractButton.SetActive(false);
							cubeWidget.disabledSubtractButton.SetActive(true);
						}

						cubeWidget.UpdateCountOwnedLabel(cubesInInventory, (int) cubesInCart);
					}
				}
			}
		}
		/// <summary>
		/// Worked example with width 1000, borders of 50, a cell width of 100 and a field spacing
		/// of 20. buttonsInWidth is floor(900/120) = 7. The local spacing is (900-700)/8 = 25, and
		/// the offset is (900-7*125)/2 = 12.5. The column starts at -1, so the first cell lands at
		/// column 0. Rows count downward as negative y.
		/// </summary>
		void RecreateButtons() {
			int buttonsInWidth = GetButtonsInWidth();
			int currentColumn = -1;
			int currentRow = 0;

			// This local spacing hides the field of the same name. The leftover width is split
			// into buttonsInWidth+1 equal gaps.
			float spacing = Screen.width - leftBorder - rightBorder - buttonsInWidth * cubeWidgetSize.x;
			spacing /= buttonsInWidth + 1;

			float offset = Screen.width - leftBorder - rightBorder - buttonsInWidth * (cubeWidgetSize.x + spacing);
			offset /= 2f;

			foreach (var cubeType in cubeList.GetCubeTypeIds()) {
				if (cubeVisibilityChecker.IsAllowed(cubeType, currentCategory.selectedCategory)) {
					if (cubeForgeData.GetCubeRarity(cubeType) != CubeRarity.Undefined) {
						var cubeBehaviour = cubeForgeData.GetCubeDefinition(cubeType);
						
						// Show only cube store cubes
						if(cubeBehaviour == CubeForgeState.StoreCube || cubeBehaviour == CubeForgeState.None) {
							currentColumn++;
							
							if (currentColumn == buttonsInWidth) {
								currentColumn = 0;
								currentRow--;
							}

							var position = new Vector2(currentColumn * (cubeWidgetSize.x + spacing) + offset,
								currentRow * (cubeWidgetSize.y + spacing));
							
							CreateButton(position, (CubeTypeID)cubeType);
						}
					}
				}
			}

			// currentRow is 0 or negative, so the row count is |currentRow|+1, which gives 1 even
			// when no cell was placed.
			UpdateSlider(Math.Abs(currentRow) + 1, spacing);

			_lastResolution.x = Screen.width;
			_lastResolution.y = Screen.height;
		}

		/// <summary>
		/// focusSize is the content height plus half a gap. When it exceeds the clip height, the
		/// clip height is subtracted. For example, 3 rows with a height of 100 and a spacing of 25
		/// give 387.5, which becomes 87.5 with a clip height of 300.
		/// </summary>
		void UpdateSlider(int rows, float spacing) {
			float focusSize = Mathf.Abs(rows) * (cubeWidgetSize.y + spacing);
			focusSize += spacing * 0.5f;
			if (focusSize > _panel.finalClipRegion.w) {
				focusSize -= _panel.finalClipRegion.w;
			}
			_panelMover.panelSize.y = focusSize;
			
			slider.ForceUpdate();
		}

		/// <summary>
		/// Uses the inspector spacing field rather than the spread spacing that RecreateButtons
		/// computes.
		/// </summary>
		int GetButtonsInWidth() {
			float availableWidth = Screen.width - leftBorder - rightBorder;
			int buttonsInWidth = (int)Mathf.Floor(availableWidth / (cubeWidgetSize.x + spacing));

			return buttonsInWidth;
		}

		/// <summary>
		/// Clones the template through the factory, parents it to the panel, resets its scale to
		/// one and sets its local position, then fills the cell from catalog, inventory, cart and
		/// forge data.
		/// </summary>
		void CreateButton(Vector2 position, CubeTypeID type) {
			var cubeData = cubeList.GetCubeTypeData(type);
			var localPosition = new Vector3(position.x, position.y, 0f);

			var cubeWidgetGameObject = gameObjectFactory.Build(cubeWidget);
			cubeWidgetGameObject.transform.parent = panel.transform;
			cubeWidgetGameObject.transform.localScale = Vector3.one;
			cubeWidgetGameObject.transform.localPosition = localPosition;
			cubeWidgetGameObject.name = StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey);
			cubeWidgetGameObject.SetActive(true);

			var cubeCellWidget = cubeWidgetGameObject.GetComponent<CubeCellWidget>();

			if (cubeCellWidget != null) {
				cubeCellWidget.type = type;
				
				// Set cube name
				cubeCellWidget.nameLabel.text = StringTableBase<StringTable>.Instance.GetString(cubeData.nameStrKey);

				uint cubesInInventory = 0;
				if (cubeInventory.HasCube(type)) {
					cubesInInventory = cubeInventory.GetCubeCapacity(type);	
				}
				var cubesInCart = forgeCart.GetCountOf(cubeCellWidget.type);
				cubeCellWidget.UpdateCountOwnedLabel(cubesInInventory, (int) cubesInCart);

				var rarity = cubeForgeData.GetCubeRarity(type);
				
				// Set robits cost
				cubeCellWidget.robitsCostLabel.text = cubeForgeData.GetCubePrice(type).ToString("n0", CultureInfo.InvariantCulture);

				if(cubeForgeData.GetCubeDefinition(type) == CubeForgeState.StoreCube) {
					cubeCellWidget.mainOverlayButton.SetActive(true);
				} else {
					cubeCellWidget.mainOverlayButton.SetActive(false);
				}

				// Set NEW sprite
				if(cubeInventory.GetUnlockedIds().Contains(type.ID)) {
					cubeCellWidget.newCubeSpriteGobj.SetActive(true);
				}

				// set cube texture
				cubeCellWidget.SetBackground(rarity);
					
				string cubeTextureString;
				if(cubeData.cubeData.localiseSprite) {
					cubeTextureString = StringTableBase<StringTable>.Instance.GetString(cubeData.spriteName);
				} else {
					cubeTextureString = cubeData.spriteName;
				}
				cubeCellWidget.cubeSprite.spriteName = cubeTextureString;
				
				if (forgeCart.GetCountOf(type) > 0) {
					cubeCellWidget.subtractButton.SetActive(true);
					cubeCellWidget.disabledSubtractButton.SetActive(false);
				} else {
					cubeCellWidget.subtractButton.SetActive(false);
					cubeCellWidget.disabledSubtractButton.SetActive(true);
				}
			}
		}

		/// <summary>
		/// The template is spared so that it can still be cloned on the next rebuild.
		/// </summary>
		void ClearCubeButtons() {
			foreach (Transform child in panel.transform) {
				if (child.gameObject != cubeWidget) {
					Destroy(child.gameObject);
				}
			}
		}

		/// <summary>
		/// RecreateButtons stores the new size, so each resolution change triggers one rebuild.
		/// </summary>
		void Update() {
			if(_lastResolution.x != Screen.width || _lastResolution.y != Screen.height) {
				UpdateCubeButtons();
			}
		}

		/// <summary>
		/// While the panel is inactive no rebuild happens here. The grid is rebuilt through
		/// OnEnable instead.
		/// </summary>
		void OnSelectedNewCubeCategory(CubeCategory category) {
			if(_panel.gameObject.activeInHierarchy) {
				UpdateCubeButtons();			
			}
		}

		void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
		{
			currentCategory._WeaponSelected		-= OnSelectedNewCubeCategory;
		}
	}
}
