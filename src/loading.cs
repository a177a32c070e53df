/*
 * Chooses the UI language, records first-run progress, then types the localized "loading" text
 * letter by letter in repeated passes before opening the menu scene. Start does the setup and
 * launches the coroutine, which uses the language manager cached in Start.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loading : MonoBehaviour {
	public Text txt;
	private Animator anim;
	private LanguageManager lm;
	private string language;
	[SerializeField]
	private Text userTxt;

	[SerializeField]
	private Text back;

	[SerializeField]
	private Text refresh;

	[SerializeField]
	private Text sure;

	[SerializeField]
	private Text yes;

	[SerializeField]
	private Text no;

	[SerializeField]
	private GameObject image;

	// Use this for initialization
	void Start () {
		lm = LanguageManager.Instance;
		SmartCultureInfo culture = lm.GetDeviceCultureIfSupported();
		// A detected device culture is applied and saved only when no language is stored yet;
		// otherwise the stored code is used, falling back to "en".
		if (culture != null && SaveData.saveData.GetString ("language") == string.Empty) {
			lm.ChangeLanguage (culture);
			SaveData.saveData.SetString ("language", culture.languageCode);
		} else {
			lm.ChangeLanguage (SaveData.saveData.GetString ("language", "en"));
		}

		anim = GetComponent<Animator> ();
		anim.SetFloat ("Speed", 30);
		StartCoroutine ("fun");
		if (!SaveData.saveData.GetBool ("firstTime")) {
			SaveData.saveData.SetFloat ("gameprogress", 1f);
			SaveData.saveData.SetBool ("firstTime", true);
		}
		Time.timeScale = 1;

	}

	IEnumerator fun()
	{
		yield return null;
		// Runs length plus one passes; for a 7-letter text each pass takes 0.7 s plus 0.5 s, about
		// 9.6 s in all.
		for (int d = 0; d <= lm.GetTextValue ("loading").Length; d++) {
			txt.text = string.Empty;
			for (int i = 0; i < lm.GetTextValue ("loading").Length; i++) {
				txt.text += lm.GetTextValue ("loading").Substring (i, 1);
				yield return new WaitForSeconds (0.1f);
				Time.timeScale = 1;
			}
			yield return new WaitForSeconds (0.5f);
		}
		if (SceneManager.GetActiveScene ().name == "LogoNext") {
			SceneManager.LoadSceneAsync ("menu3d");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}

}
