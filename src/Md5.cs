/*
 * Hashes a string's UTF-8 bytes with MD5 into lowercase hex.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class Md5
{
    public static string Md5Sum(string s)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
    }
}
