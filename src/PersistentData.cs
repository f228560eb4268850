/*
 * Keeps the best score in a file under the persistent data path, encrypted with Triple DES. The
 * key and IV come from the device's unique identifier. Awake builds the key material and Start
 * loads the file. A missing file is created with a score of 0; SetBestScore changes memory only
 * until SaveData writes it.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// Saving with encryption
public class PersistentData : MonoBehaviour
{
	private int bestScore;

	private string filePath;

	private static readonly int KeyLength = 24;

	private static readonly int IVLength = 8;

	private TripleDES algorithm;

	private TripleDESCryptoServiceProvider serviceProvider;

	// Use this for initialization
	private void Awake()
	{
		bestScore = 0;
		// Because the key and IV depend on the device ID, a file copied to another device will not
		// decrypt there.
		filePath = Application.persistentDataPath + "/Data.txt";
		
		string deviceID = SystemInfo.deviceUniqueIdentifier;

		algorithm = TripleDES.Create();
		algorithm.Key = MakeKey(deviceID);
		algorithm.IV = MakeIV(deviceID);
		serviceProvider = new TripleDESCryptoServiceProvider();
	}
	
	private void Start()
	{
		LoadData();
	}
	
	private byte[] MakeKey(string input)
	{
		// The ID is padded with '0' and cut to 24 characters. Example: "ab12" gives "ab12"
		// followed by twenty '0' characters.
		string actualInput = input.PadRight(KeyLength, '0').Substring(0, KeyLength);
		return Encoding.ASCII.GetBytes(actualInput);
	}

	private byte[] MakeIV(string input)
	{
		// Uses the first 8 characters of the same ID, padded the same way.
		string actualInput = input.PadRight(IVLength, '0').Substring(0, IVLength);
		return Encoding.ASCII.GetBytes(actualInput);
	}

	public void SetBestScore(int value)
	{	
		bestScore = value;
	}

	public int GetBestScore()
	{
		return bestScore;
	}
	
	public void SaveData()
	{
		FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write);
		// The key and IV come from the algorithm object, while the service provider builds the
		// encryptor.
		CryptoStream cs = new CryptoStream(file, serviceProvider.CreateEncryptor(algorithm.Key, algorithm.IV), CryptoStreamMode.Write);
		StreamWriter sw = new StreamWriter(cs);
		sw.Write(bestScore);
		// The writer is flushed before FlushFinalBlock so the score text is inside the final
		// padded block.
		sw.Flush();
		cs.FlushFinalBlock();
		sw.Close();
		cs.Close();
		file.Close();
	}
	
	public void LoadData()
	{
		if (File.Exists(filePath))
		{
			FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			CryptoStream cs = new CryptoStream(file, serviceProvider.CreateDecryptor(algorithm.Key, algorithm.IV), CryptoStreamMode.Read);
			StreamReader sr = new StreamReader(cs);
			// The file holds one line with the score as decimal text; a file that does not parse
			// throws here, after the streams are closed.
			try {
				bestScore = int.Parse (sr.ReadLine());
			} finally {
				sr.Close();
				cs.Close();
				file.Close();
			}
		}
		else
		{
			// No file means a first run, so a zero score is written right away.
			bestScore = 0;
			SaveData();
		}
	}
}
