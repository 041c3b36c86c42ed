/*
 * A selectable language entry. The constructor parses an XML string through LanguageInfo.FromXML
 * and copies its name, display name, native name and LCID into properties that raise change
 * notifications only when a value actually differs.
 */
using SilverlightCoreClasses;
using SharedTypes;

namespace JanusViewModels
{
    public class LanguageOption : SelectableObject
    {
        string m_Name;
        string m_DisplayName;
        string m_NativeName;
        int m_LCID;
        
        public string Name 
        {
            get { return m_Name; }
            set {
                // String inequality compares by value, so assigning an equal string raises no
                // notification.
                if (m_Name != value)
                {
                    m_Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        public string DisplayName 
        {
            get { return m_DisplayName; }
            set 
            {
                if (m_DisplayName != value) 
                {
                    m_DisplayName = value;
                    NotifyPropertyChanged("DisplayName");
                }
            }
        }
        public string NativeName 
        {
            get { return m_NativeName; }
            set 
            {
                if (m_NativeName != value) 
                {
                    m_NativeName = value;
                    NotifyPropertyChanged("NativeName");
                }
            }
        }
        public int LCID 
        {
            get { return m_LCID; }
            set 
            {
                 if (m_LCID != value) 
                 {
                    m_LCID = value;
                    NotifyPropertyChanged("LCID");
                }
            }
        }

        /// <summary>
        /// All four fields start as null or 0, so the constructor raises each notification unless
        /// the parsed value equals that default, such as an LCID of 0.
        /// </summary>
        public LanguageOption(string inXML)
        {
            LanguageInfo languageInfo = LanguageInfo.FromXML(inXML);

            Name = languageInfo.Name;
            DisplayName = languageInfo.DisplayName;
            NativeName = languageInfo.NativeName;
            LCID = languageInfo.LCID;
        }
    }
}
