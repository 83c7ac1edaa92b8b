/*
 * Loads localized strings from an XML resource into one dictionary per language code, then serves
 * text by id for the chosen language. Instance lazily creates a shared object. Initialize must run
 * before GetText because it creates the content dictionary, fills it through InitStrings, and maps
 * a language name to a code. GetApplicationSystemLanguage reads the Android default locale's
 * English display name and parses it into SystemLanguage.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace DominoStars.Masters
{
    public class LocalizationMaster
    {
        private static LocalizationMaster _instance;
        public static LocalizationMaster Instance
        {
            get
            {
                return _instance ?? (_instance = new LocalizationMaster());
            }
        }

        public LocalizationMaster()
        {
            _unityLanguages.Add("English", "en");
            _unityLanguages.Add("German", "de");
            _unityLanguages.Add("French", "fr");
            _unityLanguages.Add("Spanish", "es");
            _unityLanguages.Add("Portuguese", "pt");
            _unityLanguages.Add("Italian", "it");
            _unityLanguages.Add("Russian", "ru");
            _unityLanguages.Add("Slovak", "en"); // FALLBACK for no slovak
        }

        // all languages as strings
        private readonly string[] _languages = { "en", "de", "fr", "es", "pt", "it", "ru" };
        /// <summary>
        /// Keys are English language names as passed to Initialize, and values are codes used as
        /// keys of _localizedContent.
        /// </summary>
        private readonly Dictionary<string, string> _unityLanguages = new Dictionary<string, string>();
        // container for localized strings <language, <key, value>>
        private Dictionary<string, Dictionary<string, string>> _localizedContent;
        // current language variable
        private string _currentLanguage = "en";

        // inits all strings
        private void InitStrings()
        {
            // create serializer
            var serializer = new XmlSerializer(typeof(XMLLocalizedStringContainer));
            // retrieve xml file
            var localizedText = Resources.Load("localized_texts/LStrings") as TextAsset;

            // With no resource, every language stays absent, so GetText returns "" for each id.
            if (localizedText == null)
                return;

            // convert text xml to stream
            var stream = new MemoryStream(localizedText.bytes, false);
            var xmlData =
                serializer.Deserialize(stream)
                    as XMLLocalizedStringContainer;
            stream.Close();

            // Each code in _languages must match a field name on the node type, because the code
            // is read by reflection through GetField. If xmlData is null, each language still gets
            // an empty dictionary. A repeated id makes Add throw.
            for (var i = 0; i < _languages.Length; i++)
            {
                // create temporary dictionary
                var tempDictionary = new Dictionary<string, string>();

                // get all strings by current language
                var currentLanguage = _languages[i];

                if (xmlData != null)
                    for (var j = 0; j < xmlData.xmlLocalizedStringNodes.Count; j++)
                    {
                        // get field by language name and put into text
                        var text =
                            (string)
                            xmlData.xmlLocalizedStringNodes[j].GetType().GetField(currentLanguage).GetValue(
                                xmlData.xmlLocalizedStringNodes[j]);
                        // put localized text into temporary dictionary with id
                        tempDictionary.Add(xmlData.xmlLocalizedStringNodes[j].id, text);

                    }
                // put temporary dictionary into language-averaged dictionary
                _localizedContent.Add(currentLanguage, tempDictionary);
            }
        }
        
        public static SystemLanguage GetApplicationSystemLanguage() {
            var langCode = "English";
            // If any Java call throws, the method returns Application.systemLanguage instead.
            try {
                var androidJavaClass = new AndroidJavaClass("java/util/Locale");
                var androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getDefault", new object[0]);
                // Passing Locale.US makes the display name English, for example "German", so it
                // can match SystemLanguage member names.
                var value = androidJavaClass.GetStatic<AndroidJavaObject>("US");
                langCode = androidJavaObject.Call<string>("getDisplayLanguage", new object[1] { value });
            } catch {
                return Application.systemLanguage;
            }

            SystemLanguage language;
            try {
                // "German" parses to SystemLanguage.German. A name with no matching member becomes
                // Unknown.
                language = (SystemLanguage) System.Enum.Parse(typeof(SystemLanguage), langCode);
                
            } catch {
                language = SystemLanguage.Unknown;
            }

            return language;
        }
        
        public void Initialize(string currentLanguage)
        {
            // A fresh dictionary on each call lets Initialize run again without duplicate language
            // keys.
            _localizedContent = new Dictionary<string, Dictionary<string, string>>();

            InitStrings();
            
            // "German" maps to "de". Names not in _unityLanguages, such as "Unknown", fall back to
            // "en".
            _currentLanguage = _unityLanguages.TryGetValue(currentLanguage, out var lang) ? lang : "en";
        }

        public string GetText(string id)
        {
            try
            {
                // A missing language or id throws KeyNotFoundException, which is turned into an
                // empty string.
                return _localizedContent[_currentLanguage][id];
            }
            catch (KeyNotFoundException)
            {
                return "";
            }
        }
    }
}
