/*
 * Scrambles whole files and small numeric values. The file methods read a file fully, run
 * DES.EncryptByte or DecryptByte with cipher row 5 in place, and write the result under a new
 * name, where an encrypted file's name is the MD5 of its new name. SetParamEncryptkey must be
 * called before the KeyParam pairs, which XOR values with parts of the stored key, so each Encrypt
 * and Decrypt pair is the same operation.
 */
using UnityEngine;
using System.IO;
using System;

public class EncryptData : MonoBehaviour 
{
	static int curParamEncrypyKey; 
	static byte curParamEncryptKey_8;
	static byte curParamEncryptKey_16;
	static byte curParamEncryptKey_24;
	static byte curParamEncryptKey_32;
	static int curParamEncrypyKey_Low24;
	
	
	void Start ()
	{
	
	}
	
	public static string EncryptFileFromPath(string path,string target, string suffix)
	{
        Debug.Log("encypt path is" + path);
		FileStream file = new FileStream(path,FileMode.Open,FileAccess.ReadWrite);
		byte[] src = new byte[file.Length];
		file.Read(src,0,(int)file.Length);
		Encryption(ref src);
		file.Close();
		file = null;
		
		// Swaps the extension for suffix and puts the name under target, which is joined directly
		// and so needs its own trailing separator; with '/' as separator, "dir/a.txt", ".dat" and
		// "out/" give "out/a.dat" before the name is hashed.
		string newpath = path.Substring(0,path.LastIndexOf('.')) + suffix;
		newpath = target + newpath.Substring(newpath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
		int index = newpath.LastIndexOf(Path.DirectorySeparatorChar);
		if (index < 0)
		{
            index = newpath.LastIndexOf(Path.AltDirectorySeparatorChar);
		}
		newpath = newpath.Substring(0, index + 1) + Encrypt.MD5.MD5EncryptData(newpath.Substring(index+1));
		FileStream outfile = new FileStream(newpath,FileMode.Create);
		outfile.Write(src,0,src.Length);
		src = null;
		outfile.Close();
		outfile = null;
		
		return (newpath);
	}
	
	public static string EncryptFileFromPath(string path, string suffix)
	{
        Debug.Log("encypt path is" + path);
		FileStream file = new FileStream(path,FileMode.Open,FileAccess.ReadWrite);
		byte[] src = new byte[file.Length];
		file.Read(src,0,(int)file.Length);
		Encryption(ref src);
		file.Close();
		file = null;
		
		string newpath = path.Substring(0,path.LastIndexOf('.')) + suffix;
		// The directory part is found on path, which matches newpath's because only the extension
		// changed; the source file is deleted once the output is written.
		int index = path.LastIndexOf(Path.DirectorySeparatorChar);
		if (index < 0)
		{
			index = path.LastIndexOf(Path.AltDirectorySeparatorChar);
		}
		newpath = newpath.Substring(0, index + 1) + Encrypt.MD5.MD5EncryptData(newpath.Substring(index+1));
		FileStream outfile = new FileStream(newpath,FileMode.Create);
		outfile.Write(src,0,src.Length);
		src = null;
		outfile.Close();
		outfile = null;
		//delete origin
		File.Delete(path);
		
		return (newpath);
	}
	
	//destpath is the named file, wihtot dir
	public static void DecryptFileFromPath(string path,string destpath)
	{
        Debug.Log("path is" + path);
		
		FileStream file = new FileStream(path,FileMode.Open,FileAccess.ReadWrite);
		byte[] src = new byte[file.Length];
		file.Read(src,0,(int)file.Length);
		Decryption(ref src);
		file.Close();
		file = null;
		
		string newpath = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar + destpath; 
		
		FileStream outfile = new FileStream(newpath,FileMode.Create);
		outfile.Write(src,0,src.Length);
		src = null;
		outfile.Close();
		outfile = null;
		// When destpath names the source file itself, that file has already been rewritten in
		// place and must not be deleted.
		if (!string.Equals(Path.GetFullPath(newpath), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
		{
			File.Delete(path);
		}
	}
	
	public static void Encryption(ref byte[] data)
	{
		DES.EncryptByte(ref data,5);
	}
	
	public static void Decryption(ref byte[] data)
	{
		DES.DecryptByte(ref data,5);
	}
	
	public static void SetParamEncryptkey(int key)
	{
		Debug.Log("private key set");
		
		curParamEncrypyKey = key;
		curParamEncryptKey_8 = (byte)(curParamEncrypyKey);
		curParamEncryptKey_16 = (byte)(curParamEncrypyKey >> 8);
		curParamEncryptKey_24 = (byte)(curParamEncrypyKey >> 16);
		curParamEncryptKey_32 = (byte)(curParamEncrypyKey >> 24);
		// For key 0x12345678 the bytes are 0x78, 0x56, 0x34 and 0x12, and the combined value is
		// 0xFF345678.
		curParamEncrypyKey_Low24 = unchecked((int)0xff000000) | curParamEncryptKey_24 << 16 | curParamEncryptKey_16 << 8 | curParamEncryptKey_8;
	}
	
	public static byte EncryptKeyParam(byte key)
	{
		unchecked
		{
			 return (byte) (key ^ curParamEncryptKey_8);	
		}
	}
	
	public static byte DecryptKeyParam(byte key)
	{
		unchecked
		{
			return (byte) (key ^ curParamEncryptKey_8);		
		}
	}
	
	//for two bytes
	public static Int16 EncryptKeyParam(Int16 key)
	{
		unchecked
		{
			// The mask ORs the two lowest key bytes into one byte, e.g. 0x78 | 0x56 = 0x7E, so
			// only the low byte of the value changes.
			return (Int16) (key ^ (curParamEncryptKey_8 | curParamEncryptKey_16));
		}
	}
	
	//for two bytes
	public static Int16 DecryptKeyParam(Int16 key)
	{
		unchecked
		{
			return (Int16) (key ^ (curParamEncryptKey_8 | curParamEncryptKey_16));	
		}
	}
	
	//4byte
	public static Int32 EncryptKeyParam(Int32 key)
	{
		unchecked
		{
			Int32 result = (Int32) (key ^ curParamEncrypyKey);
			return result;	
		}
	}
	
	//4byte
	public static Int32 DecryptKeyParam(Int32 key)
	{
		unchecked
		{
			Int32 result = (Int32) (key ^ curParamEncrypyKey);
			return result;
		}
	}
	
	public static long EncryptKeyParam(long key)
	{
		unchecked
		{
			// The int key is sign-extended to long, so a negative key also flips all upper 32
			// bits.
			return key ^ curParamEncrypyKey;
		}	
	}
	
	public static long DecryptKeyParam(long key)
	{
		unchecked
		{
			return key ^ curParamEncrypyKey;
		} 
	}
	
	public static float EncryptKeyParam(float key)
	{
		// Floats pass through unchanged.
		return key;
	}
	
	public static float DecryptKeyParam(float key)
	{
		return key;
	}
	
}
