// Stand-in for the SmartLocalization plug-in, written from the game's calls:
// the scripts read only languageCode and nativeName.
namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string nativeName;

        public SmartCultureInfo(string languageCode, string nativeName)
        {
            this.languageCode = languageCode;
            this.nativeName = nativeName;
        }
    }
}
