/*
 * Returns the MD5 digest of a string's UTF-8 bytes as 32 lowercase hexadecimal characters, with
 * BitConverter's dashes removed.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class Hash {
    public static string Create(string str) {
        var bytes = Encoding.UTF8.GetBytes(str); 
        var hash = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(bytes); 
        return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
    }
}
