/*
 * Fills in the clan season reward screen. Through the injected factory it builds a button, an
 * image and six text labels, all on the same season data. Each component gets its view name and is
 * activated before its data index is set. The image shows data index 2, and the labels use indices
 * 0, 1, 3, 4, 5 and 6, so no index is shared.
 */
using Mothership;
using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

internal sealed class ClanRewardPresenter
{
    [Inject]
    internal GuiComponentFactory ComponentFactory { get; private set; }

    [Inject]
    internal IContainer Container { private get; set; }

    public void BindRewardScreen(ClanSeasonRewardScreenView view, ClanSeasonData data)
    {
        // The button is built with null data, because it only needs a name for click routing.
        PlayerViewEntry entry = this.ComponentFactory.BuildComponent(GUIComponentType.Button, null, view.confirmButton, false);
        entry.component.SetViewName(ClanSeasonRewardScreenComponentNames.CONFIRM_BUTTON_NAME);
        entry.component.Activate();
        entry = this.ComponentFactory.BuildComponent(GUIComponentType.Image, data, view.clanAvatar, false);
        entry.component.SetViewName(ClanSeasonRewardScreenComponentNames.CLAN_AVATAR_NAME);
        entry.component.Activate();
        (entry.component as ImageComponentPresenter).SetImageIndex(2);
        this.BindTextLabel(view.clanSeasonLabel, data, 0, ClanSeasonRewardScreenComponentNames.CLAN_SEASON_LABEL_NAME);
        this.BindTextLabel(view.robitsLabel, data, 3, ClanSeasonRewardScreenComponentNames.ROBITS_REWARD_LABEL_NAME);
        this.BindTextLabel(view.personalSeasonExperienceLabel, data, 4, ClanSeasonRewardScreenComponentNames.PERSONAL_SEASON_EXPERIENCE_LABEL);
        this.BindTextLabel(view.averageSeasonExperienceLabel, data, 5, ClanSeasonRewardScreenComponentNames.AVERAGE_SEASON_EXPERIENCE_LABEL);
        this.BindTextLabel(view.totalSeasonExperienceLabel, data, 6, ClanSeasonRewardScreenComponentNames.TOTAL_SEASON_EXPERIENCE_LABEL);
        this.BindTextLabel(view.clanNameLabel, data, 1, ClanSeasonRewardScreenComponentNames.CLAN_NAME_LABEL_NAME);
    }

    /// <summary>
    /// Builds one text label on the given GameObject, names and activates it, then selects which
    /// field of the season data it shows.
    /// </summary>
    private void BindTextLabel(GameObject target, ClanSeasonData data, int dataIndex, string componentName)
    {
        PlayerViewEntry entry = this.ComponentFactory.BuildComponent(GUIComponentType.TextLabel, data, target, false);
        entry.component.SetViewName(componentName);
        entry.component.Activate();
        (entry.component as TextLabelComponentController).SetDataIndex(dataIndex);
    }
}
