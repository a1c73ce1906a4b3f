/*
 * Shares the game from an Android device and opens its store page for rating. On Awake a banner
 * texture is saved once as a JPEG under the persistent data path. Share later runs a coroutine
 * that builds an Android send intent pointing at that file, adds a message with the store link,
 * and hands it to the current Unity activity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
public class ShareAndRate : MonoBehaviour {

    public Texture2D shareBanner;
    string subject = "Subject text";
    public const string APP_URL = "https://play.google.com/store/apps/details?id=com.taldetra.cosmicsloth&pcampaignid=GPG_shareGame";
    public void Share()
    {
        StartCoroutine(ShareAndroidText());
    }
    void Awake()
    {
        // The file is only written when it is absent, so a changed shareBanner does not replace an
        // image already saved.
        if (!File.Exists(destination))
        {
            byte[] bytes = shareBanner.EncodeToJPG();
            File.WriteAllBytes(destination, bytes);
        }
    }
    string destination {
        get {
            return System.IO.Path.Combine(Application.persistentDataPath, "cosmic_sloth_banner.jpg");
        }
    }
    string GetShareText ()
    {
        // Returns the message, one blank line, then the store link, with each line ended by CRLF.
        return string.Format("{0}\r\n\r\n{1}",
            Local.__("Cosmic Sloth is pretty cool. Check it out on Google Play Games. See if you can beat my score!", false),
                 APP_URL);
    }
    IEnumerator ShareAndroidText()
    {
        yield return new WaitForEndOfFrame();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        // The file URI points at the JPEG that Awake saved.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), GetShareText());
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
        // This second setType replaces text/plain, so the intent goes out as image/jpeg with the
        // text carried in the extras.
        intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
    public void OniOSTextSharingClick()
    {
    }
    public void RateUs()
    {
        // marketURI
        Application.OpenURL("market://details?id=com.taldetra.cosmicsloth");
    }
}
