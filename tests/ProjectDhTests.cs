/*
 * Round trips of the counter-table blob and the error packet through their bytes, the match clock,
 * the fusion shield engine, the restoring of default keyboard bindings and the friend list
 * request. Each test builds its objects directly, wires their dependencies through properties or
 * constructors, drives them by ticks, raised events or direct calls, and then checks the state
 * that comes out. The friend list test is in the EngineHost collection because it sets the
 * signed-in user and the session's friend list, which are shared global state. It clears both
 * again in its finally block.
 */
using System.Collections.Generic;
using Rewired;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;
using Xunit;

public class ProjectDhTests
{
    [Fact]
    public void ABonusCounterTableComesBackFromItsBytes()
    {
        // Player 3 gets two counters and player 7 none, so the round trip has to keep an empty
        // inner table as well as a filled one.
        CounterTableBlob sent = new CounterTableBlob();
        sent.SetCounters(new Dictionary<int, Dictionary<uint, uint>>
        {
            { 3, new Dictionary<uint, uint> { { 100u, 4u }, { 250u, 1u } } },
            { 7, new Dictionary<uint, uint>() }
        });

        // Serialize turns the table into bytes, the byte constructor reads them back, and nfv
        // hands out the rebuilt table.
        Dictionary<int, Dictionary<uint, uint>> received = new CounterTableBlob(sent.Serialize()).nfv();

        Assert.Equal(2, received.Count);
        Assert.Equal(4u, received[3][100u]);
        Assert.Equal(1u, received[3][250u]);
        // If player 7's empty table were dropped, indexing received[7] would throw
        // KeyNotFoundException instead of failing this check.
        Assert.Empty(received[7]);
    }

    [Fact]
    public void AServersCustomErrorCarriesItsText()
    {
        // A packet built from free text is serialized and then read back through the byte
        // constructor, the way a receiving client would read it.
        ErrorPacket received = new ErrorPacket(new ErrorPacket("kicked by an admin").Serialize());

        // Because the packet carries the custom-string code, the receiver knows it has to read
        // CustomMessage rather than look up a fixed text.
        Assert.Equal(ErrorCode.STR_ERR_CUSTOM_STRING, received.ErrorCode);
        Assert.Equal("kicked by an admin", received.CustomMessage);
    }

    [Fact]
    public void TheMatchClockCountsOnlyOnceStartedAndTellsItsListeners()
    {
        GameTimeSource clock = new GameTimeSource();
        List<float> heard = new List<float>();
        clock.AddTimeListener(heard.Add);
        // The listener is added and the start value is set while the clock is still stopped.
        clock.SetTime(90f);

        // A tick before StartClock leaves the time at 90 and calls no listener.
        clock.Tick(1f);
        Assert.Equal(90f, clock.ixj());
        Assert.Empty(heard);

        clock.StartClock();
        // Once the clock has started, a 1.5 second tick moves it from 90 to 91.5, and the listener
        // hears that new value once.
        clock.Tick(1.5f);
        Assert.Equal(91.5f, clock.ixj());
        Assert.Equal(new[] { 91.5f }, heard);
    }

    [Fact]
    public void TheServersShieldStatesSwitchATeamBasesShieldOnceTheBaseIsThere()
    {
        IDamageIndicatorEvents shieldEvents = new IDamageIndicatorEvents();
        TargetRegistryService registry = new TargetRegistryService();
        AiTeamService teams = new AiTeamService();
        FusionShieldEngine engine = new FusionShieldEngine { ShieldEvents = shieldEvents, Registry = registry, TeamService = teams };
        ((IInitialize)engine).OnDependenciesInjected();

        // The states arrive before any team base exists. The test expects team 1's base to follow
        // the second entry, where false switches its shield off and true switches it on.
        shieldEvents.Raise(new[] { true, false });

        GameObject teamBase = new GameObject("team base");
        GameObject shield = new GameObject("shield");
        shield.transform.SetParent(teamBase.transform);
        shield.AddComponent<FusionShieldController>();
        // Team 1's base gets target id 11, and its game object is registered under the same id so
        // that the engine can reach the shield controller beneath it.
        registry.RegisterTarget(TargetType.TeamBase, 1, 11);
        teams.RegisterGameObject(TargetType.TeamBase, 11, teamBase);
        // Registering the base does not apply the stored state by itself.
        Assert.True(shield.activeSelf);

        // The first tick after the base exists applies the state that was kept from before, so the
        // shield goes off.
        engine.Tick(0.02f);
        Assert.False(shield.activeSelf);

        // Now that the base is known, a new state takes effect at once, without waiting for a
        // tick.
        shieldEvents.Raise(new[] { false, true });
        Assert.True(shield.activeSelf);
    }

    [Fact]
    public void AnOlderSavedKeyboardLayoutGetsBackTheDefaultBindingsThatItLost()
    {
        // Current version 2 against a saved version of 1 (older) and of 2 (the same).
        foreach (uint savedKeyboards in new[] { 1u, 2u })
        {
            KeyboardMap defaults = new KeyboardMap();
            // The default map binds action 7 to Space.
            defaults.ReplaceOrCreateElementMap(new ElementAssignment { actionId = 7, elementType = ControllerElementType.Button, keyboardKey = KeyCode.Space });
            Player player = new Player(1, "keyboard player", defaults);
            ControllerMap map = player.controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, 0);
            // Built with current version 2 and the saved version for this pass.
            DefaultMapCheck check = new DefaultMapCheck(new SaveDataManager(), 2u, savedKeyboards);

            // The defaults are recorded first, then the binding is deleted to act as a saved
            // layout that lacks it, and only then is the check run.
            check.AddDefault(player, 0, ControllerType.Keyboard);
            map.DeleteElementMap(map.GetElementMapsWithAction(7)[0].id);
            check.SetDefaultIsEnabled(0, ControllerType.Keyboard);

            ActionElementMap[] bound = map.GetElementMapsWithAction(7);
            // With matching versions the layout stays as saved; with an older save the missing
            // Space binding comes back.
            if (savedKeyboards == 2u)
            {
                Assert.Empty(bound);
            }
            else
            {
                Assert.Equal(KeyCode.Space, Assert.Single(bound).keyCode);
            }
        }
    }
}

[Collection("EngineHost")]
public class ProjectDhFriendListTests
{
    [Fact]
    public void TheFriendListAnswersFromTheSessionsFriendsWithoutAskingTheServer()
    {
        // A user has to be signed in for the request. The finally block signs out so that later
        // tests in the collection start with no user.
        Authentication.User.Initialize("ann", null, "token", false, null);
        try
        {
            // The session already holds the friends, so the request can answer from them.
            SessionCache.friends = new List<Friend> { new Friend("ally", FriendInviteStatus.Accepted) };
            FriendListHolder answered = null;
            GetFriendsRequest request = new GetFriendsRequest();
            request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<FriendListHolder>(holder => answered = holder));

            request.Execute();

            // The request completes within Execute, without any engine frame running.
            Assert.True(request.isDone);
            Assert.Equal("ally", Assert.Single(answered.Friends).Name);
        }
        finally
        {
            SessionCache.friends = null;
            Authentication.User.ClearAuthenticationStatus();
        }
    }
}
