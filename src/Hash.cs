using System;
using System.Security.Cryptography;
using System.Text;

public static class Hash {
    public static string Create(string str) {
        var temp = Encoding.UTF8.GetBytes(str); 
        var hash = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(temp); 
        // Sixteen digest bytes become 32 lowercase hex characters with no separators.
        var hashStr = BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        return hashStr;
    }
}
