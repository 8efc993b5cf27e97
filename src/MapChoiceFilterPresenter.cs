/*
 * Fills a map drop-down from an allowed-maps service and keeps its label and availability in step
 * with status messages. Bind stores the view and starts loading the maps. A Refresh message
 * reloads the list, rebuilds the popup items and then fetches the current game session to label
 * its map. SetSelection relabels from the loaded list, SetOwner enables the drop-down only for the
 * matching user, and SubmitSelection sends the chosen key through the view.
 */
using Authentication;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class MapChoiceFilterPresenter
{
    private MapChoiceFilterView view;
    private BrawlInfo mapService;

    [Inject]
    internal IServiceRequestFactory FilterService
    { private get; set; }

    internal void SetView(MapChoiceFilterView filterView)
    {
        this.view = filterView;
    }

    private MapChoiceFilterView GetView()
    {
        return this.view;
    }

    public void Bind(MapChoiceFilterView filterView)
    {
        this.SetView(filterView);
        this.LoadMapChoices();
    }

    public void LoadMapChoices()
    {
        // Each call creates a new service, replacing the one that the later methods read.
        this.mapService = new AllowedMapsService(this.FilterService);
        TaskRunner.Instance.Run(this.mapService.Initialize());
    }

    public void HandleMessage(StatusInfo message)
    {
        StatusInfo.ResultCode code = message.Code();
        // Codes other than these three are ignored.
        switch (code)
        {
            case StatusInfo.ResultCode.Refresh:
                TaskRunner.Instance.Run(new Func<IEnumerator>(this.PopulateChoices));
                break;

            case StatusInfo.ResultCode.SetSelection:
            {

                string text = message.GetDetailText();
                this.ShowSelectedChoice(text);

                break;
            }

            case StatusInfo.ResultCode.SetOwner:
            {

                string text = message.GetDetailText();
                this.UpdateDropDownAvailability(text);

                break;
            }
        }
    }

    private void UpdateDropDownAvailability(string username)
    {
        // Only a user whose name compares equal to the given owner gets an active drop-down.
        if (User.Instance().Username.CompareTo(username) == 0)
        {
            this.GetView().SetDropDownAvailable(true);
        }
        else
        {

            this.GetView().SetDropDownAvailable(false);
        }
    }

    internal void SubmitSelection()
    {
        // Reads the data stored with the selected popup item. PopulateChoices sets that data to
        // the map key, not the display name.
        string text = (string)this.GetView().popupList.data;
        this.GetView().Dispatch(StatusInfo.ResultCode.SelectionMade, text);
    }

    private IEnumerator PopulateChoices()
    {
        // Waits for the service to initialize again before the popup is cleared and refilled.
        yield return this.mapService.Initialize();

        this.GetView().popupList.Clear();

        for (int i = 0; i < this.mapService.GetCount(0); i++)
        {
            StringPair pair = this.mapService.GetData<StringPair>(i, 0);
            string key = pair.First;
            string displayName = pair.Second;

            // Each item shows the display name and carries the key as its data.
            this.GetView().popupList.AddItem(displayName, key);
        }

        yield return this.ApplyCurrentSelection();
    }

    private IEnumerator ApplyCurrentSelection()
    {
        CustomGameSessionRequest fetchRequest = this.FilterService.Create<CustomGameSessionRequest>();
        fetchRequest.ClearCache();
        TaskService<GameSessionSnapshot> fetchTask = new TaskService<GameSessionSnapshot>(fetchRequest);
        yield return fetchTask;

        // If the fetch fails, the label is left as it was.
        if (fetchTask.succeeded)
        {
            RoomInfo data = fetchTask.result.session;

            if (data != null)
            {
                string text = data.properties[StringLookup.Lookup(1458702790)];
                // The loop does not stop at a match, so with duplicate keys the last one sets the
                // label.
                for (int j = 0; j < this.GetView().popupList.items.Count; j++)
                {
                    object obj = ((List<object>)this.GetView().popupList.itemData)[j];
                    string text2 = (string)obj;


                    if (text2.CompareTo(text) == 0)
                    {
                        this.GetView().popupListLabel.text = this.GetView().popupList.items[j];
                    }
                }
            }
            else if (this.GetView().popupList.items.Count > 0)
            {
                // With no session, the first item is shown as the default.
                this.GetView().popupListLabel.text = this.GetView().popupList.items[0];
            }
        }
    }

    private void ShowSelectedChoice(string selectedKey)
    {
        int count = this.mapService.GetCount(0);
        for (int i = 0; i < count; i++)
        {
            StringPair pair = this.mapService.GetData<StringPair>(i, 0);
            var key = pair.First;
            var displayName = pair.Second;

            // The first matching key wins. With no match, the label is unchanged.
            if (key.CompareTo(selectedKey) == 0)
            {
                this.GetView().popupListLabel.text = displayName;
                return;
            }
        }
    }
}
