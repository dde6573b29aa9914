/*
 * Looks up translated strings in a JSON text asset loaded from Resources, indexed first by text ID
 * and then by a language code.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public static class Translations{

  private static string pathToJSON = "translations";
  private static Dictionary<SystemLanguage, string> languageHash;

  /// <summary>
  /// Builds the language map, and must run before GetTextByID, which reads it. English maps to EN
  /// and all three Chinese variants map to CN.
  /// </summary>
  public static void Initialize(){
    languageHash = new Dictionary<SystemLanguage, string>();
    languageHash.Add(SystemLanguage.English, "EN");
    languageHash.Add(SystemLanguage.Chinese, "CN");
    languageHash.Add(SystemLanguage.ChineseSimplified, "CN");
    languageHash.Add(SystemLanguage.ChineseTraditional, "CN");
  }

  public static string GetTextByID(string ID){
    return GetTextByID(ID, Application.systemLanguage);
  }

  public static string GetTextByID(string ID, SystemLanguage lang){
    // The asset is loaded and parsed again on every lookup; if the asset is absent, the result is
    // an empty string.
    TextAsset jsonFile = Resources.Load<TextAsset>(pathToJSON);
    if (jsonFile != null){
      JSONNode translations = JSON.Parse(jsonFile.text);

      string langKey;
      // Any language without a mapping falls back to EN.
      if (!languageHash.TryGetValue(lang, out langKey)){
        langKey = "EN";
      }

      return translations[ID][langKey].Value;

    }
		return string.Empty;
  }

  private static string LanguageToKey(){
    return string.Empty;
  }

}
