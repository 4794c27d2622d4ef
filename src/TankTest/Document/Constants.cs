/*
 * Names of the custom document properties that hold a template's version and its language code.
 */
namespace TankTest.Document
{
    public class Constants
    {
        public const string FILEATTRKEY_VERSION = "TankTestTemplateVersion";
        public const string FILEATTRKEY_LANG = "TankTestDocLang";
    }
}
