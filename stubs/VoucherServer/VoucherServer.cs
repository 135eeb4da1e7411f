// Stand-in for the publisher's voucher server (the redeem URL of Redeem). It is reached in process
// through WWW.RegisterServer(<host of the redeem URL>, VoucherServer.Handle); there is no network.
// Request: form field "body" = {"content": MTPlatformEnc.Encrypt({"c": code, "u": device}), ...}.
// Answer: MTPlatformEnc.Encrypt({"voucher_code", "status", "value"}) of the voucher, or "" for a
// code it does not hold.
using System.Collections.Generic;
using System.Text.Json;

public static class VoucherServer
{
    /// <summary>The vouchers the server holds: code, status, and the product id it gives.</summary>
    static readonly (string code, string status, string value)[] vouchers =
    {
        ("GIFTCOIN", "ISSUED", "coin_1"),
        ("GIFTPACK", "CREATED", "pack_2"),
        ("OLDCOINS", "REDEEMED", "coin_3"),
        ("LATEPACK", "EXPIRED", "pack_1"),
    };

    public static string Handle(string url, Dictionary<string, string> form)
    {
        string content = Field(form["body"], "content");
        string code = Field(MTPlatformEnc.Decrypt(content), "c");
        foreach (var v in vouchers)
        {
            if (v.code == code)
            {
                var answer = new PlatformJSON();
                answer["voucher_code"] = v.code;
                answer["status"] = v.status;
                answer["value"] = v.value;
                return MTPlatformEnc.Encrypt(answer.serialized);
            }
        }
        return "";
    }

    static string Field(string json, string key)
    {
        using (var doc = JsonDocument.Parse(json))
            return doc.RootElement.GetProperty(key).GetString();
    }
}
