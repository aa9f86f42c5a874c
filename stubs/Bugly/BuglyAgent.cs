// Stand-in for the Bugly crash-reporting SDK's API (global static class BuglyAgent): calls are written to the log;
// no report is sent.
using UnityEngine;

public static class BuglyAgent
{
    public static void InitWithAppId(string appId) => Debug.Log("BuglyAgent.InitWithAppId " + appId);

    public static void EnableExceptionHandler() => Debug.Log("BuglyAgent.EnableExceptionHandler");
}
