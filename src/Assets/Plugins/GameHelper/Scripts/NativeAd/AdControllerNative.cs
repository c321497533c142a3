/*
 * Shows a native ad panel only after ADFbNative reports success, and destroys the panel on failure
 * or close. Start hides the panel through its CanvasGroup and subscribes to the ADFbNative events.
 * NativeSuccessed reveals the panel once; when the title is estimated to be too wide, it also sets
 * up a title that Update scrolls back and forth.
 */
using AudienceNetwork;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class AdControllerNative : MonoBehaviour
{
    /// <summary>
    /// True from Start until the panel loads or is closed.
    /// </summary>
    public bool IsRequesting;
    private CanvasGroup cvsGroup;
    private ADFbNative adFbNative;

    private Transform btn_close;                    // 关闭按钮
    private Text title;                             // 标题
    private RectTransform rect_title;               // 标题RectTransform
    private const float title_width_default = 360f;

    private string key;                             // 公共类key值
    private float move_time;                        // 标题移动时间
    private float delay_time;                       // 标题停留事件
    private bool isstay;                            // 是否结束移动的判断
    private bool isloadad;                          // 是否请求成功
    private bool isbannershow;

    void Start()
    {
        cvsGroup = GetComponent<CanvasGroup>();
        // Hidden and non-interactive until NativeSuccessed, so the panel can't be clicked before
        // an ad is there.
        cvsGroup.alpha = 0;
        cvsGroup.interactable = false;
        cvsGroup.blocksRaycasts = false;

        adFbNative = GetComponent<ADFbNative>();
        adFbNative.NativeSuccessed += NativeSuccessed;
        adFbNative.NativeFailed += NativeFailed;

        btn_close = transform.Find("btn_close");
        btn_close.gameObject.SetActive(true);

        title = transform.Find("title_bg/cover_title/title").GetComponent<Text>();
        rect_title = title.GetComponent<RectTransform>();       

        IsRequesting = true;   
    }

    private bool BackKeyPressed(string key)
    {
        OnClick(0);
        return false;
    }

    //////////////////////////////事件//////////////////////////////////


    public void OnClick(int i)
    {
        switch (i)
        {
            case 0:
                IsRequesting = false;
                // Destroys the whole GameObject, including the ADFbNative component on it.
                Destroy(this.gameObject);
                break;
            case 1:
                break;
        }
    }

    private void NativeFailed(NativeType nativeType, string error)
    {
        OnClick(0);
    }

    private void NativeSuccessed(NativeType nativeType)
    {
        // Only the first success is handled; later success events return here.
        if (isloadad)
            return;
        IsRequesting = false;
        isloadad = true;

        cvsGroup.alpha = 1;
        cvsGroup.interactable = true;
        cvsGroup.blocksRaycasts = true;
        // Estimates the width at 20 per character plus 60. A 20-character title gives 460, over
        // the 360 default, so it scrolls: with a current width of 360, move_time is 460 / 360 *
        // 2.5 ≈ 3.2 s and x is shifted by 460 / 2 - 360 / 2 = 50.
        float length = title.text.Length * 20 + 60;
        if (length > title_width_default)
        {
            var width = rect_title.sizeDelta.x;
            move_time = length / width * 2.5f;
            rect_title.sizeDelta = new Vector2(length, rect_title.sizeDelta.y);
            rect_title.localPosition = new Vector3(length / 2 - width / 2, rect_title.localPosition.y);
            delay_time = 0;
            isstay = true;        
        }
    }   

    void Update()
    {
        if(isstay)
        {
            // Pause time builds through GameHelper.Init.UnscaleDeltaTime(0.05f). After 0.5 s the
            // title tweens to its mirrored x (50 to -50, then back), and the completion handler
            // restarts the pause.
            delay_time += GameHelper.Init.UnscaleDeltaTime(0.05f);
            if(delay_time>=0.5f)
            {
                isstay = false;
                rect_title.DOLocalMoveX(-rect_title.localPosition.x, move_time).SetUpdate(true).SetEase(Ease.InSine).OnComplete(() =>
                {
                    delay_time = 0;
                    isstay = true;
                });
            }
        }
    }
}
