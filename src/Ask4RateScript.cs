/*
 * Shows a rate-the-app prompt: on start it reports to analytics whether it opened on the Home
 * level or in game and puts the app name into its text, and its button handlers report each choice
 * and close the prompt. The never toggle and a Yes click feed Globals.Instance.showAsk4Rate, which
 * Close and OnApplicationPause write before the prompt object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ask4RateScript : MonoBehaviour {

    public enum enumAskButton { Yes, No, NeverAgain, Close, None };

    public Text AskText;
    public Toggle never;

    private bool clicked_yes = false;

	// Use this for initialization
	void Start () {
	    if (Application.loadedLevelName == "Home")
        {
            CommonAnalytics.ShowAsk4RateHome();
        }
        else
        {
            CommonAnalytics.ShowAsk4RateIngame();
        }
        AskText.text = AskText.text.Replace("%1s", TextManager.translate["app_name"]).ToUpper();
        // The second Replace catches a placeholder already written as %1S; both passes leave the
        // text upper-cased.
        AskText.text = AskText.text.Replace("%1S", TextManager.translate["app_name"]).ToUpper();
    }

    public void YesClicked()
    {
        CommonAnalytics.Ask4RateYes();
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, () => 
        {
            PluginScript.Instance.rate();
        }, 0f);
        // Set after the rate call is queued so that OnApplicationPause can close the prompt once
        // the app is paused.
        clicked_yes = true;
    }

    public void NoClicked()
    {
        CommonAnalytics.Ask4RateNo();
        Close();
    }

    public void CloseCliked()
    {
        CommonAnalytics.Ask4RateClose();
        Close();
    }

    public void NeverAgainClicked()
    {
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, 0f);
    }

    public void Close()
    {
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_clic, 0f);
        // This can only clear the flag: a ticked toggle turns it off, and an unticked one keeps
        // its stored value.
        Globals.Instance.showAsk4Rate.val = !never.isOn && Globals.Instance.showAsk4Rate.val;
        Destroy(this.gameObject);
    }

    void DestroyThis()
    {
        Destroy(this.gameObject);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if(clicked_yes)
        {
            Globals.Instance.showAsk4Rate.val = false;
            Close();
        }
    }
}
