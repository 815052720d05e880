// Stand-in for the analytics service (not rebuilt): each event is logged by name.
using UnityEngine;

public static class CommonAnalytics
{
    public static void ShowAsk4RateHome() { Debug.Log("ShowAsk4RateHome"); }
    public static void ShowAsk4RateIngame() { Debug.Log("ShowAsk4RateIngame"); }
    public static void Ask4RateYes() { Debug.Log("Ask4RateYes"); }
    public static void Ask4RateNo() { Debug.Log("Ask4RateNo"); }
    public static void Ask4RateClose() { Debug.Log("Ask4RateClose"); }
}
