// Stand-in for the Google Analytics plug-in (analytics is not rebuilt): it keeps the session state.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public bool sessionOpen;

    public void StartSession()
    {
        sessionOpen = true;
        Debug.Log("Analytics session started");
    }

    public void StopSession()
    {
        sessionOpen = false;
        Debug.Log("Analytics session stopped");
    }
}
