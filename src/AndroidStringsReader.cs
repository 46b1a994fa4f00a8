using UnityEngine;

using System.Xml;
using System.IO;
using System.Collections.Generic;

public class AndroidStringsReader {
	private static XmlTextReader xmlReader;
	private static Dictionary<string, string> dataTable; 
	private static Dictionary<string, string> nextTable;
 
	private static bool DEBUG = false;
	private static string BASE_FILE = "strings";
	private static string BASE_PATH = "Localization/";
	private static string LANGUAGE_CODE = "auto";
	private static string langFolderName = "";
	private static string systemLangCode = ConvertSystemLangToCode(Application.systemLanguage);

	/// <summary>
	/// Resolves "system"/"auto" to a concrete code first, so LANGUAGE_CODE never stays "auto" once
	/// this has run.
	/// </summary>
	public static void LoadLocalization(string pLangCode) {
		SetLanguage(pLangCode);

		// Only "pl" selects a suffixed folder; every other resolved code, including "default",
		// reads the plain "values" folder.
		if(LANGUAGE_CODE.Equals("pl")) {
			langFolderName = "-pl";
		} else {
			langFolderName = "";
		}

		if(DEBUG)
			MainConsts.DebugLog("Loading data from: " + BASE_PATH + "values" + langFolderName + "/" + BASE_FILE);

		// Both tables are rebuilt on every load, so strings from a previously loaded language
		// never survive a switch.
		dataTable = new Dictionary<string, string>();
		nextTable = new Dictionary<string, string>();
		loadFile(BASE_FILE);
		// Loaded after the base file, so a key that also appears in "sceneER" takes the "sceneER"
		// value.
		loadFile("sceneER");
	}

	private static void loadFile(string fileName) {
		// A missing resource makes the cast yield null, and asset.text then throws.
		TextAsset asset = Resources.Load(BASE_PATH + "values" + langFolderName + "/" + fileName) as TextAsset;
		StringReader stringReader = new StringReader(asset.text);

		xmlReader = new XmlTextReader (stringReader);

		if (xmlReader != null) {
			xmlReader.MoveToFirstAttribute ();
			while (xmlReader.Read()) {
				if ( xmlReader.Name == "string" ) {
					string keyValue      = xmlReader.GetAttribute ("name");
					string nextKeyValue  = xmlReader.GetAttribute("next");
					string stringValue = xmlReader.ReadString();
					// Real line breaks in the XML become spaces first, then literal "\n" sequences
					// become line breaks; in the reverse order the new line breaks would be turned
					// into spaces.
					stringValue = stringValue.Replace("\n", " ");
					stringValue = stringValue.Replace("\\n", "\n");
					if(dataTable.ContainsKey(keyValue)) {
						MainConsts.DebugLog("already in table: " + keyValue + " in file: " + fileName);
					}

					// A duplicate key is only logged; the later entry overwrites it. A missing
					// "name" attribute gives a null key, which the dictionary rejects.
					dataTable[keyValue] = stringValue;
					// Stores null when the element has no "next" attribute.
					nextTable[keyValue] = nextKeyValue;
				}
			}
		}else {
			Debug.LogError ("Reading error");
		}
	}
	
	public static string GetString(string pLangCode, string pName) {
		// Compared against the resolved code, so passing "system" or "auto" never matches and
		// reloads both files on every call.
		if(pLangCode.Equals(LANGUAGE_CODE)) {
			return GetString(pName);
		} else {
			LoadLocalization(pLangCode);
			return GetString(pName);
		}
	}

	public static string GetString(string pName) {
		// Lazy first load; LANGUAGE_CODE is still "auto" here, so the system language is tried.
		if(dataTable == null) {
			Debug.LogError("Please call the 'loadLocalizationStrings(string pLangCode)' method for custom language selection. Loading 'auto'.");
			LoadLocalization(LANGUAGE_CODE);
		}

		if(dataTable.ContainsKey(pName)) {
			return dataTable[pName];
		} else {
			Debug.LogError("There is no string with name: " + pName + ". Check the '" + BASE_PATH + "values" + langFolderName + "/" + BASE_FILE + "'");
			return null; 
		}
	}	
	
	/// <summary>
	/// Returns null both for an unknown key and for a key without a "next" attribute.
	/// </summary>
	public static string GetNext(string pName) {
		if(dataTable == null) {
			Debug.LogError("Please call the 'loadLocalizationStrings(string pLangCode)' method for custom language selection. Loading 'auto'.");
			LoadLocalization(LANGUAGE_CODE);
		}
		
		if(nextTable.ContainsKey(pName)) {
			return nextTable[pName];
		} else {
			return null;
		}
	}
	
	public static string GetLangCode() {
		return LANGUAGE_CODE;
	}
	
	private static void SetLanguage(string pLangCode) {
		if(pLangCode.Equals("system") || pLangCode.Equals("auto")) {
			if(IsExists(systemLangCode)) {
				if(DEBUG)
					MainConsts.DebugLog("System language with code '" + systemLangCode +  "' is found. System language will be used. ");
				LANGUAGE_CODE = systemLangCode;
			} else {
				if(DEBUG)
					MainConsts.DebugLog("System language with code '" + systemLangCode + "' not found. Default language will be used.");
				LANGUAGE_CODE = "default";
			}
		} else {
			if(IsExists(pLangCode)) {
				if(DEBUG)
					MainConsts.DebugLog("Custom language with code '" + pLangCode + "' is found. Custom language will be used.");
				LANGUAGE_CODE = pLangCode;
			} else {
				// Asking for "default" directly falls back silently.
				if(!pLangCode.Equals("default"))
					MainConsts.DebugLog("Custom language with code '" + pLangCode + "' not found. Default language will be used.");
				LANGUAGE_CODE = "default";
			}
		}
	}

	private static bool IsExists(string code) {
		TextAsset asset = Resources.Load(BASE_PATH + "values-" + code + "/" + BASE_FILE) as TextAsset;
		if (asset != null) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Unlisted languages map to "default", which SetLanguage then also checks as a folder name.
	/// </summary>
	private static string ConvertSystemLangToCode(SystemLanguage lang){
		switch(lang) {
			case SystemLanguage.Afrikaans: return "af";
			case SystemLanguage.Arabic: return "ar";
			case SystemLanguage.Basque: return "eu";
			case SystemLanguage.Belarusian: return "be";
			case SystemLanguage.Bulgarian: return "bg";
			case SystemLanguage.Catalan: return "ca";
			case SystemLanguage.Chinese: return "zh"; 
			case SystemLanguage.Czech: return "cs";
			case SystemLanguage.Danish: return "da";
			case SystemLanguage.Dutch: return "nl";
			case SystemLanguage.English: return "en";
			case SystemLanguage.Estonian: return "et";
			case SystemLanguage.Faroese: return "fo";
			case SystemLanguage.Finnish: return "fi";
			case SystemLanguage.French: return "fr";
			case SystemLanguage.German: return "de";
			case SystemLanguage.Greek: return "el";
			case SystemLanguage.Hebrew: return "he";
			case SystemLanguage.Hungarian: return "hu";
			case SystemLanguage.Icelandic: return "is";
			case SystemLanguage.Indonesian: return "id";
			case SystemLanguage.Italian: return "it";
			case SystemLanguage.Japanese: return "ja";
			case SystemLanguage.Korean: return "ko";
			case SystemLanguage.Latvian: return "lv";
			case SystemLanguage.Lithuanian: return "lt";
			case SystemLanguage.Norwegian: return "no";
			case SystemLanguage.Polish: return "pl";
			case SystemLanguage.Portuguese: return "pt";
			case SystemLanguage.Romanian: return "ro";
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.SerboCroatian: return "sh";
			case SystemLanguage.Slovak: return "sk";
			case SystemLanguage.Slovenian: return "sl";
			case SystemLanguage.Spanish: return "es";
			case SystemLanguage.Swedish: return "sv";
			case SystemLanguage.Thai: return "th";
			case SystemLanguage.Turkish: return "tr";
			case SystemLanguage.Ukrainian: return "uk";
			case SystemLanguage.Vietnamese: return "vi";
			default: return "default";
		}
	} 
}
