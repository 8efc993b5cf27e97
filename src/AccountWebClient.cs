/*
 * Sends account requests for the signed-in user through Unity's WWW and turns each reply into one
 * of two callbacks. StartAccountRequest wraps a single value in a JSON object and starts a Svelto
 * task routine that runs SendWebRequest. When the download finishes, HandleResponse reads a status
 * code, first from a response header through ParseStatusCode and then, if present, from an
 * envelope in the JSON body. It maps that code to onSuccess or to a specific exception passed to
 * onError. Both the URL and the auth header read the current user from Authentication.User.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Services.Users;
using RoboCraft.MiniJSON;
using UnityEngine;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;

internal sealed class AccountWebClient
{
    public ITaskRoutine StartAccountRequest(string value, Action<Dictionary<string, object>> onSuccess, Action<Exception> onError)
    {
        // One exception instance is created per request and reused for every generic failure, so
        // onError can receive the same object from different branches.
        Exception failure = new Exception(StringLookup.Lookup(1458736741));
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[StringLookup.Lookup(1458737595)] = value;

        ITaskRoutine routine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumeratorProvider(
            delegate()
            {
                return SendWebRequest(string.Format(StringLookup.Lookup(1458736790), Authentication.User.Instance().Username), parameters,
                    delegate(WWW wwwObj)
                    {
                        HandleResponse(onSuccess, onError, wwwObj, failure);
                    });
            });
        // The routine is started here, so callers receive a routine that is already running.
        routine.Start();
        return routine;
    }

    public IEnumerator<WWWEnumerator> SendWebRequest(string path, Dictionary<string, object> payload, Action<WWW> onComplete)
    {
        string baseUrl;
        // If the base URL key is not registered, the method only logs and ends, so onComplete
        // never runs and neither callback of StartAccountRequest fires.
        if (ValueRegistry.TryResolve<string>(StringLookup.Lookup(1458736884), out baseUrl))
        {
            WWW www;
            // With a payload, WWW is given a body and so sends a POST carrying the JSON content
            // and the auth token header; without one it sends a GET to the same URL.
            if (payload != null)
            {
                byte[] body = Encoding.ASCII.GetBytes(Json.Serialize(payload));
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add(StringLookup.Lookup(1458736866), StringLookup.Lookup(1458736855));
                headers.Add(StringLookup.Lookup(1458736700), string.Format(StringLookup.Lookup(1458736672), Authentication.User.Instance().AuthToken));
                www = new WWW(baseUrl + path, body, headers);
            }
            else
            {
                www = new WWW(baseUrl + path);
            }
            // The routine pauses here until the WWW download completes, and only then does
            // onComplete receive the finished object.
            yield return new WWWEnumerator(www, -1f);
            onComplete(www);
        }
        else
        {
            Logger.LogError(StringLookup.Lookup(1458736660), StringLookup.Lookup(1458736767), null, null);
        }
    }

    /// <summary>
    /// Returns the number matched by the pattern as a status code; when nothing matches it returns
    /// HttpStatusCode.Unused (306), which HandleResponse treats as an unexpected status.
    /// </summary>
    private static HttpStatusCode ParseStatusCode(string statusLine)
    {
        Match match = Regex.Match(statusLine, StringLookup.Lookup(1458737580));
        if (match.Success)
        {
            return (HttpStatusCode)Convert.ToInt32(match.Groups[0].Value);
        }
        return HttpStatusCode.Unused;
    }

    private static void HandleResponse(Action<Dictionary<string, object>> onSuccess, Action<Exception> onError, WWW www, Exception failure)
    {
        // Without this header no status can be read, so the whole response is reported as a
        // generic failure.
        if (www.responseHeaders.ContainsKey(StringLookup.Lookup(1458737562)))
        {
            HttpStatusCode status = ParseStatusCode(www.responseHeaders[StringLookup.Lookup(1458737562)]);
            Dictionary<string, object> data = Json.Deserialize(Encoding.UTF8.GetString(www.bytes)) as Dictionary<string, object>;
            // When the body is a JSON object holding both envelope keys, the status inside the
            // body overrides the header and data becomes the inner object; e.g. header 200 with
            // body status 409 ends in DuplicateEmailAddressException.
            if (data != null && data.ContainsKey(StringLookup.Lookup(1458737545)) && data.ContainsKey(StringLookup.Lookup(1458737656)))
            {
                status = (HttpStatusCode)Convert.ToInt32(data[StringLookup.Lookup(1458737545)]);
                data = data[StringLookup.Lookup(1458737656)] as Dictionary<string, object>;
                // An envelope whose inner value isn't a JSON object is reported as a generic
                // failure.
                if (data == null)
                {
                    Logger.LogError(StringLookup.Lookup(1458736660), StringLookup.Lookup(1458737641) + status, null, null);
                    onError(failure);
                    return;
                }
            }
            // On 200 without an envelope, data is the whole parsed body, which is null if the body
            // isn't a JSON object.
            if (status == HttpStatusCode.OK)
            {
                onSuccess(data);
            }
            else if (status == HttpStatusCode.Conflict)
            {
                onError(new DuplicateEmailAddressException());
            }
            else if (status == HttpStatusCode.BadRequest)
            {
                onError(new EmailAddressNotValidException());
            }
            else if (status == HttpStatusCode.Forbidden)
            {
                onError(new TooManyConfirmationCodesException());
            }
            else
            {
                Logger.LogError(StringLookup.Lookup(1458736660), StringLookup.Lookup(1458737608) + www.responseHeaders[StringLookup.Lookup(1458737562)], null, null);
                onError(failure);
            }
        }
        else
        {
            Logger.LogError(StringLookup.Lookup(1458736660), StringLookup.Lookup(1458737433) + www.responseHeaders, null, null);
            onError(failure);
        }
    }
}
