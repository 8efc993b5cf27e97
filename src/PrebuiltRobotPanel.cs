using Svelto.Command;
using Svelto.ServiceLayer;
using Svelto.IoC;
using Mothership;
using Services.Prebuilt.Load;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;
using Utility;
using Svelto.Tasks;
using Services.Prebuilt.Models;
using System.Collections;

sealed class PrebuiltRobotPanel
{
    #region Service Injection

    /// <summary>
    /// Injected commands to run on demand
    /// </summary>
    [Inject]
    ICommandFactory commandFactory
    {
        get; set;
    }

    /// <summary>
    /// Service request to get our prebuilt robots
    /// </summary>
    [Inject]
    IServiceRequestFactory serviceRequestFactory
    {
        get; set;
    }

    /// <summary>
    /// Shows/hides the loading icon
    /// </summary>
    [Inject]
    LoadingScreenController guiManager
    {
        get; set;
    }

    /// <summary>
    /// Builds and colours the robot on display
    /// </summary>
    [Inject]
    CubeBuildController cubeBuilder
    {
        get; set;
    }

    #endregion //Service Injection

    #region Logic Fields

    MothershipPropActivator _prebuiltRobotSpot;

    PrebuiltRobotView _prebuiltOptionsView;

    /// <summary>
    /// A collection of our selected prebuilt robot ids
    /// </summary>
    FasterList<string> _optionsIds = new FasterList<string>();

    /// <summary>
    /// Dictionary of dictionaries storing prebuilt robot options by their robot class and category
    /// </summary>
    Dictionary<string, Dictionary<string, FasterList
        <Mothership.PrebuiltRobotOption>>> _prebuiltOptionsByClass = new Dictionary
        <string, Dictionary<string, FasterList<Mothership.PrebuiltRobotOption>>>();

    #endregion //Logic Fields

    #region Loading

    /// <summary>
    /// Coroutine to retrieve all our prebuilt robot data and build the default robot
    /// </summary>
    public IEnumerator LoadRobotsRoutine()
    {
        // Robots are keyed by RobotId here, while the loop reads the dictionary key separately; a
        // repeated RobotId throws on Add.
        Dictionary<string, RobotPartEntry> _prebuiltRobots = new 
            Dictionary<string, RobotPartEntry>();

        FasterList<string> _orderedPrebuiltRobotKeys = new FasterList<string>();
 
        IRefreshable service = serviceRequestFactory.
            Create<IRefreshable>();
        TaskService<PrebuiltRobotsDependency> dependencyCheck = new
            TaskService<PrebuiltRobotsDependency>(service);
        yield return dependencyCheck;

        //Success
        if (dependencyCheck.succeeded)
        {
            //Pull all our full details from the service
            //response
            foreach (var prebuiltRobotData in dependencyCheck.result.prebuiltRobotsById)
            {
                RobotPartData singleData = prebuiltRobotData.Value;

                RobotPartEntry entry = new RobotPartEntry(prebuiltRobotData.Key, singleData);

                //Set up our machine model
                entry.Model = new MachineModel(singleData.Data);

                //Overwrite the colours from the colour only
                entry.Model.ApplyCubeStates(singleData.ColourData);

                //Add this prebuilt robot to our structure
                _prebuiltRobots.Add(singleData.RobotId, entry);
            }
        }

        //Failed
        else
        {
            ErrorReporter.pdf
                (dependencyCheck.behaviour);
        }

        // Read even when the dependency check failed, so the result must still be non-null on
        // failure.
        Dictionary<string, FasterList<RobotPartData>> robotsByClass =
            dependencyCheck.result.prebuiltRobotsByClass;

        List<string> addedCategoryKeys = new List<string>();

        //Take one robot per category from the first class as the default selection
        foreach (KeyValuePair<string, FasterList<RobotPartData>>
            pair in robotsByClass)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                RobotPartData thisRobotPartData = pair.Value[i];
                string RobotCategoryKey = thisRobotPartData.CategoryStrKey;

                if (!addedCategoryKeys.Contains(RobotCategoryKey))
                {
                    _orderedPrebuiltRobotKeys.Add(thisRobotPartData.RobotId);
                    addedCategoryKeys.Add(RobotCategoryKey);
                }
            }

            break;
        }

        // Must run before SetVisible, which looks up the selected class in the dictionary filled
        // here.
        BuildOptions(robotsByClass);

        // Building waits until the option data is in place.
        yield return cubeBuilder.InitializeRoutine(_prebuiltRobots,
            _orderedPrebuiltRobotKeys);
    }

    #endregion //Loading

    #region Logic

    /// <summary>
    /// Shows the menu and our main robot model
    /// </summary>
    /// <param name="show">If to display this menu</param>
    public void SetVisible(bool show)
    {
        //If we're showing the main menu then trigger our prebuilt builder to come on screen first
        if (show)
        {
            // The builder is activated before the options are reset and re-sorted so the robot is
            // on screen first.
            _prebuiltRobotSpot.ActivatePrebuiltRobotBuilder();

            //Make sure the ui is reset
            _prebuiltOptionsView.ClassContainer.ResetOptions();

            //Make sure the content is correctly sorted
            UpdateOptionsData();   
        }

        // The builder session is turned on or off with the panel, including when hiding.
        cubeBuilder.SetSessionActive(show);

        _prebuiltOptionsView.Show(show);
    }

    /// <summary>
    /// Shows our default loading icon
    /// </summary>
    /// <param name="show">If to display the icon</param>
    public void SetLoading(bool show)
    {
        if (show)
        {
            guiManager.Show
                (StringLookup.Lookup(1458722732), StringTableBase<StringTable>.Instance.
                GetString(StringLookup.Lookup(1458722704)), _prebuiltOptionsView.loadingIconPosition, false);
        }
        else
        {
            guiManager.Hide(StringLookup.Lookup(1458722732));
        }
    }

    public bool IsVisible()
    {
        return _prebuiltOptionsView.gameObject.activeSelf;
    }

    public void SetPropActivator(MothershipPropActivator propActivator)
    {
        _prebuiltRobotSpot = propActivator;
    }

    public void SetRobotView(PrebuiltRobotView robotView)
    {
        _prebuiltOptionsView = robotView;
    }

    public void SetColours(ColorSchemeData[] colours)
    {
        _prebuiltOptionsView.ShowColors(colours);
    }

    /// <summary>
    /// Processes only the option which is clicked by the player
    /// </summary>
    /// <param name="changedOption">Our user selected PrebuiltRobotOption</param>
    public void OnOptionSelected(Mothership.PrebuiltRobotOption changedOption)
    {
        // Changing class refreshes the categories before their current picks are read.
        if(changedOption.optionType == PrebuiltRobotType.RobotClass)
        {
            UpdateOptionsData();
        }

        _optionsIds.Clear();

        // One id is taken per category view, in view order, so the robot is rebuilt from the
        // current pick in each.
        foreach (PrebuiltRobotOptionView catOption in _prebuiltOptionsView.CategoriesContainer)
        {
            _optionsIds.Add(catOption.selectedOption.id);
        }

        //Rebuild the robot from the selected parts
        cubeBuilder.StartLoadingCubes(_optionsIds);
    }

    /// <summary>
    /// Recieves event button type and acts on it
    /// </summary>
    /// <param name="button">Event ButtonType enum</param>
    public void HandleButton(ButtonType button)
    {
        if (button == ButtonType.NextRandomColor)
        {
            cubeBuilder.ApplyCubeColors();
            // New colours are applied first, then the displayed cubes are recoloured with them.
            cubeBuilder.RecolorCubes();
        }
        else if (button == ButtonType.CreateRobot)
        {
            //Callback to execute next command for the creation of a robot
            commandFactory.Build<SyncTaskCommand>().
                Inject(cubeBuilder.GetCubeRegistry()).
                Execute();
        }
    }

    #endregion //Logic

    #region Utility

    /// <summary>
    /// Creates the class options and the category options of each class
    /// </summary>
    void BuildOptions(Dictionary<string, FasterList<RobotPartData>> robotsByClass)
    {
        FasterList<Mothership.PrebuiltRobotOption> classOptions = new FasterList
            <Mothership.PrebuiltRobotOption>();

        //Create class containers for each class
        foreach (KeyValuePair<string, FasterList<RobotPartData>>
            pair in robotsByClass)
        {
            string className = pair.Key;

            classOptions.Add(new Mothership.PrebuiltRobotOption(className));

            _prebuiltOptionsByClass.Add(className,
                new Dictionary<string, FasterList<Mothership.PrebuiltRobotOption>>());

            //Go through all the prebuilt robots for this class
            //and add their category string keys to the list
            for (int i = 0; i < pair.Value.Count; i++)
            {
                RobotPartData thisRobotPartData = pair.Value[i];
                string RobotCategoryKey = thisRobotPartData.CategoryStrKey;

                //If this class doesn't already contain this category string key
                //then add it
                if (!_prebuiltOptionsByClass[className].ContainsKey(RobotCategoryKey))
                {
                    _prebuiltOptionsByClass[className].Add(RobotCategoryKey,
                        new FasterList<Mothership.PrebuiltRobotOption>());
                }

                //Add this options string key, name str key to this class category
                _prebuiltOptionsByClass[className][RobotCategoryKey].Add
                    (new Mothership.PrebuiltRobotOption(thisRobotPartData.RobotId,
                    thisRobotPartData.NameStrKey));
            }
        }

        //This includes the class containers and option containers
        _prebuiltOptionsView.ClassContainer.SetOptions(classOptions);
    }

    /// <summary>
    /// Updates the category options for the selected class
    /// </summary>
    void UpdateOptionsData()
    {
        Dictionary<string, FasterList<Mothership.PrebuiltRobotOption>>
            newCategoryOptions = _prebuiltOptionsByClass[
            _prebuiltOptionsView.ClassContainer.selectedOption.strKey];

        //Update the Category Option Containers
        int categoryIterator = 0;    

        // Fills category views in dictionary order; a class with more categories than views runs
        // past the end of CategoriesContainer.
        foreach (KeyValuePair<string, FasterList<Mothership.PrebuiltRobotOption>>
            newOptions in newCategoryOptions)
        {
            PrebuiltRobotOptionView categoryOptionView =
                _prebuiltOptionsView.CategoriesContainer[categoryIterator++];

            categoryOptionView.SetOptions(newOptions.Value);
        }
    }

    #endregion //Utility
}
