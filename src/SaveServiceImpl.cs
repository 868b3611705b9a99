/*
 * Persists SaveData as JSON, encrypted through EncryptorHelper, in one file under
 * Application.persistentDataPath. InitService first runs UpgradeSave. If the PlayerPrefs format
 * key is missing or matches the current version, it starts from an empty SaveData and loads the
 * file. Otherwise it converts the old PlayerPrefs data, deletes all PlayerPrefs and writes the
 * file. Load then runs again.
 */
using System.IO;
using UnityEngine;

public class SaveServiceImpl : SaveService, AutoInitService
{
	const string _currentFormatVersion = "1.3";
	const string _formatVersionKey = "FormatVersion";
	
	const string _filename = "PugRun.save";
	
	public SaveServiceImpl()
	{
	}
	
	public void InitService(ServiceLocator serviceLocator)
	{
		UpgradeSave();
		flurry = serviceLocator.GetService<FlurryService>();
		Load();
	}
	
	public void Save()
	{
		string json =JsonUtility.ToJson(data);
        byte[] encryptedJson = EncryptorHelper.Encrypt(json);
		File.WriteAllBytes(Application.persistentDataPath + "/" + _filename, encryptedJson);
	}
	
	public void Load()
	{
		if(File.Exists(Application.persistentDataPath + "/" + _filename))
		{
			byte[] encryptedJson = File.ReadAllBytes(Application.persistentDataPath + "/" + _filename);
            string json = EncryptorHelper.Decrypt(encryptedJson);
			// Replaces data wholesale; if there is no file, data keeps whatever UpgradeSave
			// assigned.
			data = (SaveData) JsonUtility.FromJson(json, typeof(SaveData));
		}
	}
	
	public SaveData data
	{
		get; private set;
	}
	
	FlurryService flurry
	{
		get; set;
	}
	
	void UpgradeSave()
	{		
		// A missing key defaults to the current version, so a fresh install takes the plain load
		// path.
		string formatVersion = PlayerPrefs.GetString(_formatVersionKey, _currentFormatVersion);
		if(formatVersion == _currentFormatVersion)
		{			
			data = new SaveData();
			Load();
		}
		else
		{
			data = SaveUpgrader.GetUpgradedSaveData(formatVersion, _currentFormatVersion);
			PlayerPrefs.DeleteAll();
			Save();
		}
	}
}
