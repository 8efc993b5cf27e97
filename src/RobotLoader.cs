/*
 * Fetches robot data through an injected request, keeping a loading message up while it waits,
 * then parses the JSON result message into a dictionary and runs the startup routine with it.
 */
using System.Collections;
using System.Collections.Generic;
using RoboCraft.MiniJSON;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class RobotLoader
{
    [Inject]
    IServiceRequestFactory requestFactory { get; set; }
    [Inject]
    GameStartupTask startupTask { get; set; }
    [Inject]
    LoadingScreenController loadingScreen { get; set; }
    [Inject]
    ITimestampListener timestampListener { get; set; }
    [Inject]
    AppConfig appConfig { get; set; }

    public IEnumerator LoadRobots()
    {
        RobotRequest request = requestFactory.Create<RobotRequest>();
        TaskService<PromotionResponse> robotTask = new TaskService<PromotionResponse>(request);

        yield return new TaskWaitSequence(robotTask, ShowLoading, HideLoading).GetEnumerator();

        if (robotTask.succeeded)
        {
            PromotionResponse response = robotTask.result;
            // A failed task or a nonzero result code ends the coroutine without starting up.
            if ((int)response.ResultCode == 0)
            {
                Dictionary<string, object> robotData = Json.Deserialize(response.ResultMessage) as Dictionary<string, object>;
                yield return startupTask.CreateStartupRoutine(robotData, () => { });
            }
        }
    }

    void ShowLoading()
    {
        // Show and Hide use the same looked-up string, so the hide matches the message that was
        // shown.
        loadingScreen.Show(StringLookup.Lookup(1458807218), false);
    }

    void HideLoading()
    {
        loadingScreen.Hide(StringLookup.Lookup(1458807218));
    }
}
