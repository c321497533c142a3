/*
 * Keeps one persistent AppsFlyer tracker and reports purchases through it. Start initialises the
 * SDK with the dev key and app ID and sets debug mode from Sandbox. It then registers the
 * conversion-data and in-app validation callbacks and caches the AppsFlyer ID. TrackIAP sends
 * purchase events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AppsFlyerScript : MonoBehaviour
{
    public static AppsFlyerScript Init;
  
    /// <summary>
    /// Returns false, so setIsDebug receives false.
    /// </summary>
    public bool Sandbox
    {
        get
        {
            return false;
        }
    }

    public string AppsFlyerID { get; private set; }  
    /// <summary>
    /// Same singleton pattern as AdHelper: the first instance persists across scenes and later
    /// copies destroy their GameObject.
    /// </summary>
    private void Awake()
    {
        if (Init == null)
        {
            DontDestroyOnLoad(gameObject);
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    void Start()
    {
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.setIsDebug(Sandbox);       
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks"); 
        // The string arguments name the callback object and its success and failure methods.
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
        GetUniqueID();
    }

    void Update()
    {

    }

    public void SetUserID(string id)
    {
        // Null or empty IDs are skipped without calling the SDK.
        if (string.IsNullOrEmpty(id))
            return;
        AppsFlyer.setCustomerUserID(id);
    }

    /// <summary>
    /// 获取当前 Appflyer 专属的id
    /// </summary>
    public void GetUniqueID()
    {
        AppsFlyerID = AppsFlyer.getAppsFlyerId();
    }

    /// <summary>
    /// 统计IAP全局方法
    /// </summary>
    /// <param name="id">商品 IDpackage</param>
    /// <param name="count">商品数量</param>
    /// <param name="price">真实价格</param>
    public float TrackIAP(string id,string count,float price)
    {
        try
        {
            // For example, price 120 is returned without an event, while 4.99 is sent with
            // currency USD.
            if(price>100)//有效交易价格在100以内
                return price;
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add(AFInAppEvents.CURRENCY, "USD");
            // Revenue is sent as price.ToString(), and quantity as the caller's string unchanged.
            values.Add(AFInAppEvents.REVENUE, price.ToString());
            values.Add(AFInAppEvents.QUANTITY, count);

            AppsFlyer.trackRichEvent(AFInAppEvents.PURCHASE, values);
        }
        catch (Exception ex)
        {
            // Exceptions are logged and swallowed, so the method returns price in every path.
            Debugger.Error("AppsFlyerScript TrackIAP Exception : id : {0} , count : {1} , newprice : {2} , ex : {3} || {4}", id, count, price, ex.InnerException, ex.StackTrace);
        }
        return price ;
    }

    /// <summary>
    /// !!!! : 验证订单信息，IAP 订单验证 : unity5.3 以上无效
    /// </summary>
    /// <param name="productIdentifier">商品id</param>
    /// <param name="price">真实价格</param>
    /// <param name="currency">货币图标  $</param>
    /// <param name="transactionId">交易唯一id</param>
    public void ValidateReceipt(string productIdentifier,string price,string currency,string transactionId)
    {
    }
}
