/*
 * Static helpers that convert UTF-8 text to Base64 and back, and that produce an MD5 digest of
 * UTF-8 text as lowercase hex.
 */
using UnityEngine;
using System.Security.Cryptography;

public class Encoder : MonoBehaviour
{
    public static string Encode(string str)
    {
        return System.Convert.ToBase64String(new System.Text.UTF8Encoding().GetBytes(str));
    }

    public static string MD5(string str)
    {
        var ue = new System.Text.UTF8Encoding();
        var bytes = ue.GetBytes(str);

        var md5 = new MD5CryptoServiceProvider();
        var hashBytes = md5.ComputeHash(bytes);

        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte is padded to two hex digits, so 0x0a becomes 0a. Sixteen bytes give 32
            // characters, which leaves the final PadLeft with nothing to add.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    public static string Decode(string str)
    {
        return new System.Text.UTF8Encoding().GetString(System.Convert.FromBase64String(str));
    }
}
