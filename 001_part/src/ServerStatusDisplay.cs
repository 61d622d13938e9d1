/*
 * Holds start-up on an optional SteamManager check and a server status fetch, and shows progress
 * on a TextMesh. BeginFetch clears the finished flag and starts the coroutine, and callers poll
 * IsFetchFinished. The coroutine waits for the login check and retries the web request every 1.5 s
 * until it gets a 200 response. It then parses the JSON into ServerInfo, shows its message, and
 * sets the flag only once the event is active and Space is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ServerStatusDisplay : MonoBehaviour
{
    private static ServerStatusDisplay _instance = null;

    public TextMesh statusText;

    public bool RequireSteamLogin = true;
    public bool FetchFromServer = true;

    private bool isCheckRequestCompleted = false;

    /// <summary>
    /// JsonUtility matches these public fields to JSON keys by name; LogSimpleServerDataJson prints
    /// the expected shape.
    /// </summary>
    private class ServerInfo {
        public bool IsActive;
        public string ActiveMessage;
        public string InactiveMessage;
    }

    private const string SIMPLE_SERVER_DATA_URL = "https://status.example/event_status.json";

    public static ServerStatusDisplay GetInstance()
    {
        return _instance;
    }

    public bool IsFetchFinished()
    {
        return isCheckRequestCompleted;
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            Application.OpenURL(StringDecoder.DecodeUrl(""));
        }
    }

    public void BeginFetch()
    {
        // A coroutine runs synchronously up to its first yield, so with both switches off the flag
        // is already true again when BeginFetch returns.
        isCheckRequestCompleted = false;
        StartCoroutine(CheckIsCurrentEventIsActiveCorutine());
    }

    IEnumerator CheckIsCurrentEventIsActiveCorutine()
    {
        if (RequireSteamLogin == true)
        {
            // The check is polled once per frame, and the status text is rewritten each time until
            // the check passes.
            while (SteamManager.CheckSteamServersRequestStatus() == false)
            {
                statusText.text = StringDecoder.Decode("JHRlYW0gRXJyb3I=");
                yield return null;
            }
        }

        if (FetchFromServer == true)
        {
            string simpleServerDataRequestJson;

            while (true)
            {
                UnityWebRequest simpleServerDataRequest = UnityWebRequest.Get(StringDecoder.Decode(""));

                UnityWebRequestAsyncOperation simpleServerDataAsyncOperation = simpleServerDataRequest.SendWebRequest();

                statusText.text = StringDecoder.Decode("JGVuZGluZyBSZXF1ZXN0Li4uIA==");

                // The coroutine yields one frame at a time until the request completes.
                while (simpleServerDataAsyncOperation.isDone == false)
                {
                    yield return null;
                }

                // Network errors, HTTP errors and other non-200 codes each dispose the request,
                // wait 1.5 s and loop with a new request. Only a 200 response leaves the loop.
                if (simpleServerDataRequest.isNetworkError == true)
                {
                    simpleServerDataRequest.Dispose();
                    statusText.text = StringDecoder.Decode("");

                    yield return new WaitForSeconds(1.5f);
                }
                else if (simpleServerDataRequest.isHttpError == true)
                {
                    statusText.text = StringDecoder.Decode("") + simpleServerDataRequest.responseCode;
                    simpleServerDataRequest.Dispose();

                    yield return new WaitForSeconds(1.5f);
                }
                else if (simpleServerDataRequest.responseCode == 200)
                {
                    // The body is read before Dispose, which frees the download handler.
                    simpleServerDataRequestJson = simpleServerDataRequest.downloadHandler.text;
                    simpleServerDataRequest.Dispose();
                    break;
                }
                else
                {
                    statusText.text = StringDecoder.Decode("") + simpleServerDataRequest.responseCode;
                    simpleServerDataRequest.Dispose();

                    yield return new WaitForSeconds(1.5f);
                }
            }

            ServerInfo simpleServerData = JsonUtility.FromJson<ServerInfo>(simpleServerDataRequestJson);

            // If parsing gives null, the coroutine idles forever and the finished flag is never
            // set.
            if (simpleServerData == null)
            {
                statusText.text = StringDecoder.Decode("Error on loading Json");

                while (true)
                {
                    yield return null;
                }
            }
            else
            {
                statusText.text = (simpleServerData.IsActive == true) ? simpleServerData.ActiveMessage : simpleServerData.InactiveMessage;

                // IsActive comes from the single fetch and is never fetched again, so an inactive
                // event never gets past this point. An active one continues on the first frame
                // Space is pressed.
                do
                {
                    yield return null;
                }
                while (simpleServerData.IsActive == false || Input.GetKeyDown(KeyCode.Space) == false);

                simpleServerData = null;
            }
        }

        isCheckRequestCompleted = true;
    }

    [ContextMenu("LogSimpleServerDataJson")]
    private void LogSimpleServerDataJson()
    {
        // Pretty-prints a default instance, showing the key names and value types the server JSON
        // must use.
        Debug.Log(JsonUtility.ToJson(new ServerInfo(), true));
    }
}
