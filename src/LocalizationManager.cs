/*
 * A lazily created singleton that serves localized strings by ID. On the first GetText call it
 * reads the device language, loads the XML string table from Resources into one ID-to-text
 * dictionary per supported language code, and maps the language name to a code, falling back to
 * "en". Lookups then read only the dictionary of the chosen code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;

public class LocalizationManager
{

	public static LocalizationManager instance;
	private Dictionary<string,Dictionary<string,string>> localizedContent ;
	private bool initialized = false;

    /// <summary>
    /// Each code here must match a public field name on the XML node type, because initStrings
    /// reads those fields by name through reflection.
    /// </summary>
    private string[] languages ={"en","de","fr","es","pt","it"};

	/// <summary>
	/// Maps SystemLanguage names, as given by ToString, to codes in languages; any name not listed
	/// here ends up as "en" in init.
	/// </summary>
	private Dictionary<string,string> unityLanguages = new Dictionary<string, string>();

	private string _currentLanguage = "en";

	public LocalizationManager (){

		unityLanguages.Add("English","en");
		unityLanguages.Add("German","de");
		unityLanguages.Add("French","fr");
		unityLanguages.Add("Spanish","es");
		unityLanguages.Add("Portuguese","pt");
		unityLanguages.Add("Italian","it");
		unityLanguages.Add("Slovak","en");
	}

	public static LocalizationManager i{
		get{
			if(instance == null){
				instance = new LocalizationManager();
			}
			return instance;
		}
	}

	public string GetText(string ID){
		if( !initialized){
			// The first lookup triggers loading, so no separate setup call is needed.
			init(GetApplicationSystemLanguage().ToString());
		}
		try{
			// Turns the two-character sequence backslash-n stored in the XML into a real line
			// break. A missing language or ID returns an empty string.
			return localizedContent[_currentLanguage][ID].Replace("\\n","\n");
		}
		
		catch (KeyNotFoundException){
			return string.Empty;
		}
		
	}
	
	public void initStrings(){
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(XMLLocalizedStringContainer));

		TextAsset locStringResource = Resources.Load("localized_texts" + "/" + "LStrings") as TextAsset;
		Stream stream = new MemoryStream(locStringResource.bytes,false);
		
		XMLLocalizedStringContainer items = (xmlSerializer.Deserialize(stream) as XMLLocalizedStringContainer);
		stream.Close();
		
		
		// localizedContent must already exist, as init creates it before calling this. IDs must be
		// unique, since Dictionary.Add throws on a repeat.
		for(int i = 0; i < languages.Length ; i++){
			Dictionary<string,string> loc = new Dictionary<string,string>();
			string language = languages[i];
			for(int r = 0; r < items.xmlLocalizedStringNodes.Count ; r++){
				Type dataType= items.xmlLocalizedStringNodes[r].GetType();
				
				FieldInfo fieldInfo = dataType.GetField(language);
				
				string val = (string) fieldInfo.GetValue(items.xmlLocalizedStringNodes[r]);
				loc.Add(items.xmlLocalizedStringNodes[r].id,val);
				
				
			}
			localizedContent.Add(language,loc);
		}

	}

	public static SystemLanguage GetApplicationSystemLanguage(){
		string lang="English";
		try{
			AndroidJavaClass cls_Locale = new AndroidJavaClass("java/util/Locale");
			AndroidJavaObject objLocale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
			AndroidJavaObject objLocale_US = cls_Locale.GetStatic<AndroidJavaObject>("US");
			// Asks Android for the default locale's language name written in US English, such as
			// "German", so it can be parsed as a SystemLanguage name.
			lang = objLocale.Call<string>("getDisplayLanguage",objLocale_US);
		}catch{
			// Off Android the Java call throws, so Unity's own reported language is used instead.
			return Application.systemLanguage;
		}

		SystemLanguage slang;

		try{
			slang = (SystemLanguage)Enum.Parse (typeof(SystemLanguage), lang);
		}
		catch{
			// A name with no matching enum member becomes Unknown, which init maps to "en".
			slang = SystemLanguage.Unknown;
		}

		return slang;
	}
	
	public void init(string currentLanguage){
		initialized = true;
		localizedContent  = new Dictionary<string,Dictionary<string,string>> ();
		
		initStrings();

		string newLanguage = string.Empty;
		if( unityLanguages.TryGetValue(currentLanguage, out newLanguage) ){
			_currentLanguage = newLanguage;
		}
		else{
			_currentLanguage = "en";
		}
		
	}

}
