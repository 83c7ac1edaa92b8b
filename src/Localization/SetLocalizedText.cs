/*
 * Fills the TextMeshProUGUI on the same GameObject with a localized string looked up by id. The
 * string is recased according to caseType and then wrapped in the fixed start and end text. It
 * runs once in Start and again whenever a public setter changes the id or the joined text. If no
 * TextMeshProUGUI is present, nothing is written.
 */
using System.Threading;
using DominoStars.Masters;
using TMPro;
using UnityEngine;

namespace DominoStars.Localization
{
    public class SetLocalizedText : MonoBehaviour
    {
        [SerializeField] string stringId;
        [SerializeField] string joinAtStart = "";           
        [SerializeField] string joinAtEnd   = "";           

        [SerializeField] CaseType caseType = CaseType.Unformatted;

        void Start()
        {
            LocalizeText();
        }

        public void LocalizeText(string id)
        {
            stringId = id;
            LocalizeText();            
        }

        public void LocalizeText(string id, string textToStart, string textToEnd)
        {
            stringId = id;
            joinAtStart = textToStart;
            joinAtEnd = textToEnd;
            LocalizeText();
        }

        public void JoinTextAtEnd(string text)
        {
            joinAtEnd = text;
            LocalizeText();
        }

        void LocalizeText()
        {
            string _s = GetStr(stringId);
            _s = joinAtStart + _s + joinAtEnd;

            if (GetComponent<TextMeshProUGUI>())
                GetComponent<TextMeshProUGUI>().text = _s;
        }

        string GetStr(string id)
        {
            switch (caseType)
            {
                case CaseType.UpperFirst: 
                    // The two-character backslash-n sequence in stored text becomes a real line
                    // break before casing. UpperFirst lowercases the text and then title-cases
                    // each word with the current thread's culture, so "hELLO wORLD" becomes "Hello
                    // World".
                    return Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(LocalizationMaster.Instance.GetText(id).Replace("\\n", "\n").ToLower());
                
                case CaseType.Upper:
                    return LocalizationMaster.Instance.GetText(id).Replace("\\n", "\n").ToUpper();

                case CaseType.Lower:
                    return LocalizationMaster.Instance.GetText(id).Replace("\\n", "\n").ToLower();

                default:
                    return LocalizationMaster.Instance.GetText(id).Replace("\\n", "\n");
            }                          
        }
    }
}
