/*
 * Backs a page for the device language, time zone and date/time settings. Server module properties
 * deliver XML lists of languages and time zones, which are deserialized into selectable
 * collections; selected IDs from the server are then matched to items in those lists. A new time
 * string or a user change of time zone sends a GetLocalTime request to the TimeConfig module, and
 * its reply overwrites the current time and date. Choosing a language swaps the thread culture's
 * short date pattern. Save sends the combined date and time with SetDateTime and asks for a
 * reboot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows;

using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.ViewModels;

using SharedTypes;

using SilverlightCoreClasses;
using System.IO;
using System.Xml.Serialization;
using CALLABEX.IS.Janus.WebConfigServiceConsumer.wsWebConfigService;

namespace JanusViewModels
{
    public class LanguageConfigViewModel : BasePageViewModel
    {
        private const string LanguageConfigModuleName = "LanguageConfig";
        private const string TimeConfigModuleName = "TimeConfig";

        /// <summary>
        /// Raw XML as received; the setters parse it into AvailableLanguages and
        /// AvailableTimeZones.
        /// </summary>
        private string allLanguagesAsXML;
        private string allTimeZonesAsXML;
        /// <summary>
        /// The date and the time are held as two separate DateTime values and are merged through
        /// DateTimeHelper.SetTime whenever they go to the server.
        /// </summary>
        private DateTime currentDate;
        private string currentDateString;
        private DateTime currentTime;
        private string currentTimeString;
        private string selectedLanguageId;
        private string selectedTimeZoneId;
        private Boolean timesync;

        /// <summary>
        /// These names are used both as change-notification names and as server property names in
        /// the attributes below.
        /// </summary>
        private static class LanguagePropertyNames
        {
            public const string AllLanguagesAsXML = "AllLanguagesAsXML";
            public const string SelectedLanguageId = "SelectedLanguageId";
        }

        private static class TimePropertyNames
        {
            public const string AllTimeZonesAsXML = "AllTimeZonesAsXML";
            public const string CurrentDate = "CurrentDate";
            public const string CurrentDateString = "CurrentDateString";
            /// <summary>
            /// CurrentDateShort and CurrentTimeShort are only ever notified; no attribute maps them
            /// to the server.
            /// </summary>
            public const string CurrentDateShort = "CurrentDateShort";
            public const string CurrentTime = "CurrentTime";
            public const string CurrentTimeString = "CurrentTimeString";
            public const string CurrentTimeShort = "CurrentTimeShort";
            public const string SelectedTimeZoneId = "SelectedTimeZoneId";
        }
        #region Properties

        [ServerModulePropertyMap(TimeConfigModuleName, TimePropertyNames.AllTimeZonesAsXML, 0)]
        public string AllTimeZonesAsXML
        {

            get
            {
                return allTimeZonesAsXML;
            }

            set
            {
                // The equality guard keeps identical XML from rebuilding the collection, which
                // would drop the current selection and its handler.
                if (value != allTimeZonesAsXML)
                {
                    allTimeZonesAsXML = value;
                    NotifyPropertyChanged(TimePropertyNames.AllTimeZonesAsXML);
                    // The rebuild does not reselect an item; selection happens only when
                    // SelectedTimeZoneId later changes.
                    UpdateAvailableTimeZones();
                }
            }

        }

        [ServerModulePropertyMap(LanguageConfigModuleName, LanguagePropertyNames.AllLanguagesAsXML, 1)]
        public string AllLanguagesAsXML
        {

            get
            {
                return allLanguagesAsXML;
            }

            set
            {
                if (value != allLanguagesAsXML)
                {
                    allLanguagesAsXML = value;
                    NotifyPropertyChanged(LanguagePropertyNames.AllLanguagesAsXML);
                    UpdateAvailableLanguages();
                }
            }

        }

        [ServerModulePropertyMap(TimeConfigModuleName, TimePropertyNames.SelectedTimeZoneId, 2)]
        public string SelectedTimeZoneId
        {

            get
            {
                return selectedTimeZoneId;
            }

            set
            {
                if (value != selectedTimeZoneId)
                {
                    selectedTimeZoneId = value;
                    NotifyPropertyChanged(TimePropertyNames.SelectedTimeZoneId);
                    // If setting SelectedItem raises the collection's PropertyChanged, that
                    // handler finds the IDs already equal and starts no GetLocalTime request.
                    UpdateSelectedTimeZone();
                }
            }

        }

        [ServerModulePropertyMap(TimeConfigModuleName, TimePropertyNames.CurrentDateString, 3)]
        public string CurrentDateString
        {

            get
            {
                return currentDateString;
            }

            set
            {
                currentDateString = value;
                // Parsed with the current culture; null yields DateTime.MinValue and unparseable
                // text throws FormatException. There is no equality guard, so every assignment
                // renotifies.
                currentDate = Convert.ToDateTime(currentDateString);
                NotifyDateProperties();
            }

        }

        [ServerModulePropertyMap(TimeConfigModuleName, TimePropertyNames.CurrentTimeString, 4)]
        public string CurrentTimeString
        {

            get
            {
                return currentTimeString;
            }

            set
            {
                currentTimeString = value;
                // The parsed time is not notified here. The server reply handled in
                // GetLocalTimeComplete replaces it and raises the notifications.
                currentTime = Convert.ToDateTime(currentTimeString);
                // An empty old zone ID asks the server to interpret the time in the selected zone
                // only. AvailableTimeZones must already exist and have a selected item, or this
                // line throws NullReferenceException.
                ApplyTimeZoneBias(string.Empty, AvailableTimeZones.SelectedItem.ID);
                
            }

        }

        [ServerModulePropertyMap(LanguageConfigModuleName, LanguagePropertyNames.SelectedLanguageId, 5)]
        public string SelectedLanguageId
        {

            get
            {
                return selectedLanguageId;
            }

            set
            {
                if (value != selectedLanguageId)
                {
                    selectedLanguageId = value;
                    NotifyPropertyChanged(LanguagePropertyNames.SelectedLanguageId);
                    UpdateSelectedLanguage();
                    // The current culture can be read-only, so it is cloned into a writable copy
                    // before its ShortDatePattern is changed.
                    Thread.CurrentThread.CurrentCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                    Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = DateFormat();
                    // This re-raises CurrentDate so bound controls reformat with the new short
                    // date pattern.
                    NotifyPropertyChanged("CurrentDate");
                }
            }

        }

        #region Non-Persistent Properties

        /// <summary>
        /// Null until the first language XML arrives, then replaced with a new collection on each
        /// XML change.
        /// </summary>
        public SelectableCollection<SelectableLanguage> AvailableLanguages
        {
            get;
            private set;
        }

        public SelectableCollection<SelectableTimeZone> AvailableTimeZones
        {
            get;
            private set;
        }

        public DateTime CurrentDate
        {
            get
            {
                return currentDate;
            }

            set
            {
                currentDate = value;
                // The setter also rewrites currentDateString in round-trip "O" form, so the string
                // no longer matches what the server sent.
                currentDateString = currentDate.ToString("O");
                NotifyDateProperties();
            }
        }

        /// <summary>
        /// Only the exact string "00000409" selects month-first; any other value, including null or
        /// empty, gives day-first.
        /// </summary>
        public string DateFormat()
        {
            string dateFormat;
            if (SelectedLanguageId == "00000409")
            {
                dateFormat = "MM/dd/yyyy";
            }
            else
            {
                dateFormat = "dd/MM/yyyy";
            }
            return dateFormat;
        }

        public string CurrentDateShort
        {
            get
            {
                // Note: The date format returned by CurrentDate.ToString(...) may not
                //       follow the current culture format.  The culture format only
                //       follows the shortDate format           
                string dateString = currentDate.ToString(DateFormat());
                return dateString;
            }
        }

        public DateTime CurrentTime
        {
            get
            {
                return currentTime;
            }

            set
            {
                currentTime = value;
                currentTimeString = currentTime.ToString("O");
                NotifyTimeProperties();
            }
        }

        public string CurrentTimeShort
        {
            get
            {
                // Uses a 24-hour clock, so 2:05:09 PM shows as 14:05:09.
                return currentTime.ToString("HH:mm:ss");
            }
        }

        #endregion //Non-Persistent Properties

        public string PageHelpLink
        {
            get
            {
                // The help base is built from the host and port that served the Silverlight
                // application, always with the http scheme.
                string helpBaseURL = "http://" + System.Windows.Interop.SilverlightHost.Current.Source.Host + ":" + System.Windows.Interop.SilverlightHost.Current.Source.Port;
                string pageHelpLink = helpBaseURL + "/help/Content/Language.htm";
                return pageHelpLink;
            }
        }

        #endregion

        public override void Save()
        {
            // The date and time are sent separately from the mapped properties, as one combined
            // value. With a null callback, the outcome of SetDateTime is not observed here.
            base.Save();

            DateTime dateTime = DateTimeHelper.SetTime(currentDate, currentTime);

            RequestExecuteOnServer(TimeConfigModuleName,
                                   "SetDateTime",
                                   DateTimeHelper.DateTimeToRawString(dateTime), 
                                   string.Empty,
                                   null);
        }

        protected override RestartKind GetRequiredRestartKind()
        {
            // Every save of this page requires a reboot rather than a lighter restart.
            return RestartKind.Reboot;
        }

        private void NotifyDateProperties()
        {
            NotifyPropertyChanged(TimePropertyNames.CurrentDate);
            NotifyPropertyChanged(TimePropertyNames.CurrentDateString);
            NotifyPropertyChanged(TimePropertyNames.CurrentDateShort);
        }

        private void NotifyTimeProperties()
        {
            NotifyPropertyChanged(TimePropertyNames.CurrentTime);
            NotifyPropertyChanged(TimePropertyNames.CurrentTimeString);
            NotifyPropertyChanged(TimePropertyNames.CurrentTimeShort);
        }

        private void UpdateAvailableLanguages()
        {
            // A null XML string makes StringReader throw ArgumentNullException, and malformed XML
            // makes Deserialize throw InvalidOperationException.
            using (StringReader stringReader = new StringReader(allLanguagesAsXML))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LanguageList));
                LanguageList netoreInfoList = (LanguageList)serializer.Deserialize(stringReader);
                List<SelectableLanguage> availableLanguages = new List<SelectableLanguage>();
                foreach (LanguageItem languageItem in netoreInfoList)
                {
                    availableLanguages.Add(
                        new SelectableLanguage
                        {
                            DisplayName = languageItem.DisplayName,
                            LCID = languageItem.LCID,
                            Name = languageItem.Name
                        }
                    );
                }

                AvailableLanguages = new SelectableCollection<SelectableLanguage>(availableLanguages);
                // This handler runs on any property change of the collection. It writes the
                // backing field directly, bypassing the setter, so UpdateSelectedLanguage and the
                // culture change there are not re-entered. It throws if SelectedItem is null.
                AvailableLanguages.PropertyChanged += (sender, e) =>
                    {
                        selectedLanguageId = AvailableLanguages.SelectedItem.LCID;
                        NotifyPropertyChanged(LanguagePropertyNames.SelectedLanguageId);
                    };

                // The culture pattern refresh is tied to the collection's executeOnUpdate callback
                // rather than to PropertyChanged.
                AvailableLanguages.executeOnUpdate += UpdateCultureFormat;

                NotifyPropertyChanged("AvailableLanguages");
            }
        }

        private void UpdateCultureFormat()
        {
            // This is the same clone-and-set step as in the SelectedLanguageId setter, needed
            // because the live culture may be read-only.
            Thread.CurrentThread.CurrentCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = DateFormat();

            //notify date properties
            DateTime currentDateHold = currentDate;
            // The date is briefly set to DateTime's minimum and then restored, so bindings see two
            // real value changes and re-read the text in the new format.
            CurrentDate = new DateTime(1, 1, 1);
            // Each CurrentDate assignment notifies at once, and these queued notifications run
            // after the method returns, when the restored date is already in place.
            UIThread.Dispatcher.BeginInvoke(NotifyDateProperties);

            CurrentDate = currentDateHold;
            UIThread.Dispatcher.BeginInvoke(NotifyDateProperties);
        }

        /// <summary>
        /// The time zone list is built the same way as the language list, with the same failures on
        /// null or malformed XML.
        /// </summary>
        private void UpdateAvailableTimeZones()
        {
            using (StringReader stringReader = new StringReader(allTimeZonesAsXML))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(TimeZoneList));
                TimeZoneList timeZoneInfoList = (TimeZoneList)serializer.Deserialize(stringReader);
                List<SelectableTimeZone> availableTimeZones = new List<SelectableTimeZone>();
                foreach (TimeZoneItem timeZoneItem in timeZoneInfoList)
                {
                    availableTimeZones.Add(
                        new SelectableTimeZone
                        {
                            Bias = timeZoneItem.Bias,
                            Description = timeZoneItem.DisplayName,
                            ID = timeZoneItem.Id
                        }
                    );
                }

                AvailableTimeZones = new SelectableCollection<SelectableTimeZone>(availableTimeZones);
                AvailableTimeZones.PropertyChanged += (sender, e) =>
                    {
                        // When not populating from the server, update selectedTimeZoneId
                        // so that ApplyTimeZoneBias makes the round trip to the server to get
                        // the DateTime in the new time zone.
                        if (PopulatingFromServer == false && selectedTimeZoneId != AvailableTimeZones.SelectedItem.ID)
                        {
                            string oldTimeZoneId = selectedTimeZoneId;
                            // The field is written directly because the setter would call
                            // UpdateSelectedTimeZone and set SelectedItem again.
                            selectedTimeZoneId = AvailableTimeZones.SelectedItem.ID;
                            NotifyPropertyChanged(TimePropertyNames.SelectedTimeZoneId);
                            // The old ID is passed so the server can convert the displayed time
                            // from the previous zone into the new one.
                            ApplyTimeZoneBias(oldTimeZoneId, AvailableTimeZones.SelectedItem.ID);
                        }
                    };

                NotifyPropertyChanged("AvailableTimeZones");
            }
        }

        /// <summary>
        /// The request parameter is the raw date-time string, the old zone ID and the new zone ID
        /// joined by "~". For example, raw value R moving from zone A to zone B gives "R~A~B", and
        /// the call from CurrentTimeString gives "R~~B".
        /// </summary>
        private void ApplyTimeZoneBias(string oldTimeZoneId, string newTimeZoneId)
        {
            DateTime dateTime = currentDate;
            dateTime = DateTimeHelper.SetTime(dateTime, currentTime);

            StringBuilder executeParameter = new StringBuilder();
            executeParameter.Append(DateTimeHelper.DateTimeToRawString(dateTime)).Append("~");
            executeParameter.Append(oldTimeZoneId).Append("~");
            executeParameter.Append(newTimeZoneId);

            RequestExecuteOnServer(TimeConfigModuleName,
                                   "GetLocalTime",
                                   executeParameter.ToString(),
                                   string.Empty, 
                                   GetLocalTimeComplete);
        }

        /// <summary>
        /// Takes the server's raw time string, parses it into currentTime and rebuilds currentDate
        /// through DateTimeHelper.SetDate. It assigns the fields directly and then notifies both
        /// the time and the date property groups.
        /// </summary>
        private void GetLocalTimeComplete(object sender, ExecuteCompletedEventArgs e)
        {
            currentTime = DateTimeHelper.RawStringToDateTime(e.Result.Result);
            currentTimeString = currentTime.ToString("O");

            currentDate = DateTimeHelper.SetDate(currentDate, currentTime);

            NotifyTimeProperties();
            NotifyDateProperties();
        }

        /// <summary>
        /// Linear search by LCID in which the first match wins. An empty ID or no match leaves the
        /// current selection as it is, and nothing happens before the list exists.
        /// </summary>
        private void UpdateSelectedLanguage()
        {
            if (AvailableLanguages != null)
            {
                if (selectedLanguageId != string.Empty)
                {
                    foreach (SelectableLanguage selectableItem in AvailableLanguages.Items)
                    {
                        if (selectableItem.LCID == selectedLanguageId)
                        {
                            AvailableLanguages.SelectedItem = selectableItem;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same search as for languages, keyed by time zone ID.
        /// </summary>
        private void UpdateSelectedTimeZone()
        {
            if (AvailableTimeZones != null)
            {
                if (selectedTimeZoneId != string.Empty)
                {
                    foreach (SelectableTimeZone selectableItem in AvailableTimeZones.Items)
                    {
                        if (selectableItem.ID == selectedTimeZoneId)
                        {
                            AvailableTimeZones.SelectedItem = selectableItem;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts from AuthenticatedVisibility and collapses it when TimeSync is on. For example,
        /// authenticated with TimeSync on gives Collapsed, and authenticated with TimeSync off
        /// gives Visible.
        /// </summary>
        public Visibility DateTimeAndZoneEnabledVisibility
        {
            get
            {
                Visibility visibility = AuthenticatedVisibility;

                // show the "enabled" version only if "AutoSync" turned OFF, 
                // else show the "disabled" version. 
                if (visibility == Visibility.Visible)
                {
                    if (TimeSync)
                        visibility = Visibility.Collapsed;
                   
                }

                return visibility;
            }
        }
        /// <summary>
        /// Starts from UnAuthenticatedVisibility. A Visible value is returned as is, while
        /// Collapsed becomes Visible when TimeSync is on, which makes this the counterpart of the
        /// enabled version.
        /// </summary>
        public Visibility DateTimeAndZoneDisabledVisibility
        {
            get
            {
                Visibility visibility = UnAuthenticatedVisibility;

                // show the "disabled" version only if "AutoSync" turned ON, 
                // else show the "enabled" version
                if (visibility == Visibility.Collapsed)
                {
                    if (TimeSync)
                        visibility = Visibility.Visible;

                }

                return visibility;
            }
        }

        /// <summary>
        /// Mapped from a different module, with no third attribute argument.
        /// </summary>
        [ServerModulePropertyMap("RmsConfigView", "TimeSync")]
        public Boolean TimeSync
        {
            get
            {
                return timesync;
            }
            set
            {
                // There is no equality guard, so both visibility properties are renotified on
                // every assignment because they derive from TimeSync.
                timesync = value;
                NotifyPropertyChanged("TimeSync");
                NotifyPropertyChanged("DateTimeAndZoneEnabledVisibility");
                NotifyPropertyChanged("DateTimeAndZoneDisabledVisibility");
            }
        } // TimeSync()
    }
}
