// Stand-in for unity-webview (global WebViewObject): no browser and no network; it keeps the URL and hands test messages to the callback.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    private Callback callback;

    public string Url { get; private set; }

    public void Init(Callback cb, bool transparent)
    {
        callback = cb;
    }

    public void LoadURL(string url)
    {
        Url = url;
    }

    public void EvaluateJS(string js)
    {
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool v)
    {
    }

    // A message from the page, sent by a test.
    public void Receive(string message)
    {
        if (callback != null)
        {
            callback(message);
        }
    }
}
