/*
 * Computes an HMAC-SHA1 over the UTF-8 bytes of a message, keyed by the UTF-8 bytes of a secret,
 * and returns the digest as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Net.Utils
{
    public static class HmacSHA1
    {
        public static string CreateToken(string message, string secret)
        {
            Encoding encoding = Encoding.UTF8;
            byte[] keyByte = encoding.GetBytes(secret);
            byte[] messageBytes = encoding.GetBytes(message);
            HMACSHA1 hmac = new HMACSHA1(keyByte);
            byte[] hashmessage = hmac.ComputeHash(messageBytes);
            // The 20-byte digest becomes a 28-character Base64 string, padding included.
            return Convert.ToBase64String(hashmessage);
        }
    }
}
