/*
 * Loads localized strings: Awake picks the TextAsset for the device's system language and parses
 * it as JSON, and Start copies each entry of the "data" array into a key-to-value dictionary. The
 * first instance becomes the static instance and survives scene loads; Start relies on Awake
 * having already parsed config.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace EGO
{
	public class TextInitialization : MonoBehaviour 
	{
		public static TextInitialization instance;

		public TextAsset EnglishText;
		public TextAsset GermanText;
	    public TextAsset PortugalText;
	    public TextAsset SpanishText;
		public TextAsset FrenchText;
		public TextAsset ItalianText;

		JSONNode config;
		public Dictionary<string, string> dictionary;

		int countElements;


		void Awake()
		{
			if(instance != null)
				return;
			instance = this;

			LoadTextConfigurations ();
		}

	

		void Start()
		{
			// A second instance loads nothing and is not kept across loads.
			if (instance != this)
				return;
			DontDestroyOnLoad(gameObject);
			dictionary = new Dictionary<string, string>();
			// Number of entries in the data array; each entry is read for its key and value
			// fields.
			countElements = getCountKeys("data");
			LoadDictionary();
		}

		void LoadTextConfigurations()
		{

            switch (Application.systemLanguage)
            {

                case SystemLanguage.English:
                    config = JSON.Parse(EnglishText.text);
                    break;
                case SystemLanguage.German:
                    config = JSON.Parse(GermanText.text);
                    break;
                case SystemLanguage.Portuguese:
                    config = JSON.Parse(PortugalText.text);
                    break;
                case SystemLanguage.Spanish:
                    config = JSON.Parse(SpanishText.text);
                    break;
                case SystemLanguage.French:
                    config = JSON.Parse(FrenchText.text);
                    break;
                case SystemLanguage.Italian:
                    config = JSON.Parse(ItalianText.text);
                    break;
                // Languages without their own asset read the English text.
                default:
                    config = JSON.Parse(EnglishText.text);
                    break;
            }
		
		}

		void LoadDictionary()
		{
			for (int i = 0; i < countElements; i++)
			{
				
				// Dictionary.Add throws on a repeated key, so each key in the data array must be
				// unique.
				dictionary.Add(getKeys("data",i),getValue("data",i));

			}
		}


		/// <summary>
		/// Reads the value field of entry pageIndex inside the named array of the parsed config.
		/// </summary>
		public string getValue(string dialogName, int pageIndex)
		{
			return config[dialogName][pageIndex]["value"];
		}

		public string getKeys(string dialogName, int pageIndex)
		{
			return config[dialogName][pageIndex]["key"];
		}

		public int getCountKeys(string key)
		{
			return config[key].Count;
		}

	}
}
