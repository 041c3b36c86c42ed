using System.Xml.Linq;

namespace SharedTypes
{
    /// <summary>
    /// Holds information about one language
    /// </summary>
    public sealed class LanguageInfo
    {
        /// <summary>
        /// FromXML returns this shared instance when the root is not "language". All fields are
        /// blank and LCID is 0, so IsEmpty is true.
        /// </summary>
        public static readonly LanguageInfo Empty = new LanguageInfo(string.Empty, string.Empty, string.Empty, 0);
        private const string LanguageXMLNodeName = "language";
        private const string NameXMLNodeName = "name";
        private const string DisplayNameXMLNodeName = "displayname";
        private const string NativeNameXMLNodeName = "nativename";
        private const string LCIDXMLNodeName = "lcid";

        /// <summary>
        /// Gets or sets the internal language name, such as "fr"
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the display name for the user interface, such as "Japanese"
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets or sets the native name for the user interface, such as "日本語"
        /// </summary>
        public string NativeName { get; private set; }

        /// <summary>
        /// Gets or sets the LCID for this language, such as 1035
        /// </summary>
        public int LCID { get; private set; }

        /// <summary>
        /// Equality compares by value, not by reference. Two nulls are equal, and null never equals
        /// an instance.
        /// </summary>
        public static bool operator ==(LanguageInfo a, LanguageInfo b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }

            // a is known to be non-null here; EqualsLanguageInfo returns false when b is null.
            return a.EqualsLanguageInfo(b);
        }

        /// <summary>
        /// Determines whether the specified System.Object is not equal to the current LanguageInfo
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if the specified System.Object is not equal to the current LanguageInfo; otherwise, false</returns>
        public static bool operator !=(LanguageInfo a, LanguageInfo b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Gets a value indicating whether the language is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // All four fields must be blank. An instance with only LCID set is not empty.
                return string.IsNullOrEmpty(Name)
                       && string.IsNullOrEmpty(DisplayName)
                       && string.IsNullOrEmpty(NativeName)
                       && LCID == 0;
            }
        }

        /// <summary>
        /// Creates a new instance of the LanguageInfo class
        /// </summary>
        /// <param name="inName">Specifies the internal language name, such as "fr"</param>
        /// <param name="inDisplayName">Specifies the display name for the user interface, such as "Japanese"</param>
        /// <param name="inNativeName">Specifies the native name for the user interface, such as "日本語"</param>
        /// <param name="inLCID">Specifies the LCID for this language, such as 1035</param>
        public LanguageInfo(string inName, string inDisplayName, string inNativeName, int inLCID)
        {
            Name = inName;
            DisplayName = inDisplayName;
            NativeName = inNativeName;
            LCID = inLCID;
        }

        /// <summary>
        /// Gets a new instance of the LanguageInfo class
        /// </summary>
        /// <param name="inXML">Specifies the XML string from which to create the new LanguageInfo</param>
        /// <returns>A new LanguageInfo based on the specified XML string</returns>
        public static LanguageInfo FromXML(string inXML)
        {
            var doc = XDocument.Parse(inXML);
            // The root must be named exactly "language" (case-sensitive). Any other root yields
            // Empty rather than an error.
            XElement root = doc.Element(LanguageXMLNodeName);

            if (root != null)
            {
                // Element returns null for a missing child, so each of the four children is
                // required or a NullReferenceException is thrown.
                string name = root.Element(NameXMLNodeName).Value;
                string disp = root.Element(DisplayNameXMLNodeName).Value;
                string nat = root.Element(NativeNameXMLNodeName).Value;
                string lcidString = root.Element(LCIDXMLNodeName).Value;
                int lcid;

                // A missing or non-numeric LCID value becomes 0 instead of failing the parse.
                if (!int.TryParse(lcidString, out lcid))
                {
                    lcid = 0;
                }

                return new LanguageInfo(name, disp, nat, lcid);
            }

            return Empty;
        }

        /// <summary>
        /// Determines whether the given object equals this object
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>Returns true if the given objects are equal. Otherwise false</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (ReferenceEquals(obj, this))
            {
                return true;
            }

            var lang = obj as LanguageInfo;
            if (ReferenceEquals(lang, null))
            {
                return false;
            }

            return EqualsLanguageInfo(lang);
        }

        /// <summary>
        /// Gets the hash code for this instance
        /// </summary>
        /// <returns>Returns the hash code for this instance</returns>
        public override int GetHashCode()
        {
            // The fields are XORed together and blank strings add nothing. Equal instances always
            // get equal hashes, but swapping DisplayName and NativeName gives the same hash too.
            int hash = 0;

            if (!string.IsNullOrEmpty(Name))
            {
                hash ^= Name.GetHashCode();
            }

            if (!string.IsNullOrEmpty(DisplayName))
            {
                hash ^= DisplayName.GetHashCode();
            }

            if (!string.IsNullOrEmpty(NativeName))
            {
                hash ^= NativeName.GetHashCode();
            }

            return hash ^ LCID.GetHashCode();
        }

        /// <summary>
        /// Determines whether the given LanguageInfo contains the same information as this one
        /// </summary>
        /// <param name="inLang">Specifies the LanguageInfo to compare</param>
        /// <returns>True if the LanguageInfos are equal. Otherwise false</returns>
        public bool EqualsLanguageInfo(LanguageInfo inLang)
        {
            if (ReferenceEquals(inLang, null))
            {
                return false;
            }

            // Ordinal, case-sensitive comparison. Unlike IsEmpty, a null name and an empty name
            // are not equal here.
            return Name == inLang.Name
                && DisplayName == inLang.DisplayName
                && NativeName == inLang.NativeName
                && LCID == inLang.LCID;
        }

        /// <summary>
        /// Gets a description of this language readable by humans
        /// </summary>
        /// <returns>String containing the human-readable description of this language</returns>
        public override string ToString()
        {
            if (IsEmpty)
            {
                return "Empty";
            }

            // Example: Name "fr", DisplayName "French", LCID 1036 gives "French (fr - 1036)".
            return string.Format("{0} ({1} - {2})", DisplayName, Name, LCID);
        }

        /// <summary>
        /// Converts this instance of the LanguageInfo class to an XML representation
        /// </summary>
        /// <returns>A string containing the XML representation</returns>
        public string ToXML()
        {
            // Element names match the constants FromXML reads, so the output parses back through
            // FromXML. A null field is written as an empty element and reads back as "".
            return string.Format("<{0}><{1}>{2}</{1}><{3}>{4}</{3}><{5}>{6}</{5}><{7}>{8}</{7}></{0}>", LanguageXMLNodeName, NameXMLNodeName, Name, DisplayNameXMLNodeName, DisplayName, NativeNameXMLNodeName, NativeName, LCIDXMLNodeName, LCID);
        }
    }
}
