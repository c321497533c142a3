/*
 * Drives a full-screen native-ad panel: on Start it stretches itself over its parent, slides the
 * bg child up into place, hides the close buttons and takes over the result delegates of the
 * ADFbNative on the same GameObject. Ad results then decide which layout and buttons show, and
 * closing destroys the whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using GameHelper;

public class ADFbNativeFull : MonoBehaviour
{
    Transform btn_close;
    Transform btn_close_small;
    Transform btn_frash;
    Transform bg_FbNative;
    ADFbNative adFbNative;
    Image mask;
    Text noadshow;
    string key;

    // Use this for initialization
    void Start()
    {
        RectTransform rt = GetComponent<RectTransform>();
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);

        transform.localScale = Vector3.one;
        
        Transform bg = transform.Find("bg");
        bg_FbNative = bg.Find("bg1");

        float posY = bg.localPosition.y;
        bg.localPosition = new Vector3(0, -800);
        // Starts 800 units below and eases back to its authored Y over 0.6 s with overshoot;
        // SetUpdate(true) keeps the tween running when Time.timeScale is 0.
        bg.DOLocalMoveY(posY, 0.6f).SetEase(Ease.OutBack).SetUpdate(true);
		
        btn_frash = bg.Find("btn_frash");
        btn_close_small = bg.Find("bg1/mask/btn_close1");
        btn_close_small.gameObject.SetActive(false);
        btn_close = bg.Find("btn_close");
        btn_close.gameObject.SetActive(false);
      

        adFbNative = GetComponent<ADFbNative>();
        adFbNative.NativeSuccessed = NativeSuccessed;
        adFbNative.NativeFailed = NativeFailed;
    }

    

    void NativeFailed(NativeType nativeType, string error)
    {
        bg_FbNative.gameObject.SetActive(true);
        btn_close.gameObject.SetActive(true);
        btn_frash.gameObject.SetActive(false);
    }
    void NativeSuccessed(NativeType nativeType)
    {
        // AdMob draws its own view, so the Facebook layout bg1 is hidden; the close button is
        // offered for AdMob results and failures, not for a Facebook load.
        if (nativeType == NativeType.Admob)
        {
            bg_FbNative.gameObject.SetActive(false);
            btn_close.gameObject.SetActive(true);
            btn_frash.gameObject.SetActive(false);
        }
        else
        {
            bg_FbNative.gameObject.SetActive(true);
        }
    }
    bool BackKeyPressed(string key)
    {
        OnClick(0);

        return false;
    }

    public void OnClick(int i)
    {
        //Close
        if (i == 0)
        {
            Destroy(gameObject);
        }
    }
}
