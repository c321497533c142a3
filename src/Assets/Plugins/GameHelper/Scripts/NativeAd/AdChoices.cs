/*
 * Drives an ad-choices badge that can slide open to reveal a masked label. Start caches the badge
 * size and its bg, icon and mask children. When isAuto is set, it also pins the badge to one
 * corner of its parent according to direction and mirrors the art to match. OnClick(0) toggles
 * between collapsed and expanded with DOTween, sliding the badge by the mask width while filling
 * or emptying the mask. An expand schedules a collapse 2.5 s later through DelayOnClick, and
 * OnClick(1) opens the ad-choices page.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdChoices : MonoBehaviour
{
    private const string FbChoicesUrl = "https://m.facebook.com/ads/ad_choices";
    public bool isAuto = true;                                           // 是否自动隐藏做动画
    public ExpandDirection direction;                                    // 拓展方向

    public Vector2 rect_Pos_Offest;                                      //ad choices位置偏移

    private RectTransform rect;                                                    //Adhoices
    private Transform bg;                                                          //bg
    private Transform icon;                                                        //icon
    private Transform mask;                                                        //mask
    private Image im_mask;                                                         //mask image

    private float mask_sizedelta_x;                                                //mask_x大小                                        
    private float mask_pos_x;                                                      //mask_x位置

    //animation
    private bool isexpand;                                                         //是否展开
    private Coroutine coroutine;                                                   //自动隐藏的携程
    /// <summary>
    /// Badge size captured in Start and used for corner placement and mask offsets.
    /// </summary>
    private Vector2 rect_sizeDelta;

    //////////////////////////////Unity回调////////////////////////////////////////

    void Start()
    {       
        transform.localScale = Vector3.one;
        rect = GetComponent<RectTransform>();
        rect_sizeDelta = rect.sizeDelta;

        bg = transform.Find("bg");
        icon = transform.Find("icon");
        mask = transform.Find("mask");

        im_mask = mask.GetComponent<Image>();
        // The mask starts empty and inactive; expanding activates it and tweens fillAmount to 1.
        im_mask.fillAmount = 0;
        im_mask.gameObject.SetActive(false);
        var rect_mask = mask.GetComponent<RectTransform>();
        mask_sizedelta_x = rect_mask .sizeDelta.x;
        mask_pos_x = rect_mask.anchoredPosition.x;
        

        // Layout happens only for auto badges; with isAuto false the existing placement is kept
        // and OnClick(0) does nothing.
        if(isAuto)
        {
            // Each case puts the pivot on the chosen corner and insets the badge from the two
            // matching parent edges by rect_Pos_Offest. Left-expanding cases mirror bg and icon
            // with a negative x scale, and top cases flip bg vertically.
            switch (direction)
            {
                case ExpandDirection.TopToLeft:
                    rect.pivot = new Vector2(1, 1);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, rect_Pos_Offest.y, rect_sizeDelta.y);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, rect_Pos_Offest.x, rect_sizeDelta.x);
                    bg.localScale = new Vector3(-1,-1,1);
                    icon.localScale = new Vector3(-1, 1, 1);
                    // Places the mask past the badge's outer side: for a 40 x 40 badge with
                    // mask_pos_x 10 this gives (-10 - 20, -20) = (-30, -20).
                    mask.localPosition = new Vector2(-mask_pos_x, 0) + new Vector2(-rect_sizeDelta.x * 0.5f, -rect_sizeDelta.y * 0.5f);
                    // fillOrigin is 0 for both left-expanding cases and 1 for both right-expanding
                    // ones, so the fill grows from opposite ends.
                    im_mask.fillOrigin = 0;
                    break;
                case ExpandDirection.TopToRight:
                    rect.pivot = new Vector2(0, 1);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, rect_Pos_Offest.y, rect_sizeDelta.y);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, rect_Pos_Offest.x, rect_sizeDelta.x);
                    bg.localScale = new Vector3(1, -1, 1);
                    icon.localScale = new Vector3(1, 1, 1);
                    mask.localPosition = new Vector2(mask_pos_x, 0) + new Vector2(rect_sizeDelta.x * 0.5f, -rect_sizeDelta.y * 0.5f);
                    im_mask.fillOrigin = 1;
                    break;
                case ExpandDirection.BottomToLeft:
                    rect.pivot = new Vector2(1, 0);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, rect_Pos_Offest.y, rect_sizeDelta.y);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, rect_Pos_Offest.x, rect_sizeDelta.x);
                    bg.localScale = new Vector3(-1, 1, 1);
                    icon.localScale = new Vector3(-1, 1, 1);
                    mask.localPosition = new Vector2(-mask_pos_x, 0) + new Vector2(-rect_sizeDelta.x * 0.5f, rect_sizeDelta.y * 0.5f);
                    im_mask.fillOrigin = 0;
                    break;
                case ExpandDirection.BottomToRight:
                    rect.pivot = new Vector2(0, 0);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, rect_Pos_Offest.y, rect_sizeDelta.y);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, rect_Pos_Offest.x, rect_sizeDelta.x);
                    bg.localScale = new Vector3(1, 1, 1);
                    icon.localScale = new Vector3(1, 1, 1);
                    mask.localPosition = new Vector2(mask_pos_x, 0) + new Vector2(rect_sizeDelta.x * 0.5f, rect_sizeDelta.y * 0.5f);
                    im_mask.fillOrigin = 1;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Waits 2.5 s via GameHelper.Init.WaitForRealSeconds, then repeats the click to collapse the
    /// badge.
    /// </summary>
    private IEnumerator DelayOnClick(int index)
    {
        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(2.5f));
        OnClick(index);
    }

    //////////////////////////////事件//////////////////////////////////


    public void OnClick(int index)
    {
        // Index 0 toggles the expansion, 1 opens the ad-choices page in the browser, and 2 does
        // nothing.
        switch (index)
        {
            case 0:
                if(isAuto)
                {                   
                    if (isexpand)
                    {                       
                        // Stops the pending auto-collapse so it cannot reopen the badge after this
                        // manual collapse.
                        StopCoroutine(coroutine);
                        // Returns anchored x to the inset set in Start: -rect_Pos_Offest.x for
                        // right-pinned badges and +rect_Pos_Offest.x for left-pinned ones.
                        // SetUpdate(true) keeps the 0.5 s tweens running while Time.timeScale is
                        // 0.
                        rect.DOAnchorPosX(direction == ExpandDirection.TopToLeft || direction == ExpandDirection.BottomToLeft ? -rect_Pos_Offest.x : rect_Pos_Offest.x, 0.5f).SetUpdate(true);
                        // The mask is deactivated only after its fill reaches 0, so the collapse
                        // stays visible.
                        im_mask.DOFillAmount(0f, 0.5f).SetUpdate(true).OnComplete(() => {
                            im_mask.gameObject.SetActive(false);
                        });              
                        isexpand = false;
                    }
                    else
                    {
                        im_mask.gameObject.SetActive(true);
                        switch (direction)
                        {
                            case ExpandDirection.TopToLeft:
                                // Slides outward by the mask width: with mask width 80 and offset
                                // x 10, TopToLeft moves to x = -90 and collapses back to -10.
                                rect.DOAnchorPosX( -mask_sizedelta_x - rect_Pos_Offest.x, 0.5f).SetUpdate(true);                             
                                im_mask.DOFillAmount(1f, 0.5f).SetUpdate(true);
                                isexpand = true;
                                break;
                            case ExpandDirection.TopToRight:                         
                                rect.DOAnchorPosX( mask_sizedelta_x + rect_Pos_Offest.x, 0.5f).SetUpdate(true);
                                im_mask.DOFillAmount(1f, 0.5f).SetUpdate(true);
                                isexpand = true;
                                break;
                            case ExpandDirection.BottomToLeft:
                                rect.DOAnchorPosX( -mask_sizedelta_x - rect_Pos_Offest.x, 0.5f).SetUpdate(true);                            
                                im_mask.DOFillAmount(1f, 0.5f).SetUpdate(true);
                                isexpand = true;
                                break;
                            case ExpandDirection.BottomToRight:                              
                                rect.DOAnchorPosX( mask_sizedelta_x + rect_Pos_Offest.x, 0.5f).SetUpdate(true);
                                im_mask.DOFillAmount(1f, 0.5f).SetUpdate(true);
                                isexpand = true;
                                break;
                            default:
                                break;
                        }                      
                        // The handle is kept so a manual collapse can stop this scheduled one.
                        coroutine = StartCoroutine(DelayOnClick(0));
                    }                
                }
                break;
            case 1:
                Application.OpenURL(FbChoicesUrl);
                break;
            case 2:
                break;
            default:
                break;
        }
    }

}
