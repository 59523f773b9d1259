/*
 * Sends GET or POST requests through WWW on a throwaway GameObject. A coroutine polls each request
 * every frame with a timeout, wraps the outcome in an HTTPResponse for the callback, then destroys
 * the GameObject, so each instance serves one request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class HTTPRequest : MonoBehaviour
{
    public int TIME_OUT = 10;
    /// <summary>
    /// When true, the request is built and returned but no coroutine runs, so the callback never
    /// fires and the GameObject stays alive.
    /// </summary>
    public bool TEST = false;

    public System.Action FailAction = null;

    public static HTTPRequest CreateRequest()
    {
        return new GameObject("HTTPRequest").AddComponent<HTTPRequest>();
    }

    public WWW POST(string url, byte[] data, System.Action<HTTPResponse> callback = null)
    {
        return POST(url, data, null, callback);
    }

    public WWW POST(string url, byte[] data, Dictionary<string, string> headers, System.Action<HTTPResponse> callback = null)
    {
        WWW www = null;

        // A null body makes a plain GET; headers are only sent when a body is present.
        if (data != null)
        {
            if (headers != null)
            {
                www = new WWW(url, data, headers);
            }
            else
            {
                www = new WWW(url, data);
            }
        }
        else
        {
            www = new WWW(url);
        }

        if (!TEST)
        {
            StartCoroutine(WaitForRequest(www, callback));
        }

        return www;
    }

    public WWW Get(string url, System.Action<HTTPResponse> callback = null)
    {
        return POST(url, null, null, callback);
    }

    public IEnumerator WaitForRequest(WWW www, System.Action<HTTPResponse> callback = null)
    {
        // The timer adds up frame times, so TIME_OUT is in seconds of game time; with 10, a
        // request still pending after about 10 seconds is abandoned.
        float timer = 0;
        bool failed = false;

        while (!www.isDone)
        {
            if (timer > TIME_OUT)
            {
                failed = true;
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }

        HTTPResponse resp = null;

        if (!failed && www.error == null)
        {
            resp = new HTTPResponse(HttpSTATUS.OK, www.text);
        }
        else
        {
            resp = new HTTPResponse(HttpSTATUS.ClientError, www.error);
        }

        if (callback != null)
        {
            callback(resp);
        }

        Destroy(this.gameObject);
        yield break;
    }

    HttpSTATUS ParseStatus(string status)
    {
        int code = int.Parse(status.Split(' ')[1]);
        if (code >= 500)
        {
            return HttpSTATUS.ServerError;
        }
        else if (code >= 400)
        {
            return HttpSTATUS.ClientError;
        }
        else
        {
            return HttpSTATUS.OK;
        }
    }
}

public class HTTPResponse
{
    public HttpSTATUS status;
    public string message;

    public HTTPResponse(HttpSTATUS status, string message)
    {
        this.status = status;
        this.message = message;
    }
}
