/*
 * Full-screen panel shown when the mouse is tapped. It either offers a coin reward, which is
 * recorded in PlayerData for MouseScript to credit, or shows a native ad. While open it freezes
 * game time and sets GameConfig.IsMousePanelShown, and destroying the panel restores both. While
 * the ad loads, a spinner turns, and the failure path runs after about five seconds without a
 * reply.
 */
using System;
using Assets.Scripts.Data;

using DG.Tweening;

using UnityEngine;
using GameHelper;

using UnityEngine.UI;

public class MousePanel : MonoBehaviour
{
    private Transform bg;
    private Transform ad;
    private Transform loading;

    private Text lb_count;

    void Start()
    {
        // Stretches the panel to fill its parent, whatever the prefab layout.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        RectTransform rtf = GetComponent<RectTransform>();
        rtf.offsetMin = new Vector2(0, 0);
        rtf.offsetMax = new Vector2(0, 0);

        bg = transform.Find("bg");
        ad = transform.Find("ad");
        loading = transform.Find("loading");
        loading.gameObject.SetActive(false);

        int mouseType = 0;
        int rand = UnityEngine.Random.Range(0, 100);
        int mouseReward = 0;
        // With no mouse coins counted yet, a 10-coin reward is chosen.
        if (PlayerData.Instance.MouseCoinCount == 0)
        {
            if (rand < 100)
            {
                mouseType = 1;
                mouseReward = 10;
            }
        }
        else
        {
            // On the first show of a new day the counter restarts at 1. Each reward increments it,
            // so up to six 5-coin rewards, each at a 20 percent chance, can follow that day.
            if (PlayerData.Instance.MouseShowTime.Date != DateTime.Now.Date)
            {
                PlayerData.Instance.MouseCoinCount = 1;
                PlayerData.Instance.MouseShowTime = DateTime.Now;
            }
            if (PlayerData.Instance.MouseCoinCount <= 6 && rand < 20)
            {
                mouseType = 1;
                mouseReward = 5;
            }

        }

        native_ad = GetComponent<ADFbNative>();
        if (mouseType != 0)
        {
            native_ad.enabled = false;
            isDelay = false;
            bg.gameObject.SetActive(true);
            bg.localPosition = new Vector3(0f, -800f, 0f);
            // SetUpdate(true) runs the slide-in on unscaled time, because the panel sets timeScale
            // to 0 below.
            bg.DOLocalMoveY(0f, 0.6f).SetEase(Ease.InOutBack).SetUpdate(true);
            lb_count = bg.Find("lb_count").GetComponent<Text>();
            lb_count.text = "x" + mouseReward.ToString();

            Image im_reward = bg.Find("im_reward").GetComponent<Image>();
            // Range with int bounds excludes the upper bound, so the sprite is mouse_1 or mouse_2.
            im_reward.sprite = Resources.Load<Sprite>(string.Format("Textures/Mouse/mouse_{0}", UnityEngine.Random.Range(1, 3)));
            im_reward.SetNativeSize();

            // The reward is only recorded here; MouseScript adds it to Coins the next time it sees
            // GameConfig.CheckMouse set.
            PlayerData.Instance.MouseCount = mouseReward;
            if (mouseType == 1)
            {
                PlayerData.Instance.MouseType = "0";
                PlayerData.Instance.MouseCoinCount++;
            }
        }
        else
        {
            native_ad.enabled = true;
            ad.gameObject.SetActive(true);
            ad.localPosition = new Vector3(0, -800f, 0f);
            // Starts the wait that Update abandons after five seconds.
            isDelay = true;
            delayFail = 0;
            loading.gameObject.SetActive(true);
            native_ad.NativeSuccessed = NativeSuccessed;
            native_ad.NativeFailed = NativeFailed;
        }

        // Pauses scaled time for the whole game until OnDestroy restores it.
        Time.timeScale = 0f;
        GameConfig.IsMousePanelShown = true;
    }

    private float delayFail;
    private bool isDelay;

    private ADFbNative native_ad;

    /// <summary>
    /// Stops the wait and the spinner. A "request" failure asks the ad component to show its error
    /// view before the ad panel slides in.
    /// </summary>
    private void NativeFailed(NativeType nativeType, string msg)
    {
        isDelay = false;
        loading.gameObject.SetActive(false);
        if (msg == "request")
        {
            native_ad.ForceShowError(nativeType);
        }
        ad.DOLocalMoveY(0f, 0.6f).SetEase(Ease.InOutBack).SetUpdate(true);
    }

    private void NativeSuccessed(NativeType nativeType)
    {
        isDelay = false;
        loading.gameObject.SetActive(false);
        // Only the Facebook type slides the ad panel in; an Admob success just hides the spinner.
        if (nativeType == NativeType.Facebook)
        {
            ad.DOLocalMoveY(0f, 0.6f).SetEase(Ease.InOutBack).SetUpdate(true);
        }
        else if (nativeType == NativeType.Admob)
        {

        }
    }

    /// <summary>
    /// Closing while the reward view is up sets CheckMouse, so the recorded reward is still
    /// credited.
    /// </summary>
    public void BackKeyPressed()
    {
        if (bg.gameObject.activeSelf)
        {
            GameConfig.CheckMouse = true;
        }
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        Time.timeScale = 1f;
        GameConfig.IsMousePanelShown = false;
    }

    float ro_z = 0;
    void Update()
    {
        if (loading.gameObject.activeSelf)
        {
            loading.rotation = Quaternion.AngleAxis(ro_z, Vector3.forward);
            ro_z -= 3.0f;
        }
        if (isDelay)
        {
            // Time.deltaTime is zero while timeScale is 0, so the wait is accumulated through
            // Init.UnscaleDeltaTime.
            delayFail += Init.UnscaleDeltaTime(0.05f);
            if (delayFail >= 5f)
            {
                NativeFailed(NativeType.Facebook, "request");
                delayFail = 0;
            }
        }
    }

    /// <summary>
    /// Index 0 closes without setting CheckMouse. Index 1 closes and sets it, so MouseScript
    /// credits the recorded reward.
    /// </summary>
    public void OnClick(int index)
    {
        switch (index)
        {
            case 0:
                Destroy(gameObject);
                break;
            case 1:
                GameConfig.CheckMouse = true;
                Destroy(gameObject);
                break;
        }
    }
}
