// Stand-in for unity-webview (global WebViewObject): no browser and no network.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    public void Init(Callback cb, bool transparent)
    {
    }

    public void LoadURL(string url)
    {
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
}
