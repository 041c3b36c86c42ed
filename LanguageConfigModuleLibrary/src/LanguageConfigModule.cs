using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ConfigModuleUtilsLibrary.Registry;
using Microsoft.Win32;
using SharedTypes;
using Unity;

namespace LanguageConfigModuleLibrary
{
    /// <summary>
    /// The player's language: the languages it can be set to, and the one selected, kept in the registry as its LCID
    /// in the client's form, eight hex digits ("00000409").
    /// </summary>
    public class LanguageConfigModule
    {
        private const string LanguagePath = @"\SOFTWARE\Inspiration Matters\NordaVo\Player\Default\Options\Language";

        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        /// <summary>
        /// A LanguageList of the specific cultures, by display name, serialized as the client reads it.
        /// </summary>
        public string AllLanguagesAsXML
        {
            get
            {
                var languages = new LanguageList();
                languages.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(culture => new LanguageItem
                {
                    DisplayName = culture.DisplayName,
                    LCID = culture.LCID.ToString("X8"),
                    Name = culture.Name
                }));
                languages.Sort();
                var text = new StringWriter();
                new XmlSerializer(typeof(LanguageList)).Serialize(text, languages);
                return text.ToString();
            }
        }

        /// <summary>
        /// The LCID of the selected language, in eight hex digits; the current culture's until one is selected.
        /// </summary>
        public string SelectedLanguageId
        {
            get { return Registry.ReadStringValue(RegistryHive.LocalMachine, LanguagePath, CultureInfo.CurrentCulture.LCID.ToString("X8")); }
            set { Registry.WriteStringValue(RegistryHive.LocalMachine, LanguagePath, value); }
        }
    }
}
