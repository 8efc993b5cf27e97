/*
 * Connects every label of a battle experience view to one entry of an experience statistics
 * provider, then passes the same provider to the level sub-view's presenter. BindLabel builds a
 * text label component over the label object through the injected factory, activates it, and
 * points it at one entry of the provider. The experience type is used as the index that selects
 * that entry. GuiFactory must be injected before PopulateExperienceView runs, because each
 * BindLabel call goes through it.
 */
using Robocraft.GUI;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal sealed class BattleExperienceBinder
{
    [Inject]
    internal GuiComponentFactory GuiFactory
    { get { return guiFactory; } private set { guiFactory = value; } }

    public void PopulateExperienceView(Mothership.GUI.BattleExperienceView view, XpStatsProvider stats)
    {
        BindLabel(view.battleExperienceLabel, stats, ExperienceType.BATTLE_XP);
        BindLabel(view.partyBonusLabel, stats, ExperienceType.PARTY_XP);
        BindLabel(view.masteryBonusLabel, stats, ExperienceType.MASTERY_XP);
        BindLabel(view.leagueBonusLabel, stats, ExperienceType.LEAGUE_XP);
        BindLabel(view.premiumExperienceLabel, stats, ExperienceType.PREMIUM_XP);
        BindLabel(view.totalLabel, stats, ExperienceType.TOTAL_GAINED_XP);
        BindLabel(view.partyBonusCaptionLabel, stats, ExperienceType.PARTY_XP_CAPTION);
        BindLabel(view.premiumExperienceCaptionLabel, stats, ExperienceType.PREMIUM_XP_CAPTION);
        BindLabel(view.leagueBonusCaptionLabel, stats, ExperienceType.LEAGUE_XP_CAPTION);
        BindLabel(view.masteryBonusCaptionLabel, stats, ExperienceType.MASTERY_XP_CAPTION);
        BindLabel(view.seasonExperienceLabel, stats, ExperienceType.SEASON_XP);
        BindLabel(view.clanAverageExperienceLabel, stats, ExperienceType.CLAN_AVERAGE_XP);
        BindLabel(view.clanTotalExperienceLabel, stats, ExperienceType.CLAN_TOTAL_XP);
        BindLabel(view.clanRobitsLabel, stats, ExperienceType.CLAN_ROBITS);
        // GetComponentInChildren returns null when no BattleExperienceLevelView is under the view,
        // so the presenter access on the next line needs that child to exist.
        Mothership.GUI.BattleExperienceLevelView levelView = view.GetComponentInChildren<Mothership.GUI.BattleExperienceLevelView>();
        levelView.presenter.SetLevelData(stats);
    }

    private void BindLabel(GameObject labelObject, XpStatsProvider stats, ExperienceType type)
    {
        // The cast below assumes the TextLabel type produces a TextLabelComponentController; any
        // other component type would throw InvalidCastException.
        PlayerViewEntry entry = GuiFactory.BuildComponent(GUIComponentType.TextLabel, stats, labelObject, false);
        TextLabelComponentController controller = (TextLabelComponentController)entry.component;
        controller.Activate();
        // The enum's integer value becomes the data index, so the order of ExperienceType members
        // decides which stat each label reads.
        controller.SetDataIndex((int)type);
    }

    private GuiComponentFactory guiFactory;
}
