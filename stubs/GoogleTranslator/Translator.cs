// Stand-in for RavSoft.GoogleTranslator.Translator: the online translation service cannot be reached here,
// so Translate returns the text untranslated.
namespace RavSoft.GoogleTranslator
{
    public class Translator
    {
        public string Translate(string sourceText, string sourceLanguage, string targetLanguage)
        {
            return sourceText;
        }
    }
}
