/*
 * Contract for sending a string body to a URL with success and optional error callbacks.
 */
using System;

public interface IApiRequestHandler
{
    void SendRequestAsync(string url, string jsonToSend, Action<string> success, Action<string> error = null);
}
