/*
 * Plays a promo-code reward sequence. ShowWithRewards turns a dictionary of hex cube ids and
 * amounts into an ordered step list and asks the navigator to show the screen. GetSyncState shows
 * the view, starts at step 0 and plays it. Each animation's completion callback advances to the
 * next step. After the last step the list is cleared and the collect button appears. The view
 * comes from SetAwardedScreen and is dropped on framework destruction, and the remaining HUD
 * members return fixed layout values.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class PromoCodeAwardPresenter : IHudState, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, IComponent
{
    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.PromoCodeItemsAwardedScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsFirstHudVisible()
    {
        {
            return true;
        }
    }

    public bool IsSecondHudVisible()
    {
        {
            return false;
        }
    }

    public void SetOwner(bool active)
    {
    }

    public bool IsThirdHudVisible()
    {
        {
            return false;
        }
    }

    public ScreenLayer GetScreenLayer()
    {
        {
            return ScreenLayer.Default;
        }
    }

    [Inject]
    internal ScreenNavigator ScreenService { private get; set; }
    [Inject]
    internal CubeCatalog CubeCatalog { private get; set; }
    [Inject]
    internal ICubeLootTable RarityCatalog { private get; set; }

    /// <summary>
    /// GetSyncState, IsOwner and the playback methods use this without a null check.
    /// </summary>
    public PromoCodeItemsAwardedScreen awardedScreen;



    public bool HasAwardedScreen()
    {
        return awardedScreen != null;
    }

    public void SetAwardedScreen(PromoCodeItemsAwardedScreen view)
    {
        awardedScreen = view;
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        awardedScreen = null;
    }

    private enum AwardStepKind
    {
        Screen,
        Cube,
        Separator
    }

    /// <summary>
    /// Screen and Separator steps are played from Kind alone. The cube fields copied onto a
    /// separator are not read by PlayNextAnimation.
    /// </summary>
    private struct AwardStep
    {
        public AwardStepKind Kind;
        public string CubeKey;
        public uint Amount;
        public CubeTypeData CubeData;
        public Loot.CubeRarity Rarity;
        public string SpriteName;
    }

    /// <summary>
    /// New steps are appended, and the list is only cleared when playback reaches its end.
    /// </summary>
    private List<AwardStep> _promoCodeItemsAwardedList = new List<AwardStep>();

    private int promoCodeItemsAwardedIndex;

    public void ShowWithRewards(Dictionary<string, object> dataFields)
    {
        PopulatePromoCodeItemsAwardedList(dataFields);
        ScreenService.ShowScreen(GuiScreens.PromoCodeItemsAwardedScreen);
    }

    private void PopulatePromoCodeItemsAwardedList(Dictionary<string, object> dataFields)
    {
        // The screen step comes first, so its animation precedes every cube.
        _promoCodeItemsAwardedList.Add(new AwardStep { Kind = AwardStepKind.Screen });
        int ctr = 0;
        foreach (KeyValuePair<string, object> cubeTypeId in dataFields)
        {
            uint id = 0;
            try
            {
                // Keys are parsed as hex: "1A" gives 26. On failure an error is logged and a
                // dialog shown, but the loop goes on with id 0.
                id = uint.Parse(cubeTypeId.Key, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            catch (Exception)
            {
                Logger.LogError(
                    StringTableBase<StringTable>.Instance.GetString(Utility.StringTable.Generic.ERROR_UNKNOWN_SUBTITLE),
                    StringTableBase<StringTable>.Instance.GetString(Utility.StringTable.Generic.NET_MESSAGE_UNIMPLEMENTED),
                    null, null);
                ErrorReporter.pdg(new DialogOptions(
                        StringTableBase<StringTable>.Instance.GetString(Utility.StringTable.Generic.ERROR_UNKNOWN_SUBTITLE),
                        StringTableBase<StringTable>.Instance.GetString(Utility.StringTable.Generic.NET_MESSAGE_UNIMPLEMENTED)),
                    null, true);
            }

            CubeTypeID cubeID = new CubeTypeID(id);
            CubeTypeData cubeType = CubeCatalog.GetCubeTypeData(cubeID);

            // Without loot-chance data, every cube is shown as Rare.
            Loot.CubeRarity cubeRarity = RarityCatalog.HasLootChance() ? RarityCatalog.GetCubeRarity(cubeID)
                : Loot.CubeRarity.Rare;

            string cubeSpriteName = cubeType.cubeData.localiseSprite ? StringTableBase<StringTable>.Instance.GetString(cubeType.spriteName) : cubeType.spriteName;

            _promoCodeItemsAwardedList.Add(
                new AwardStep
                {
                    Kind = AwardStepKind.Cube,
                    CubeKey = cubeTypeId.Key,
                    Amount = Convert.ToUInt32(cubeTypeId.Value),
                    CubeData = cubeType,
                    Rarity = cubeRarity,
                    SpriteName = cubeSpriteName
                }
            );
            // Separators only go between cubes: three entries give Screen, C, S, C, S, C.
            if ( ctr < dataFields.Count -1)
            {
                _promoCodeItemsAwardedList.Add(
                                new AwardStep
                                {
                                    Kind = AwardStepKind.Separator,
                                    CubeKey = cubeTypeId.Key,
                                    Amount = Convert.ToUInt32(cubeTypeId.Value),
                                    CubeData = cubeType,
                                    Rarity = cubeRarity,
                                    SpriteName = cubeSpriteName
                                });
            }
            ctr++;
        }

        Utility.Console.Log("promoCodeItemsAwardedList Count: " + promoCodeItemsAwardedIndex);
    }

    /// <summary>
    /// Needs a filled list; with an empty one, indexing step 0 throws ArgumentOutOfRangeException.
    /// </summary>
    public ScreenResult GetSyncState()
    {
        awardedScreen.Show();
        promoCodeItemsAwardedIndex = 0;
        PlayNextAnimation();
        return ScreenResult.Success;
    }

    public bool IsOwner()
    {
        return awardedScreen.Hide();
    }

    public bool IsSynced()
    {
        return awardedScreen != null && awardedScreen.IsActive();
    }

    public void CloseScreen()
    {
        ScreenService.HideCurrentScreen(true);
    }

    /// <summary>
    /// Every kind passes the same completion callback, which chains the steps.
    /// </summary>
    void PlayNextAnimation()
    {
        switch (_promoCodeItemsAwardedList[promoCodeItemsAwardedIndex].Kind)
        {
            case AwardStepKind.Cube:
                awardedScreen.PlayCubeAppearAnimation(
                    _promoCodeItemsAwardedList[promoCodeItemsAwardedIndex].CubeData,
                    _promoCodeItemsAwardedList[promoCodeItemsAwardedIndex].Rarity,
                    _promoCodeItemsAwardedList[promoCodeItemsAwardedIndex].SpriteName,
                    _promoCodeItemsAwardedList[promoCodeItemsAwardedIndex].Amount,
                    OnCubeAnimationAppearFinished
                );
                break;

            case AwardStepKind.Separator:
                awardedScreen.PlayCubeDisappearAnimation(
                    OnCubeAnimationAppearFinished
                );
                break;

            case AwardStepKind.Screen:
                awardedScreen.PlayScreenAppearAnimation(
                    OnCubeAnimationAppearFinished
                );
                break;
        }
    }

    void OnCubeAnimationAppearFinished()
    {
        promoCodeItemsAwardedIndex++;

        // Resetting here lets the next ShowWithRewards start from a fresh list.
        if (promoCodeItemsAwardedIndex == _promoCodeItemsAwardedList.Count)
        {
            _promoCodeItemsAwardedList.Clear();
            promoCodeItemsAwardedIndex = 0;
            OnAllAnimationsFinished();
        }
        else
        {
            PlayNextAnimation();
        }
    }

    void OnAllAnimationsFinished()
    {
        awardedScreen.ShowCollectButton();
    }
}
