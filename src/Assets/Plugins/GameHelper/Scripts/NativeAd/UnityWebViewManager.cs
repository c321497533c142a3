/*
 * Hosts an in-game web page in a WebViewObject sized to a fixed 602:957 portrait panel, leaving
 * room for an ad strip above or below. Start creates the hidden view and its margins. Show loads
 * Url and, on some platforms, injects a window.Unity.call bridge; messages from the page come back
 * through ActionFromWeb as JSON. A close message hides the view, and a click message also opens a
 * Google Play listing with referrer parameters; both run Close, which blanks the page and fires
 * CloseAction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnityWebViewManager : MonoBehaviour
{

    public static UnityWebViewManager Instance;
    public const string Url = "https://ads.example/android/index.html?color=ffffff";
    public static System.Action CloseAction;

    public WebViewObject webViewObject;

    // Use this for initialization
    protected void Start()
    {
        Instance = this;

        GameObject webViewGameObject = new GameObject();
        webViewGameObject.name = "UnityWebView";
        webViewObject = webViewGameObject.AddComponent<WebViewObject>();

        // Every message the page posts is routed to ActionFromWeb.
        webViewObject.Init(msg =>
        {
            ActionFromWeb(msg);
        }, true);
        webViewObject.SetMargins(20, 50, 20, 50);

        // Uses screen height minus the ad strip; AdHeight is a float, so this is not integer
        // division.
        float screenRate = (Screen.height - AdHeight) / Screen.width; //当前屏幕高宽比
        float resRate = 957 / 602.0f; //需要显示的界面高宽比

        float lw = 0;
        float rw = 0;
        float lh = 0;
        float rh = 0;
        float width = 602;
        float height = 957;
        // A screen taller than the panel's ratio is width-limited: at 1080x1920 with AdHeight 80,
        // 1840/1080 ≈ 1.70 > 1.59, so width 972, height ≈ 1545, side margins 54, top ≈ 147 and
        // bottom ≈ 147 + 80 = 227.
        if (screenRate > resRate)//以横宽为基础
        {
            width = Screen.width * 0.9f;
            height = width * resRate;
            lw = (Screen.width - width) * 0.5f;
            rw = (Screen.width - width) * 0.5f;
            lh = (Screen.height - AdHeight - height) * 0.5f;
            rh = (Screen.height - AdHeight - height) * 0.5f;
            if (AdIsBottom)
                rh += AdHeight;
            else
                lh += AdHeight;
        }
        else//以纵高为基础
        {
            // Otherwise it is height-limited: at 1080x1600, 1520/1080 ≈ 1.41, so height 1368,
            // width ≈ 861, side margins ≈ 110, top 76, and bottom 156 when the ad is at the
            // bottom.
            height = (Screen.height - AdHeight) * 0.9f;
            width = height * (1 / resRate);
            lw = (Screen.width - width) * 0.5f;
            rw = (Screen.width - width) * 0.5f;
            lh = (Screen.height - AdHeight - height) * 0.5f;
            rh = (Screen.height - AdHeight - height) * 0.5f;
            if (AdIsBottom)
                rh += AdHeight;
            else
                lh += AdHeight;
        }

        // Convert.ToInt32 rounds to the nearest integer; the view stays hidden until Show.
        webViewObject.SetMargins(Convert.ToInt32(lw), Convert.ToInt32(lh), Convert.ToInt32(rw), Convert.ToInt32(rh));
        webViewObject.SetVisibility(false);
    }

    //Anid: 搭載者固有識別ID 広告ネットワークMediaNetworkから発行された搭載者に対して一意なID
    //utm_source: アプリを広告したメディアの名称（想定値：MediaNetwork）
    //utm_medium: アプリを広告したメディアの種類（想定値：affiliate）
    //utm_term: 値に"dsp"の文字列を含んでいるときはDSPから配信された広告、それ以外はDSPを介さない広告と判断する
    //utm_content: どの広告かを指定する文字列情報（メディア、ネットワークごとに一意となる広告識別番号）
    //utm_campaign: 値に"thankyou"が含まれていれば、ADFURIKUN経由から発見したんじゃね
    //扱い方としてはContentが広告ID、Campaignが広告主IDと同等
    public static bool AdIsBottom = true;
    /// <summary>
    /// Read only in Start, so AdIsBottom and AdHeight must be set before this component starts.
    /// </summary>
    public static float AdHeight = 80;
    public void ActionFromWeb(string msg)
    {
        // Single quotes become double quotes so the page can send JSON written with single quotes;
        // a message that is not a JSON object leaves dict null.
        var dict = MiniJSON.Json.Deserialize(msg.Replace("'", "\"")) as Dictionary<string, object>;
        if (dict.ContainsKey("close"))
        {
            Close();
        }
        else
        {
            if (dict.ContainsKey("click"))
            {
                // The view is closed before the fields are read, so it is already closed if a
                // missing key throws KeyNotFoundException.
                Close();

                string click = dict["click"].ToString();
                string packageId = dict["packageId"].ToString();
                string utmSource = dict["utmSource"].ToString();
                string utmMedium = dict["utmMedium"].ToString();
                string utmTerm = dict["utmTerm"].ToString();
                string utmContent = dict["utmContent"].ToString();
                string utmCampaign = dict["utmCampaign"].ToString();
                string anid = dict["anid"].ToString();
                string url = string.Empty;

                // Referrer parts are joined with %3D and %26, the encoded '=' and '&', so they
                // travel as one referrer value to the store listing.
                url = "https://play.google.com/store/apps/details?id=" + packageId + "&referrer=utm_source%3D" + utmSource + "%26utm_medium%3D" + utmMedium + "%26utm_term%3D" + utmTerm + "%26utm_content%3D" + utmContent + "%26utm_campaign%3D" + utmCampaign + "%26anid%3D" + anid;

                if (!string.IsNullOrEmpty(url))
                {
                    Application.OpenURL(url);
                }
            }
        }
    }

    /// <summary>
    /// Makes the view visible, then loads Url only on the listed platforms; on any other platform
    /// it is shown without loading a page.
    /// </summary>
    public void Show()
    {
        webViewObject.SetVisibility(true);

        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                {
                    webViewObject.LoadURL(Url);
                    // Outside Android, defines window.Unity.call on page load; it sends a message
                    // by briefly inserting an iframe whose src is a 'unity:' URL.
                    if (Application.platform != RuntimePlatform.Android)
                    {
                        webViewObject.EvaluateJS(
                            @"window.addEventListener('load', function() {" +
                            @"	window.Unity = {" +
                            @"		call:function(msg) {" +
                            @"			var iframe = document.createElement('IFRAME');" +
                            @"			iframe.setAttribute('src', 'unity:' + msg);" +
                            @"			document.documentElement.appendChild(iframe);" +
                            @"			iframe.parentNode.removeChild(iframe);" +
                            @"			iframe = null;" +
                            @"		}" +
                            @"	}}, false);");
                    }
                    break;
                }
            // Web players escape spaces in the URL and bridge through the parent page's
            // unityWebView.sendMessage to WebViewObject.
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                {
                    webViewObject.LoadURL(Url.Replace(" ", "%20"));
                    webViewObject.EvaluateJS(
                        "parent.$(function() {" +
                        @"	window.Unity = {" +
                        @"		call:function(msg) {" +
                        @"			parent.unityWebView.sendMessage('WebViewObject', msg)" +
                        @"		}" +
                        @"	};});");
                    break;
                }
        }
    }

    /// <summary>
    /// Loading about:blank unloads the page after hiding it; CloseAction is a static hook shared by
    /// all instances.
    /// </summary>
    public void Close()
    {
        webViewObject.SetVisibility(false);
        webViewObject.LoadURL("about:blank");
        if (CloseAction != null)
        {
            CloseAction();
        }
    }
}
