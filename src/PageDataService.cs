/*
 * Loads page records through a service request once dependencies are injected and caches them by
 * id. Callers can then query a page's index, its localised image name and its instruction text.
 * Work that needs the data can be queued with WhenLoaded, which runs it once the load succeeds.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class PageDataService : IInitialize
{
    [Inject]
    public IServiceRequestFactory ServiceRequestFactory      { private get; set; }

    public List<uint>     GetLoadedKeys()                { return _researchableUnlocks;       }
    void                  OnLoadResearchableUnlockIDList(List<uint> researchableUnlockIdList) { _researchableUnlocks = researchableUnlockIdList; }
   
    /// <summary>
    /// If the data is already loaded, the action runs at once. Otherwise it waits in the multicast
    /// callback and runs when the load answer arrives.
    /// </summary>
    public void WhenLoaded(System.Action invokable)
    {
        if (_isLoaded)
            invokable();
        else
            _loadedCallback += invokable;
    }

    public bool ContainsPage(uint id)
    {
        return _cachedResearchableUnlocks.ContainsKey(id);
    }
    
    public uint GetPageIndex(uint id)
    {
        // The page index is taken from the record's playerCount field.
        return _cachedResearchableUnlocks[id].playerCount;
    }
    
    public void GetPageNames(uint id, out string unlockImageName, out string instructionText)
    {
        var row = _cachedResearchableUnlocks[id];
        // The image key is the row's text plus the image suffix, localised before it is returned.
        unlockImageName = LocalisedStrings.GetInstance().Localise(row.researchableImageText + LocalisationCommon.ImageLocalisationSuffix);
        instructionText = row.instructionText;
    }

    internal PageInfo FindPage(uint unlockID)
    {
        // Unlike the lookups above, an unknown id returns null here instead of indexing the
        // dictionary.
        return _cachedResearchableUnlocks.ContainsKey(unlockID) ? _cachedResearchableUnlocks[unlockID]: null;
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        var request = ServiceRequestFactory.Create<LoadPagesRequest>();
        request.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<uint, PageInfo>>(
                                      (loadedData) =>
                                      {
                                          // Replaces the empty cache that is in place before
                                          // loading, so ContainsPage returns false for every id
                                          // until the load succeeds.
                                          _cachedResearchableUnlocks = (IDictionary<uint, PageInfo>)loadedData;
                                          // The key list is a snapshot and does not follow later
                                          // changes to the cache.
                                          OnLoadResearchableUnlockIDList(new List<uint>(_cachedResearchableUnlocks.Keys));
                                          _isLoaded = true;
                                          // Pending callbacks run once, and the callback is then
                                          // reset so they cannot fire a second time.
                                          _loadedCallback();
                                          _loadedCallback = delegate {};
                                      },
                                      (error) => 
                                      {
                                          // On error the service stays unloaded and queued
                                          // callbacks never run.
                                          ErrorReporter.Log(error);
                                      }));

        request.Execute();
    }

    List<uint> _researchableUnlocks;

    private System.Action _loadedCallback = delegate { };
    private bool _isLoaded;

    /// <summary>
    /// Starts empty so queries made before loading find no pages.
    /// </summary>
    private IDictionary<uint, PageInfo> _cachedResearchableUnlocks = new Dictionary<uint, PageInfo>();
}
