using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Locale strings come from Unity's system language alone. The region is a fixed choice per
/// language, not read from the device.
/// </summary>
public class EnvironmentInfo {
	
	// See http://www.loc.gov/standards/iso639-2/php/English_list.php.
	// At end of each entry, I note the column in the table that was used for this conversion table.
	private static readonly Dictionary<SystemLanguage, string> LanguageDict = new Dictionary<SystemLanguage, string>() {
		{ SystemLanguage.Afrikaans, "af-ZA" }, // table 14.1
		{ SystemLanguage.Arabic, "ar-EG" }, // ar=table 14.3
		{ SystemLanguage.Basque, "eu-ES" }, // table 14.1
		{ SystemLanguage.Belarusian, "be-BY" }, // table 14.2
		{ SystemLanguage.Bulgarian, "bg-BG" }, // table 14.1
		{ SystemLanguage.Catalan, "ca-ES" }, // table 14.1
		{ SystemLanguage.Chinese, "zh-CN" }, // table 14.3
		{ SystemLanguage.Czech, "cs-CZ" }, // cs=table 14.3
		{ SystemLanguage.Danish, "da-DK" }, // table 14.1
		{ SystemLanguage.Dutch, "nl-NL" }, // table 14.3
		{ SystemLanguage.English, "en-US" }, // en=table 14.3; en-US=basic latin
		{ SystemLanguage.Estonian, "et-EE" }, // table 14.1
		{ SystemLanguage.Faroese, "fo-FO" }, // table 14.1
		{ SystemLanguage.Finnish, "fi-FI" }, // table 14.1
		{ SystemLanguage.French, "fr-FR" }, // fr=table 14.3
		{ SystemLanguage.German, "de-DE" }, // table 14.3
		{ SystemLanguage.Greek, "el-GR" }, // el=table 14.3
		{ SystemLanguage.Hebrew, "he-IL" }, // he=table 14.3
		{ SystemLanguage.Hungarian, "hu-HU" }, // table 14.1
		{ SystemLanguage.Icelandic, "is-IS" }, // table 14.1
		{ SystemLanguage.Indonesian, "id-ID" }, // table 14.2
		{ SystemLanguage.Italian, "it-IT" }, // table 14.3
		{ SystemLanguage.Japanese, "ja-JP" }, // ja=table 14.2
		{ SystemLanguage.Korean, "ko-KR" }, // table 14.1
		{ SystemLanguage.Latvian, "lv-LV" }, // table 14.1
		{ SystemLanguage.Lithuanian, "lt-LT" }, // table 14.1
		{ SystemLanguage.Norwegian, "nb-NO" }, // Norwegian Bokmal; table 14.1; no=’macro language’; bo=table 14.3
		{ SystemLanguage.Polish, "pl-PL" }, // table 14.1
		{ SystemLanguage.Portuguese, "pt-PT" }, // pt=table 14.3
		{ SystemLanguage.Romanian, "ro-RO" }, // ‘ro’ is marked bibliographic; table 14.1
		{ SystemLanguage.Russian, "ru-RU" }, // table 14.3
		{ SystemLanguage.SerboCroatian, "un-UN" },
		{ SystemLanguage.Slovak, "sk-SK" }, // table 14.3
		{ SystemLanguage.Slovenian, "sl-SI" }, // sl=table 14.3
		{ SystemLanguage.Spanish, "es-ES" }, // es=table 14.3
		{ SystemLanguage.Swedish, "sv-SE" }, // table 14.3
		{ SystemLanguage.Thai, "th-TH" }, // table 14.1
		{ SystemLanguage.Turkish, "tr-TR" }, // table 14.1
		{ SystemLanguage.Ukrainian, "uk-UA" }, // table 14.1
		{ SystemLanguage.Vietnamese, "vi-VN" }, // table 14.2
		{ SystemLanguage.Unknown, "xx-XX" }, // completely made-up, but here for completeness
	};
	
	/// <summary>
	/// Returns a fixed string on every call, not read from the running application.
	/// </summary>
	public static string PackageName {
		get {
			return "com.melrarel.games.privebex";
		}
	}
	
	/**
	 * @return Two-letter country code, in upper case, as determined by LanguageDict.
	 * @return "XX" if the language is not in LanguageDict.
	 **/
	public static string TwoLetterISORegionName {
		get {
			// Every table value holds exactly one hyphen, so index 1 is the region part; "pt-PT"
			// gives "PT". A value added without a hyphen would make this throw.
			if (LanguageDict.ContainsKey(Application.systemLanguage))
				return LanguageDict[Application.systemLanguage].Split('-')[1];
			return "XX";
		}
	}
	
	/**
	 * @return Two-letter language code, in lower case, as determined by LanguageDict.
	 * @return "xx" if the language is not in LanguageDict.
	 **/
	public static string TwoLetterISOLanguageName {
		get {
			// Index 0 is the language part; "nb-NO" gives "nb".
			if (LanguageDict.ContainsKey(Application.systemLanguage))
				return LanguageDict[Application.systemLanguage].Split('-')[0];
			return "xx";
		}
	}
	
	/**
	 * @return Locale name as determined by LanguageDict.
	 * @return “xx-XX” (a made-up country code) if the language is not in LanguageDict.
	 **/
	public static string LanguageName {
		get {
			// Languages absent from the table get the same "xx-XX" that SystemLanguage.Unknown
			// maps to, so callers cannot tell the two cases apart.
			if (LanguageDict.ContainsKey(Application.systemLanguage))
				return LanguageDict[Application.systemLanguage];
			return "xx-XX";
		}
	}
}
