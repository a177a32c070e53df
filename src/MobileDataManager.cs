using UnityEngine;
using SmartLocalization;
using System.IO;
using System;
using FullSerializer;
using System.Text;



/// <summary>
/// Persists SaveData as compressed JSON in one file under the persistent data path and survives
/// scene loads so the pause menus can find it.
/// </summary>
public class MobileDataManager : MonoBehaviour
{
	SmartLocalization.LanguageManager lm;
	private SmartCultureInfo deviceCulture;

	private static readonly fsSerializer mSerializer = new fsSerializer();

	private string fileName;

	void Start ()
	{
		fileName = Application.persistentDataPath + "/Save.bin";
		DontDestroyOnLoad (this.gameObject);
		lm = LanguageManager.Instance;
		deviceCulture = lm.GetDeviceCultureIfSupported ();
		LoadGame ();
	}
	
	void Update ()
	{
	}

	public static string Serialize (Type type, object value)
	{
		// serialize the data
		fsData data;

		// Any serializer failure or warning throws here, so SaveGame's catch logs it and the
		// file is not touched.
		mSerializer.TrySerialize (type, value, out data).AssertSuccessWithoutWarnings ();

		// emit the data via JSON
		return fsJsonPrinter.CompressedJson (data); 
	}

	public static object Deserialize (Type type, string serializedState)
	{
		// step 1: parse the JSON data
		fsData data = fsJsonParser.Parse (serializedState);

		// step 2: deserialize the data
		object deserialized = null;
		mSerializer.TryDeserialize (data, type, ref deserialized).AssertSuccessWithoutWarnings ();

		return deserialized;
	}

	public void SaveGame ()
	{
		try {
			
			string state =
					Serialize (SaveData.saveData.GetType (), SaveData.saveData);
			// ASCII encoding turns any non-ASCII character in the JSON into '?', and LoadGame
			// reads it back the same way.
			byte[] data = Encoding.ASCII.GetBytes (state);
			// FileMode.Create truncates an existing save, so the file is opened only once the new
			// state is ready, and closed even when a write fails.
			using (FileStream file = new FileStream (fileName, FileMode.Create, FileAccess.Write)) {
				for (int i = 0; i < data.Length; i++)
					file.WriteByte (data [i]);
			}
			Debug.Log ("data saved");
		} catch (Exception e) {
			Debug.LogError ("data not saved: " + e.Message);
		}
	}
	public void LoadGame ()
	{
		try {
			FileStream file = File.Open (fileName, FileMode.Open, FileAccess.Read);
			byte[] bytes = new byte[file.Length];
			file.Read (bytes, 0, Convert.ToInt32 (file.Length));
			file.Close ();
			if (bytes != null) {
			
				string state = Encoding.ASCII.GetString (bytes); 


				SaveData.saveData = new SaveData ();
				// The SaveData instance made first only supplies the type for Deserialize and is
				// then replaced.
				SaveData.saveData = Deserialize (SaveData.saveData.GetType (), state) as SaveData;
				Debug.Log ("data loaded");

				// An empty stored language is replaced by the device culture and stored, otherwise
				// the saved language is used with "en" as the fallback.
				if (deviceCulture != null && SaveData.saveData.GetString ("language") == string.Empty) {
					lm.ChangeLanguage (deviceCulture);
					SaveData.saveData.SetString ("language", deviceCulture.languageCode);
				} else {
					lm.ChangeLanguage (SaveData.saveData.GetString ("language", "en"));
				}
			}
		} catch (FileNotFoundException) {
			Debug.Log ("File Not Found");
			SaveGame ();
		} catch (Exception e) {
			// A save that can't be read or parsed is left as it is on disk.
			Debug.LogError ("data not loaded: " + e.Message);
		}
	}
	//Reset the save data, keeping the audio and language settings.
	public void DeleteGame ()
	{
		float music = SaveData.saveData.GetFloat ("music");
		float sfx = SaveData.saveData.GetFloat ("sfx");
		string language = SaveData.saveData.GetString ("language");
		SaveData.saveData = new SaveData ();
		SaveData.saveData.SetFloat ("music", music);
		SaveData.saveData.SetFloat ("sfx", sfx);
		SaveData.saveData.SetString ("language", language);
		// The reset marks the game as first run again and puts progress back to 1.
		SaveData.saveData.SetBool ("firstTime", true);
		SaveData.saveData.SetFloat ("gameprogress", 1f);
		SaveGame ();


	}
}
