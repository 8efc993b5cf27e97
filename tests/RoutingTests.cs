/*
 * Three requests that share operation code 14 go to the web, social and single-player servers, and
 * each gets its own answer. The test swaps in a server that tells its connections apart by the
 * challenge each one opened with. It runs engine frames until all three requests have answered or
 * one has failed. In finally it resets the connections and restores the current server, the
 * pending region and the signed-in user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// Each request goes over the connection of the server that it is meant for.
[Collection("EngineHost")]
public class RoutingTests
{
    [Fact]
    public void RequestsOfOneCodeGoToTheirOwnServersAndEachGetsItsOwnAnswer()
    {
        // Operation 14 is the web services' account rights, the social server's kick from a
        // platoon and the single-player server's AI robots.
        Servers servers = new Servers();
        PhotonServer previous = PhotonServer.Current;
        // The previous server is kept so that finally can put it back.
        PhotonServer.Current = servers;
        // The three connections are collected so that each can be reset when the test ends.
        ChatService2[] connections = { (ChatService2)GlobalEventBus.Instance().Registry(), (ChatService2)SharedServices.GetInstance().GetService(), (ChatService2)ServiceSingleton.Instance().GetProvider() };
        GlobalState.PendingRegion = null;
        Authentication.User.Initialize("ann", null, "token", false, null);
        try
        {
            ClanFlags? flags = null;
            bool kicked = false;
            Dictionary<string, PlayerRecord> robots = null;
            List<string> failures = new List<string>();
            GetAccountFlagsRequest rights = new GetAccountFlagsRequest();
            rights.SetAnswer(new ServiceAnswer<ClanFlags>(answer => flags = answer, failed => failures.Add("rights")));
            RequestProfileRequest kick = new RequestProfileRequest();
            kick.Inject("bob");
            kick.SetAnswer(new ServiceAnswer(() => kicked = true, failed => failures.Add("kick")));
            LoadPlayersRequest ai = new LoadPlayersRequest();
            ai.SetAnswer(new ServiceAnswer<Dictionary<string, PlayerRecord>>(answer => robots = answer, failed => failures.Add("ai")));

            rights.Execute();
            kick.Execute();
            ai.Execute();
            // At most 20 frames, stopping early once all three have answered or anything has
            // failed.
            for (int frame = 0; frame < 20 && (flags == null || !kicked || robots == null) && failures.Count == 0; frame++)
                EngineHost.RunFrame();

            Assert.Empty(failures);
            // Parameters 10, 11 and 12 of the web answer are true, false and true.
            Assert.Equal(new ClanFlags(true, false, true), flags.Value);
            Assert.True(kicked);
            // The single-player answer holds only the integer 0, which comes back as no robots.
            Assert.Empty(robots);
            // Each server was asked once, the social one with the member to kick.
            Assert.Equal(new[] { "single player", "social", "web" }, servers.asked.Keys);
            Assert.Equal("bob", servers.asked["social"].Parameters[1]);
        }
        finally
        {
            foreach (ChatService2 connection in connections)
                connection.Reset();
            // A few frames run after the resets so that they take effect before the globals are
            // restored.
            for (int frame = 0; frame < 3; frame++)
                EngineHost.RunFrame();
            PhotonServer.Current = previous;
            GlobalState.PendingRegion = null;
            Authentication.User.ClearAuthenticationStatus();
        }
    }

    // The three servers behind one stand-in: the web and single-player connections open with their
    // anti-cheat challenge, the social one authenticates at once.
    sealed class Servers : PhotonServer
    {
        public readonly SortedDictionary<string, OperationRequest> asked = new SortedDictionary<string, OperationRequest>();

        public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            OperationResponse response = new OperationResponse { OperationCode = request.OperationCode, Parameters = new Dictionary<byte, object>() };
            // Opening challenge requests tag their connection, so a later operation 14 on it can
            // be traced to its server. Parameter 12 answers the challenge with three bytes as
            // Base64.
            if (request.OperationCode == 160 || request.OperationCode == 18)
            {
                connection.State = request.OperationCode == 160 ? "web" : "single player";
                response.Parameters[12] = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            }
            else if (request.OperationCode == 14)
            {
                // The social connection sends no challenge and stays untagged, so an untagged
                // connection counts as social.
                string server = (string)connection.State ?? "social";
                asked.Add(server, request);
                if (server == "web")
                {
                    response.Parameters[10] = true;
                    response.Parameters[11] = false;
                    response.Parameters[12] = true;
                }
                else if (server == "single player")
                {
                    MemoryStream players = new MemoryStream();
                    new BinaryWriter(players).Write(0);
                    response.Parameters[10] = players.ToArray();
                }
            }
            return response;
        }
    }
}
