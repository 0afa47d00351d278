/*
 * Posts a JSON body to a URL and reports the reply through callbacks. SendRequestAsync starts the
 * work and keeps its task so IsCompleted can be polled. The body is checked for content, parsed as
 * a JSON object and stripped of null-valued properties, then packed with the callbacks into
 * RequestData and sent with UnityWebRequest.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;

public class ApiRequestHandler : MonoBehaviour, IApiRequestHandler
{
    private Task process;

    /// <summary>
    /// Reflects only the most recent request, since each call replaces process; it is true before
    /// any request has been made.
    /// </summary>
    public bool IsCompleted
    {
        get
        {
            return process == null || process.IsCompleted;
        }
    }

    public void SendRequestAsync(string url, string jsonToSend, Action<string> success, Action<string> error = null)
    {
        process = SendRequestAsyncInternal(url, jsonToSend, success, error);
    }

    private async Task SendRequestAsyncInternal(string url, string jsonToSend, Action<string> success, Action<string> error)
    {
        if (string.IsNullOrWhiteSpace(jsonToSend))
        {
            Debug.LogWarning("JSON data is empty.");
            error?.Invoke("Empty JSON");
            return;
        }

        // RemoveNullValues returns null when parsing fails, for example when the text is a JSON
        // array rather than an object.
        string json = RemoveNullValues(jsonToSend);
        if (json == null)
        {
            error?.Invoke("Invalid JSON: the body must be a JSON object");
            return;
        }

        RequestData requestData = new RequestData(url, json, success, error);
        await PostRequestAsync(requestData);
    }

    private async Task PostRequestAsync(RequestData requestData)
    {
        var bodyRaw = Encoding.UTF8.GetBytes(requestData.Json);
        var request = new UnityWebRequest(requestData.url, "POST");
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        var asyncOp = request.SendWebRequest();

        // Yields until the operation reports done, so the caller's frame is not blocked while the
        // request is in flight.
        while (!asyncOp.isDone)
            await Task.Yield();

        if (request.result == UnityWebRequest.Result.Success)
            requestData.Success?.Invoke(request.downloadHandler.text);
        else
        {
            Debug.LogError($"Request failed: {request.error}");
            // The error callback gets the response body, or the error message when there is no
            // body, as on network failures.
            requestData.Error?.Invoke(string.IsNullOrEmpty(request.downloadHandler.text) ? request.error : request.downloadHandler.text);
        }

        // Disposed only after the callbacks have read the download handler's text.
        request.Dispose();
    }

    private string RemoveNullValues(string jsonToSend)
    {
        try
        {
            var jsonObject = JsonConvert.DeserializeObject<JObject>(jsonToSend);
            RemoveNullValuesFromJObject(jsonObject);
            return JsonConvert.SerializeObject(jsonObject);
        }
        catch (JsonException e)
        {
            Debug.LogError($"Failed to parse JSON: {e.Message}");
            return null;
        }
    }

    private void RemoveNullValuesFromJObject(JObject jsonObject)
    {
        // The properties are copied to a list first, because removing one while enumerating the
        // live collection would break the enumeration. Example:
        // {"a":null,"b":{"c":null,"d":1},"e":[null]} becomes {"b":{"d":1},"e":[null]}, since
        // arrays are not descended into.
        foreach (var property in jsonObject.Properties().ToList())
        {
            if (property.Value.Type == JTokenType.Null)
            {
                property.Remove();
            }
            else if (property.Value.Type == JTokenType.Object)
            {
                RemoveNullValuesFromJObject((JObject)property.Value);
            }
        }
    }
}

/// <summary>
/// Carries the URL, the cleaned JSON and both callbacks from validation into the POST step.
/// </summary>
public class RequestData
{
    public string Json { get; }
    public string url { get; }
    public Action<string> Success { get; }
    public Action<string> Error { get; }

    public RequestData(string _url, string json, Action<string> success, Action<string> error)
    {
        Json = json;
        Success = success;
        Error = error;
        url = _url;
    }
}
