/*
 * Sends a POST request built from two text fields and shows the outcome in one of two labels. The
 * URL and body are read from the inputs and handed to the request handler, and its success or
 * error callback writes the reply text into the matching label.
 */
using System;
using TMPro;
using UnityEngine;

public class APITester : MonoBehaviour
{
    public TMP_InputField url;
    public TMP_InputField dataToSend;
    public TextMeshProUGUI successResponse;
    public TextMeshProUGUI failedResponse;
    private IApiRequestHandler apiRequestHandler;

    private void Start()
    {
        apiRequestHandler = new ApiRequestHandler();
    }

    [ContextMenu("SendRequest")]
    public void SendRquest()
    {
        try
        {
            // A blank or whitespace-only URL is reported in the failure label, and no request is
            // started.
            if (string.IsNullOrWhiteSpace(url.text))
            {
                OnFailedResponse("Please enter URL");
                return;
            }

            apiRequestHandler.SendRequestAsync(url.text, dataToSend.text, OnSuccessResponse, OnFailedResponse);
        }
        catch (Exception e)
        {
            OnFailedResponse(e.ToString());
        }
    }

    public void OnSuccessResponse(string data)
    {
        if (successResponse)
        {
            successResponse.text = data;
        }
    }

    public void OnFailedResponse(string data)
    {
        if (failedResponse)
        {
            failedResponse.text = data;
        }
    }
}
