// Stand-in for the bridge to the phone's store, ads and analytics (not rebuilt): it logs what it is asked,
// and rate() opens the store page, which sends the app to the background as the phone does.
using UnityEngine;
using UnityEngine.SceneManagement;

public class PluginScript
{
    public static readonly PluginScript Instance = new PluginScript();

    public void track(string eventName)
    {
        Debug.Log("track " + eventName);
    }

    public void hidePub(int id)
    {
        Debug.Log("hide ad " + id);
    }

    public void rate()
    {
        Debug.Log("store page opens");
        SceneManager.SendApplicationPause(true);
    }
}
