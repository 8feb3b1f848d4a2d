// Stand-in for the TalkingData game analytics SDK (TalkingDataGA): no analytics service is
// reached; each event is logged.
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnEvent(string actionId)
    {
        Debug.Log("TalkingDataGA.OnEvent " + actionId);
    }
}
