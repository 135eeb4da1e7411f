/*
 * Voucher redemption popup. ClickRedeem sends a non-empty code with the device identifier to a
 * server, encrypted with MTPlatformEnc inside a form field. The decrypted reply is parsed as
 * VoucherData and checked against codes already redeemed on this device. An accepted voucher is
 * stored in PlayerPrefs as JSON, granted through the matching IAP item and shown in the success
 * phase. A failure only changes the label text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

/// <summary>
/// Wraps the list in an object because JsonUtility cannot serialize a bare list at the top level.
/// </summary>
[Serializable]
public class SavedVoucherContainer
{
    public List<string> saved_vouchers = new List<string>();
}

public class Redeem : PopupBase
{
    public InputField redeemCode;

    public GameObject redeemPhase;
    public GameObject successPhase;

    public GameObject loadingContainer;

    public Text redeemLabel;
    public Text successLabel;

    public Image successImage;

    public Animator rewardIcon;

    public GameObject blinkPS;

    public Sprite[] packSprites;

    /// <summary>
    /// Codes redeemed on this device; they are loaded in Start and written back to PlayerPrefs
    /// after each success.
    /// </summary>
    private List<string> savedVouchers = new List<string>();
    private const string savedKey = "svdVocher";

    private const string redeemUrl = "https://platform.vouchers.example/games/YOUR_APP_ID/redeem_voucher.php";

    private string voucherToRedeem;

    /// <summary>
    /// Maps each IAP product id to an index in packSprites, so packSprites needs at least seven
    /// entries in this order.
    /// </summary>
    private Dictionary<string, int> packNameToSprite = new Dictionary<string, int>()
    {
        { Config.iap_coin_1, 0 },
        { Config.iap_coin_2, 1 },
        { Config.iap_coin_3, 2 },
        { Config.iap_pack_1, 3 },
        { Config.iap_pack_2, 4 },
        { Config.iap_pack_3, 5 },
        { Config.iap_pack_4, 6 }
    };

    void Start()
    {
        string json = PlayerPrefs.GetString(savedKey, string.Empty);
        // A missing or empty entry keeps the empty list.
        if (!string.IsNullOrEmpty(json))
        {
            SavedVoucherContainer svc = JsonUtility.FromJson<SavedVoucherContainer>(json);
            savedVouchers = svc.saved_vouchers;
        }

        clickAndroidBack += OnHide;
    }


    public void ClickRedeem()
    {
        voucherToRedeem = redeemCode.text;
        // An empty code only shows a message and never contacts the server.
        if (string.IsNullOrEmpty(voucherToRedeem))
        {
            StartCoroutine(ChangeText(CopyText.VOUCHER_EMPTY, redeemLabel));
        }
        else
        {
            // The loading overlay stays up until connectToServerVerify handles the reply.
            loadingContainer.SetActive(true);
            VerifyVoucher(voucherToRedeem);
        }
    }

    public void ClickClose()
    {
        redeemCode.text = string.Empty;
        StartCoroutine(ChangeText(CopyText.VOUCHER_READY, redeemLabel));
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_back);
        PlayCloseAnimation();

        blinkPS.SetActive(false);
    }

    public void ClickOkRedeem()
    {
        ClickClose();
        blinkPS.SetActive(false);
    }

    public void VerifyVoucher(string voucherCode)
    {
        PlatformJSON json = new PlatformJSON();
        // The payload carries the code under c and the device identifier under u.
        json["c"] = voucherCode;
        json["u"] = SystemInfo.deviceUniqueIdentifier;

        StartCoroutine(connectToServerVerify(redeemUrl, json));
    }

    IEnumerator GoToSuccessPhase(IAPItem voucherItem, string voucherCode)
    {
        redeemPhase.SetActive(false);
        successPhase.SetActive(true);
        successLabel.text = voucherItem.productTitle;
        // The product id picks the pack sprite through packNameToSprite.
        successImage.sprite = packSprites[packNameToSprite[voucherItem.productId]];
        rewardIcon.Play("Enter");

        // The particle effect starts a quarter second after the Enter animation begins.
        yield return new WaitForSeconds(0.25f);

        blinkPS.SetActive(true);


        Analytic.Instance.SendRedeemVoucher(voucherItem.productId, voucherCode);

        // OnVoucherSuccess has already granted the coins; here only the display is refreshed.
        SingletonMonoBehaviour<UIManager>.Instance.GetCoinContainer().UpdateCoin();
    }

    IEnumerator connectToServerVerify(string url, PlatformJSON _json)
    {   
        string strJson = _json.serialized;
        PlatformJSON json = new PlatformJSON();
        // If encryption throws, the error is logged and the request is sent without the content
        // and language fields.
        try
        {
            json["content"] = MTPlatformEnc.Encrypt(strJson);
            json["language"] = "Unity - C#";
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }

        WWWForm form = new WWWForm();
        form.AddField("body", json.serialized);

        WWW www = new WWW(url, form.data);

        // The coroutine waits for the response, and the reply text is then decrypted whatever the
        // request status.
        yield return www;
        string decryptText = MTPlatformEnc.Decrypt(www.text);
        VoucherData vData = JsonUtility.FromJson<VoucherData>(decryptText);

        // Order of checks: a null result fails, then a code already in savedVouchers fails as
        // redeemed. Only the upper-cased statuses ISSUED, REDEEMED or CREATED count as success;
        // for example, "issued" becomes "ISSUED" and passes.
        if (vData == null)
        {
            OnVoucherFail(CopyText.VOUCHER_FAIL);
        }
        else if (savedVouchers.Contains(vData.voucher_code))
        {
            OnVoucherFail(CopyText.VOUCHER_REDEEMED);
        }
        else
        {
            vData.status = vData.status.ToUpper();
            if (vData.status == "ISSUED" ||
                vData.status == "REDEEMED" ||
                vData.status == "CREATED")
            {
                OnVoucherSuccess(vData);
            }
            else
            {
                OnVoucherFail(CopyText.VOUCHER_FAIL);
            }
        }

        // Reached after each handled reply, closing the overlay.
        loadingContainer.SetActive(false);

    }

    /// <summary>
    /// Seconds since the Unix epoch in UTC, truncated to int.
    /// </summary>
    private int getTimeStamp()
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
    }

    private void OnVoucherSuccess(VoucherData vData)
    {
        // The code is recorded before the reward is granted, so a later attempt with the same code
        // is rejected on this device.
        savedVouchers.Add(vData.voucher_code);
        SavedVoucherContainer svc = new SavedVoucherContainer();
        svc.saved_vouchers = savedVouchers;
        PlayerPrefs.SetString(savedKey, JsonUtility.ToJson(svc));

        // vData.value names the pack, and UserDataManager applies it as if it had been bought.
        IAPItem item = SingletonMonoBehaviour<IAPHandler>.Instance.GetIAPItemByPackName(vData.value);
        UserDataManager.Instance.OnPurchaseSuccess(item);
        StartCoroutine(GoToSuccessPhase(item, vData.voucher_code));
    }

    private void OnVoucherFail(string errorMessage)
    {
        StartCoroutine(ChangeText(errorMessage, redeemLabel));
    }

    private void OnHide()
    {
        successPhase.SetActive(false);
        redeemPhase.SetActive(true);
    }

    private IEnumerator ChangeText(string message, Text text)
    {
        // Fades the label toward 10% opacity over 0.2 s and swaps the text at once. After 0.21 s
        // the label fades back to full over 0.2 s.
        text.CrossFadeAlpha(0.1f, 0.2f, false);
        text.text = message;
        yield return new WaitForSeconds(0.21f);
        text.CrossFadeAlpha(1f, 0.2f, false);

    }
}
