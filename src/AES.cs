using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class AES : MonoBehaviour
{
    // One key and IV for a run of the game, so every AES component encrypts alike.
    private static readonly Aes aes = Aes.Create();
    public string KEY64Str { get { return Convert.ToBase64String(aes.Key); } }
    public string IV64Str { get { return Convert.ToBase64String(aes.IV); } }

    public string Encrypt(string text)
    {
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV));
    }

    public string Decrypt(string text)
    {
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), aes.IV));
    }
}
