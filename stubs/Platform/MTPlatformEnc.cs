// Stand-in for the publisher's platform cipher MTPlatformEnc. The real cipher is not known: this
// is one plain reversible encoding, Base64 of the UTF-8 text.
using System;
using System.Text;

public static class MTPlatformEnc
{
    public static string Encrypt(string plain)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(plain));
    }

    public static string Decrypt(string cipher)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(cipher));
    }
}
