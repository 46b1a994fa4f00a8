using UnityEngine;
using System.Text;

public class CryptHelper {
	private const int MAX_BUFFER = 4096;

	#region Encrypt - Decrypt with Base64 and return as string

	/// <summary>
	/// THE_KEY for encrypt/decrypt operations, and the string needs to be the same.
	/// So if you can change the value before using it.
	/// </summary>
	private static byte[] THE_KEY = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D };

	/// <summary>
	/// Encrypts the string with a key and returns as Base64 string
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public static string EncryptToBase64 (string value) {
		string retVal = EncryptDecrypt (value);

		byte[] bytes = Encoding.UTF8.GetBytes (retVal);
		retVal = System.Convert.ToBase64String (bytes);
		return retVal;
	}

	/// <summary>
	/// Decrypts a Base64 string with the key in this class.
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public static string DecryptFromBase64 (string value) {
		byte[] bytes = System.Convert.FromBase64String (value);
		string decodedString = Encoding.UTF8.GetString (bytes);

		string retVal = EncryptDecrypt (decodedString);

		return retVal;
	}

	/// <summary>
	/// This function encrypts the input string and returns the encrypted string. The string can be decrypted by calling this
	/// function again with the encrypted value as input
	/// </summary>
	/// <param name="inputStr"></param>
	/// <returns></returns>
	public static string EncryptDecrypt (string inputStr) {
		// First get the characters
		char[] messageCharacterSet = inputStr.ToCharArray ();
		// Only the first MAX_BUFFER characters are used; each character is cast to one byte.
		byte[] inputBytes = new byte[MAX_BUFFER];

		// Convert the characters to a byte array
		for (int nCtr = 0; nCtr < messageCharacterSet.Length && nCtr < inputBytes.Length; nCtr++) {
			inputBytes[nCtr] = (byte) messageCharacterSet[nCtr];
		}

		// Encrypt
		inputBytes = EncryptDecrypt (inputBytes);

		// Convert the encrypted bytes to a char set that can be returned as a string.
		char[] encryptedCharacterSet = new char[MAX_BUFFER];

		// The result is always MAX_BUFFER characters long; positions past the input come from
		// encrypting zero bytes.
		for (int nCtr = 0; nCtr < inputBytes.Length; nCtr++) {
			encryptedCharacterSet[nCtr] = (char) inputBytes[nCtr];
		}

		// Return the encrypted string.
		string encryptedString = new string (encryptedCharacterSet);
		return encryptedString;
	}

	/// <summary>
	/// This function encrypts the input byte[] and returns the encrypted byte[]. The byte[] can be decrypted by calling this
	/// function again with the encrypted byte[] as input
	/// </summary>
	/// <param name="inputData"></param>
	/// <returns></returns>
	public static byte[] EncryptDecrypt (byte[] inputData) {
		// Call the Encrypt function for the inputData with the defined key as a byte[]
		byte[] retVal = RC4.Encrypt (THE_KEY, inputData);
		return retVal;
	}

	#endregion
}

/// <summary>
/// Standard RC4. The output has the same length as the input, and each call restarts the keystream
/// from the key.
/// </summary>
class RC4 {
	//This function is the RC4 encryption routine
	public static byte[] Encrypt (byte[] aPassword, byte[] aData) {
		int i, j, k, tmp, ind;
		// Get the length of the key and the length of data
		int kLen = aPassword.Length;
		int dLen = aData.Length;

		// New byte[] to hold the output
		byte[] outBuf = new byte[aData.Length];

		// Key
		byte[] key = new byte[256];
		// S-Box
		int[] s = new int[256];

		for (i = 0; i < 256; i++) {
			// The key repeats to fill 256 bytes. An empty key makes i % kLen throw.
			key[i] = aPassword[i % kLen];
			s[i] = i;
		}

		j = i = 0;

		// The key-scheduling pass permutes the S-box using the key bytes.
		for (; i < 256; i++) {
			j = (j + s[i] + key[i]) % 256;
			tmp = s[i];
			s[i] = s[j];
			s[j] = tmp;
		}

		i = j = k = 0;

		for (ind = 0; ind < dLen; ind++) {
			// k plays the role of RC4's i counter; i itself is not used after key scheduling.
			k = (k + 1) % 256;
			j = (j + s[k]) % 256;
			tmp = s[k];
			s[k] = s[j];
			s[j] = tmp;

			// XOR the byte with the key value generated
			int byteXOR = s[(s[k] + s[j]) % 256];
			outBuf[ind] = (byte) (aData[ind] ^ byteXOR);
		}

		return outBuf;
	}
}
