using System.Collections;
using UnityEngine;

public delegate void ScoreoidCallback(bool success, string result, string error);

/// <summary>
/// Sends requests to the score server: the name-value pairs are posted as a form to serverUrl + method.
/// </summary>
public class ScoreoidManager : SingletonMonoBehaviour<ScoreoidManager>
{
    public string serverUrl;

    public void SendRequest(string method, ScoreoidCallback callback, params string[] nameValuePairs)
    {
        WWWForm form = new WWWForm();
        for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
        {
            form.AddField(nameValuePairs[i], nameValuePairs[i + 1]);
        }
        StartCoroutine(WaitForResponse(new WWW(serverUrl + method, form), callback));
    }

    /// <summary>
    /// A request succeeds when the transport had no error and the reply is not an error document.
    /// </summary>
    private IEnumerator WaitForResponse(WWW www, ScoreoidCallback callback)
    {
        yield return www;

        bool success = string.IsNullOrEmpty(www.error) && !www.text.TrimStart().StartsWith("<error");
        if (!success)
        {
            Debug.LogWarning("Scoreoid request failed: " + (www.error ?? www.text));
        }
        callback(success, www.text, www.error ?? (success ? null : www.text));
    }
}
