/*
 * Two ciphers over static state: the byte-array methods run platform DES with m_Key as both key
 * and IV, so SetKey or GenerateKey must run first, while EncryptByte and DecryptByte use a
 * nibble-substitution and bit-rotation scheme over the CipherCode tables, which the string pair
 * wraps in uppercase hex text.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class DES {
    public static string m_Key;

    public static void SetKey(string keystr) {
        m_Key = keystr;
        Debug.Log("set des key");
    }

    public static string GenerateKey() {
		DESCryptoServiceProvider  des = (DESCryptoServiceProvider )System.Security.Cryptography.DES.Create();
		Debug.Log("create code key is======= ");
        byte[] key = des.Key;
        // Clearing the top bit of each random byte keeps it within ASCII, so Encoding.ASCII turns
        // the string back into the same bytes when the DES methods rebuild the key.
        for (int i = 0; i < key.Length; i++)
            key[i] &= 0x7F;
        SetKey(Encoding.ASCII.GetString(key));
        return m_Key;
    }

	public static byte[] EncryptString(byte[] data) {
        Debug.Log("encrypt code");
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = Encoding.ASCII.GetBytes(m_Key);
		des.IV = Encoding.ASCII.GetBytes(m_Key);
		ICryptoTransform desencrypt = des.CreateEncryptor();
		byte[] result = desencrypt.TransformFinalBlock(data,0,data.Length);
		Debug.Log("result length = " + result.Length);
		return result;
    }

	// decrypt data with key directly
	public static byte[] DecryptString(byte[] data) {
        Debug.Log("decrypt code");
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = Encoding.ASCII.GetBytes(m_Key);
		des.IV = Encoding.ASCII.GetBytes(m_Key);
		ICryptoTransform desdecrypt = des.CreateDecryptor();
		Debug.Log("data length = " + data.Length);
		byte[] result = desdecrypt.TransformFinalBlock(data, 0, data.Length);
		return result;
    }
		
	public static string EncryptString(string data)
	{
		byte[] c = System.Text.Encoding.Default.GetBytes(data);
		EncryptByte (ref c,5);
		StringBuilder myStringBuilder = new StringBuilder();
		foreach (byte b in c)
		{
			myStringBuilder.AppendFormat("{0:X2}", b); //tostring("X2")每个字节转为2位的十六进制
		}
		return myStringBuilder.ToString();
	}
	
	public static string DecryptString(string data)
	{
		// Two hex digits make one byte, so "4A0F" gives {0x4A, 0x0F}; an odd trailing digit is
		// dropped by the integer division.
		byte [] c = new byte[data.Length/2];
		for (int i = 0; i < data.Length/2; i++) //两个字符描述一个字节，所以字符串中除2
		{
			int j = System.Convert.ToInt32(data.Substring(i * 2, 2), 16); // 每隔两两个字符切开，转为16进制数
			c[i] = (byte)j; //16进制数强制转换为byte
		}
		
		DecryptByte (ref c,5);
		string result = System.Text.Encoding.Default.GetString(c);
		return result;
	}
	
	public static void EncryptByte(ref byte[] data,int cipherID)
	{
		ReplaceByte(ref data, CipherCode.ENCRYPT_CODE,cipherID);
		ShiftByte(ref data, true,2);
		ReplaceByte(ref data, CipherCode.ENCRYPT_CODE,cipherID);
		ShiftByte(ref data, true,2);
	}
	
	/// <summary>
	/// Runs the EncryptByte steps in reverse order with the DECRYPT_CODE row, so a round trip works
	/// only if that row maps each nibble back to where the ENCRYPT_CODE row sent it.
	/// </summary>
	public static void DecryptByte(ref byte[] data,int cipherID)
	{
		ShiftByte(ref data, false,2);
		ReplaceByte(ref data,CipherCode.DECRYPT_CODE,cipherID);
		ShiftByte(ref data, false,2);
		ReplaceByte(ref data, CipherCode.DECRYPT_CODE,cipherID);
	}
	
	//按为数左，右移，位移数小于 8
	static void ShiftByte(ref byte[] data, bool isLeft,int bits)
	{
		int len = data.Length;
		if (len == 0)
			return;
		int len_bits = 8-bits;
		if (isLeft)
		{
			// Rotates the whole array as one bit string; the first byte is saved because the last
			// byte needs its original top bits after it was overwritten, e.g. {0x81,0x40} rotated
			// left by 2 becomes {0x05,0x02}.
			byte c = data[0];
			for (int i = 0; i < len; i++)
			{
				if (i != len - 1)
					data[i] = (byte) ((data[i] << bits) + (data[i+1] >> len_bits));
				else
					data[i] = (byte) ((data[i] << bits) + (c >> len_bits));
			}
		}else
		{
			byte c = data[len-1];
			for (int i = len - 1;i>=0;i--)
			{
				if (i != 0)
					data[i] = (byte) ((data[i] >> bits) + (data[i-1] << len_bits));
				else
					data[i] = (byte) ((data[i] >> bits) + (c << len_bits ));
			}
		}
	}
	
	//以数组的值做索引从新赋值
	static void ReplaceByte(ref byte[] data,byte[,] keys,int idx)
	{
		for (int i = 0;i < data.Length;i++)
		{
			// Each nibble is replaced by its entry in the given table row, the low nibble into the
			// low half and the high nibble into the high half.
			data[i] = (byte) (keys[idx,data[i] & 0x0F] + (keys[idx,data[i] >> 4] << 4));
		}
	}
}
