/*
 * Shows a random cross-promotion entry (icon, name, link) each time it is enabled and swaps it for
 * the native ad from the ADFbNative on the same object once an ad succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class AdBannerNative : MonoBehaviour
{
    public static AdBannerNative Init;

    public List<Sprite> recommondSprites;
    public List<string> recommondName;
    public List<string> recommondUrl;

    public List<Sprite> recommondSpritesAndroid;
    public List<string> recommondNameAndroid;
    public List<string> recommondUrlAndroid;

    public Image icon;
    public Text title;
    public Button btn;

    public int index;
    public GameObject ad;
    public GameObject farm;
    void Awake()
    {
        Init = this;
        btn.onClick.AddListener(()=>
            {
                openUrl();
            });
        native = GetComponent<ADFbNative>();
    }

    private ADFbNative native;

    void OnEnable()
    {
        int pos = Random.Range(0, 100);
        // Maps 0..99 onto 0..Count-1: with 3 entries, pos 99 gives 99*3/100 = 2; the lists need at
        // least one entry.
        index = pos * recommondSpritesAndroid.Count / 100;

        icon.sprite = recommondSpritesAndroid[index];
        title.text = recommondNameAndroid[index];

        ad.gameObject.SetActive(false);
        farm.gameObject.SetActive(true);

        native.LoadFbNative();
        // Assigned on every enable, replacing the previous handler.
        native.NativeSuccessed = (nativeType) =>
        {
            ad.gameObject.SetActive(true);
            farm.gameObject.SetActive(false);
        };
    }

    private void openUrl()
    {
        Application.OpenURL(recommondUrlAndroid[index]);
    }
}
