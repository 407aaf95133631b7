/*
 * Picks the translation text asset whose name matches the device's system language and serves
 * translated strings from a static dictionary shared by every instance. Awake gathers the assigned
 * per-language assets into Texts and then calls InitStringsList, but only while
 * isStringsInitialized is false. Get triggers Awake itself whenever that flag is still false.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class L18n: MonoBehaviour
{

	#region TextAsset
	/// <summary>
	/// Each asset is matched by its name, so it has to be named like a SystemLanguage value, such
	/// as French or Unknown.
	/// </summary>
	public TextAsset AfrikaansTexts;
	public TextAsset ArabicTexts;
	public TextAsset BasqueTexts;
	public TextAsset BelarusianTexts;
	public TextAsset BulgarianTexts;
	public TextAsset CatalanTexts;
	public TextAsset ChineseTexts;
	public TextAsset CzechTexts;
	public TextAsset DanishTexts;
	public TextAsset DutchTexts;
	public TextAsset EnglishTexts;
	public TextAsset EstonianTexts;
	public TextAsset FaroeseTexts;
	public TextAsset FinnishTexts;
	public TextAsset FrenchTexts;
	public TextAsset GermanTexts;
	public TextAsset GreekTexts;
	public TextAsset HebrewTexts;
	public TextAsset HugarianTexts;
	public TextAsset IcelandicTexts;
	public TextAsset IndonesianTexts;
	public TextAsset ItalianTexts;
	public TextAsset JapaneseTexts;
	public TextAsset KoreanTexts;
	public TextAsset LatvianTexts;
	public TextAsset LithuanianTexts;
	public TextAsset NorwegianTexts;
	public TextAsset PolishTexts;
	public TextAsset PortugueseTexts;
	public TextAsset RomanianTexts;
	public TextAsset RussianTexts;
	public TextAsset SerboCroatianTexts;
	public TextAsset SlovakTexts;
	public TextAsset SlovenianTexts;
	public TextAsset SpanishTexts;
	public TextAsset SwedishTexts;
	public TextAsset ThaiTexts;
	public TextAsset TurkishTexts;
	public TextAsset UkrainianTexts;
	public TextAsset VietnameseTexts;
	public TextAsset UnknownTexts;
	#endregion
	
	/**
	 * List of translations filenames
	 * Translation codes: http://unicode.org/cldr/utility/languageid.jsp?a=af
	 */
	private List<TextAsset> Texts = new List<TextAsset>();
	
	/// <summary>
	/// This field is static, so lookups through any L18n instance read the same map.
	/// </summary>
	[NonSerialized] static private Dictionary<string, string> strings = new Dictionary<string, string>();
	[NonSerialized] static private bool isStringsInitialized = false;
	
	/// <summary>
	/// Unassigned inspector slots are skipped, so Texts holds only the assigned assets. They are
	/// kept in this fixed order, which is also the order GetLocalTexts searches.
	/// </summary>
	private void InitTextsList()
	{
		if(AfrikaansTexts != null) Texts.Add(AfrikaansTexts);
		if(ArabicTexts != null) Texts.Add(ArabicTexts);
		if(BasqueTexts != null) Texts.Add(BasqueTexts);
		if(BelarusianTexts != null) Texts.Add(BelarusianTexts);
		if(BulgarianTexts != null) Texts.Add(BulgarianTexts);
		if(CatalanTexts != null) Texts.Add(CatalanTexts);
		if(ChineseTexts != null) Texts.Add(ChineseTexts);
		if(CzechTexts != null) Texts.Add(CzechTexts);
		if(DanishTexts != null) Texts.Add(DanishTexts);
		if(DutchTexts != null) Texts.Add(DutchTexts);
		if(EnglishTexts != null) Texts.Add(EnglishTexts);
		if(EstonianTexts != null) Texts.Add(EstonianTexts);
		if(FaroeseTexts != null) Texts.Add(FaroeseTexts);
		if(FinnishTexts != null) Texts.Add(FinnishTexts);
		if(FrenchTexts != null) Texts.Add(FrenchTexts);
		if(GermanTexts != null) Texts.Add(GermanTexts);
		if(GreekTexts != null) Texts.Add(GreekTexts);
		if(HebrewTexts != null) Texts.Add(HebrewTexts);
		if(HugarianTexts != null) Texts.Add(HugarianTexts);
		if(IcelandicTexts != null) Texts.Add(IcelandicTexts);
		if(IndonesianTexts != null) Texts.Add(IndonesianTexts);
		if(ItalianTexts != null) Texts.Add(ItalianTexts);
		if(JapaneseTexts != null) Texts.Add(JapaneseTexts);
		if(KoreanTexts != null) Texts.Add(KoreanTexts);
		if(LatvianTexts != null) Texts.Add(LatvianTexts);
		if(LithuanianTexts != null) Texts.Add(LithuanianTexts);
		if(NorwegianTexts != null) Texts.Add(NorwegianTexts);
		if(PolishTexts != null) Texts.Add(PolishTexts);
		if(PortugueseTexts != null) Texts.Add(PortugueseTexts);
		if(RomanianTexts != null) Texts.Add(RomanianTexts);
		if(RussianTexts != null) Texts.Add(RussianTexts);
		if(SerboCroatianTexts != null) Texts.Add(SerboCroatianTexts);
		if(SlovakTexts != null) Texts.Add(SlovakTexts);
		if(SlovenianTexts != null) Texts.Add(SlovenianTexts);
		if(SpanishTexts != null) Texts.Add(SpanishTexts);
		if(SwedishTexts != null) Texts.Add(SwedishTexts);
		if(ThaiTexts != null) Texts.Add(ThaiTexts);
		if(TurkishTexts != null) Texts.Add(TurkishTexts);
		if(UkrainianTexts != null) Texts.Add(UkrainianTexts);
		if(VietnameseTexts != null) Texts.Add(VietnameseTexts);
		if(UnknownTexts != null) Texts.Add(UnknownTexts);
	}
	
	/// <summary>
	/// Compares each asset's name to the enum name of Application.systemLanguage; for example,
	/// SystemLanguage.German gives "German". The first match in Texts wins, and null is returned
	/// when nothing matches or Texts is empty.
	/// </summary>
	private TextAsset GetLocalTexts()
	{
		var systemLanguage = Application.systemLanguage.ToString();
		foreach(TextAsset texts in Texts)
		{
			if(texts.name == systemLanguage)
				return texts;
		}
		return null;
	}
	
	public void Awake()
	{
		// The flag is static, so another L18n instance skips building the lists when the strings
		// are already loaded.
		if(!isStringsInitialized)
		{
			InitTextsList();
			InitStringsList();
		}
	}
	
	/**
	 * @param text si la traduction n'existe pas, le text est retourné non modifié
	 */
	public string Get(string text)
	{
		// This lets Get work even when it is called before this component's Awake has run, such as
		// from another object's Awake.
		if(!isStringsInitialized)
			Awake();
		// Checking ContainsKey before indexing avoids the KeyNotFoundException that the Dictionary
		// indexer throws on a missing key.
		return strings.ContainsKey(text) ? strings[text] : text;
	}
}
