/*
 * Computes MD5 digests of UTF-8 strings or raw bytes and returns them as 32-character uppercase
 * hex text. Every method uses the single hash provider built in the static constructor. The
 * string-taking methods all route through MD5EncryptData.
 */
using System.Security.Cryptography;
using System.Text;

namespace Encrypt
{
    public class MD5
    {

        private static MD5CryptoServiceProvider md5CSP;

        static MD5()
        {
            md5CSP = new MD5CryptoServiceProvider();
        }

		public static string MD5EncryptData(string data)
		{
			byte[] plainTextBytes = Encoding.UTF8.GetBytes(data);
			
			byte[] hashBytes = md5CSP.ComputeHash(plainTextBytes);
			
			string result = null;
			for (int i = 0; i < hashBytes.Length; i++)
			{
				// X2 writes each byte as two uppercase hex digits, so a byte 0x0A becomes "0A" and
				// the 16 hash bytes give 32 characters.
				result += hashBytes[i].ToString("X2");
			}
			return result;	
		}
		
		public static string GetMD5String(byte[] bytes)
		{			
			byte[] hashBytes = md5CSP.ComputeHash(bytes);
			
			string result = null;
			for (int i = 0; i < hashBytes.Length; i++)
			{
				result += hashBytes[i].ToString("X2");
			}
			return result;	
		}
		
		public static string GetMD5String(string name)
		{
			return MD5EncryptData(name);
		}
		
		public static string GetMD5XString(string name)
		{
			// Gives the same result as GetMD5String(string).
			return MD5EncryptData(name);
		}
    }
}
