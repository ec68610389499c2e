using System.Security.Cryptography;
using System.Text;

public class Encrypt
{
    /// <summary>
    /// The SHA-1 hex of the string.
    /// </summary>
    public static string SHA1Key(string text)
    {
        byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(text));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash) sb.Append(b.ToString("x2"));
        return sb.ToString();
    }
}
