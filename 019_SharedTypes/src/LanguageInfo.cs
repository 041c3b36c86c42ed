/*
 * Describes one language by name, display name, native name and LCID, compared by value and
 * round-tripped through a small XML element. FromXML reads a root named language with name,
 * displayname, nativename and lcid children, and returns Empty when the root has another name.
 * ToXML writes the same layout. The ==, Equals and GetHashCode members all agree on comparing the
 * four fields.
 */
using System.Xml.Linq;

namespace SharedTypes
{
    public sealed class LanguageInfo
    {
        private const string LanguageXMLNodeName = "language";
        private const string NameXMLNodeName = "name";
        private const string DisplayNameXMLNodeName = "displayname";
        private const string NativeNameXMLNodeName = "nativename";
        private const string LCIDXMLNodeName = "lcid";

        /// <summary>
        /// Shared blank instance, returned by FromXML when the root is not a language element.
        /// </summary>
        public static readonly LanguageInfo Empty = new LanguageInfo(string.Empty, string.Empty, string.Empty, 0);

        public LanguageInfo(string inName, string inDisplayName, string inNativeName, int inLCID)
        {
            Name = inName;
            DisplayName = inDisplayName;
            NativeName = inNativeName;
            LCID = inLCID;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public string NativeName { get; private set; }
        public int LCID { get; private set; }

        /// <summary>
        /// Null on the left equals only null on the right; otherwise EqualsLanguageInfo compares
        /// field by field and returns false for a null right side.
        /// </summary>
        public static bool operator ==(LanguageInfo a, LanguageInfo b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.EqualsLanguageInfo(b);
        }

        public static bool operator !=(LanguageInfo a, LanguageInfo b)
        {
            return !(a == b);
        }

        public bool IsEmpty
        {
            // A separately built blank instance also counts as empty, because null and empty
            // strings are treated alike here.
            get { return (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(DisplayName) && string.IsNullOrEmpty(NativeName) && LCID == 0); }
        }

        public static LanguageInfo FromXML(string inXML)
        {
            var doc = XDocument.Parse(inXML);
            var languageNode = doc.Element(LanguageXMLNodeName);
            if (languageNode != null)
            {
                string strName = languageNode.Element(NameXMLNodeName).Value;
                string strDisplayName = languageNode.Element(DisplayNameXMLNodeName).Value;
                string strNativeName = languageNode.Element(NativeNameXMLNodeName).Value;
                var strLCID = languageNode.Element(LCIDXMLNodeName).Value;
                int nLCID;
                // An lcid that is not an integer, such as an empty element, becomes 0 instead of
                // throwing.
                if (!int.TryParse(strLCID, out nLCID))
                {
                    nLCID = 0;
                }

                return new LanguageInfo(strName, strDisplayName, strNativeName, nLCID);
            }

            return Empty;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) return false;
            if (ReferenceEquals(obj, this)) return true;

            var languageInfo = obj as LanguageInfo;
            if (ReferenceEquals(languageInfo, null))
            {
                return false;
            }

            return EqualsLanguageInfo(languageInfo);
        }

        /// <summary>
        /// XORs the hashes of the non-empty strings with the LCID hash, so Empty hashes to 0; equal
        /// instances therefore always get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;

            if (!(string.IsNullOrEmpty(Name)))
            {
                hash ^= Name.GetHashCode();
            }
            if (!(string.IsNullOrEmpty(DisplayName)))
            {
                hash ^= DisplayName.GetHashCode();
            }
            if (!(string.IsNullOrEmpty(NativeName)))
            {
                hash ^= NativeName.GetHashCode();
            }
            hash ^= LCID.GetHashCode();

            return hash;
        }

        public bool EqualsLanguageInfo(LanguageInfo inLang)
        {
            if (ReferenceEquals(inLang, null))
            {
                return false;
            }

            // String == is ordinal, so names that differ only in case count as different
            // languages, and null differs from an empty string.
            return Name == inLang.Name && DisplayName == inLang.DisplayName && NativeName == inLang.NativeName && LCID == inLang.LCID;
        }

        public override string ToString()
        {
            if (IsEmpty)
            {
                return "Empty";
            }
            return string.Format("{0} ({1} - {2})", DisplayName, Name, LCID);
        }

        public string ToXML()
        {
            // Writes the layout that FromXML reads, with LCID as a decimal integer that TryParse
            // there recovers.
            return string.Format("<{0}><{1}>{2}</{1}><{3}>{4}</{3}><{5}>{6}</{5}><{7}>{8}</{7}></{0}>",
                LanguageXMLNodeName,
                NameXMLNodeName, Name,
                DisplayNameXMLNodeName, DisplayName,
                NativeNameXMLNodeName, NativeName,
                LCIDXMLNodeName, LCID);
        }
    }
}
