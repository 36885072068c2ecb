/*
 * Opens store pages and an Android share sheet for this app. Start reads the bundle identifier and
 * company name. The rate, more-apps and share handlers then build the target address for whichever
 * store is chosen in Store.
 */
using UnityEngine;

public class RateMe : MonoBehaviour {

    public string privacyPolicy;
    string bundleIdentifier;
    string emailSubject;
    string channelName;

    //To determine the current running game store
    public enum SelectStore { Google_Play, Amazon_Store, App_Store };

    //Class Object for creating its instance
    public static RateMe instance;

    //To determine the current running game store
    public SelectStore Store;


    /// <summary>
    /// Sets the static instance in Awake, so other scripts can reach it before any Start runs.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    //On play Start
    void Start()
    {
        // Start fills these; every store address below is built from them, so the handlers rely on
        // Start having run.
        bundleIdentifier = Application.identifier;
        channelName = Application.companyName;
    }

    //On Rate Our App Button Clicked
    public void OnButton_Rate()
    {
        if (Store == SelectStore.Google_Play)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier);
        }
    }

    //On More Apps Button clicked
    public void OnButton_MoreApps()
    {
        // Spaces become + so a multi-word company name fits the developer page query; the field
        // itself is overwritten, and repeated calls leave it unchanged.
        channelName = channelName.Replace(" ", "+");

        if (Store == SelectStore.Google_Play)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=" + channelName);
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier + "&showAll=1");
        }


    }

    //On Share Button Clicked
    public void OnButton_Share()
    {
        string productName = Application.productName;
        string shareLink = string.Empty;

        if (Store == SelectStore.Google_Play)
        {
            shareLink = "https://play.google.com/store/apps/details?id=" + bundleIdentifier;
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            shareLink = "http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier;
        }

        // Builds an Android ACTION_SEND intent of plain text, with the product name as subject and
        // the store link as text, and starts it from Unity's current activity; these Android Java
        // classes only work in an Android build.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), productName);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareLink);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    //On Privacy Policy Button Clicked
    public void PrivacyPolicy()
    {
        // Opens whatever address is set on privacyPolicy in the inspector.
        Application.OpenURL(privacyPolicy);
    }
}
