/*
 * Translates between Windows time zone identifiers and tz database names by scanning a fixed list
 * of name pairs that each instance builds when it is constructed. The constructor fills the public
 * TimezoneList with 426 pairs in a set order. Both lookup methods walk that same list from the
 * front, compare exactly with an ordinal string comparison, and return the other name of the first
 * pair that matches, or string.Empty when none does. Many tz names share one Windows name, so the
 * Windows-to-tz direction always returns the earliest listed pair for that name, and list order is
 * part of the behaviour. The list is per instance and mutable, so any edit to it changes later
 * lookups on that instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace RMSClient
{
    /// <summary>
    /// Holds the pair list and both lookups, with no static state, so every instance builds and
    /// owns a separate list. Constructing one costs 426 object allocations plus the list's growth,
    /// while each lookup is a linear scan over at most 426 entries. Keeping one instance and
    /// reusing it avoids rebuilding the table for every call.
    /// </summary>
    public class RmsTimeZones
    {
        /// <summary>
        /// Shared state read by both lookup methods. It starts with capacity 0, so the
        /// constructor's Adds make List&lt;T&gt; reallocate its backing array several times as it
        /// grows to 426 entries. The field is public and not readonly, so callers can replace it or
        /// edit it. Assigning null makes both lookups throw ArgumentNullException from Where, and
        /// an empty list makes both return string.Empty. Changing the list while a lookup is
        /// enumerating it makes the enumerator throw InvalidOperationException.
        /// </summary>
        public List<TimeZone> TimezoneList = new List<TimeZone>(0);

        /// <summary>
        /// Appends the pairs in a fixed order: roughly alphabetical by tz name from Africa/Abidjan
        /// through WET, then a tail of 29 pairs from Etc/GMT+9 onward that is ordered by Windows
        /// name instead. Add does not check for duplicates, and nothing here enforces one entry per
        /// name. The order decides what ConverWindowsZone returns, so a new pair inserted ahead of
        /// an existing pair with the same Windows name becomes that method's answer for that name.
        /// </summary>
        public RmsTimeZones()
        {
            // This is the first entry overall and the first with "Greenwich Standard Time".
            // ConverWindowsZone("Greenwich Standard Time") therefore returns "Africa/Abidjan"
            // after a single comparison. The later Greenwich pairs, such as Africa/Accra on the
            // next line, are reached only through ConverTZZone.
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Abidjan" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Accra" });
            // First "E. Africa Standard Time" pair, so ConverWindowsZone stops here for that name
            // and returns "Africa/Addis_Ababa". Later pairs with the same Windows name, such as
            // Africa/Nairobi and Indian/Comoro, serve only the tz-to-Windows direction.
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Africa/Addis_Ababa" });
            // "Central Europe Standard Time" first appears here, which makes "Africa/Algiers" the
            // ConverWindowsZone result for that key. Under ordinal comparison this key is a
            // different string from "Central European Standard Time", which first appears at
            // Europe/Brussels, so neither key ever answers a lookup for the other.
            TimezoneList.Add(new TimeZone { WindowsName = "Central Europe Standard Time", TzName = "Africa/Algiers" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Africa/Asmara" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Bamako" });
            // First "W. Central Africa Standard Time" pair, so ConverWindowsZone returns
            // "Africa/Bangui" for that name, ahead of Africa/Lagos and the others further down.
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Bangui" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Banjul" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Bissau" });
            // First "South Africa Standard Time" pair, so ConverWindowsZone returns
            // "Africa/Blantyre" for that name. Africa/Johannesburg, further down with the same
            // Windows name, is never returned by that method while this line stays ahead of it.
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Blantyre" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Brazzaville" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Bujumbura" });
            // This is the only pair with "Egypt Standard Time", so both directions round-trip.
            // "Africa/Cairo" gives "Egypt Standard Time", and that name gives back "Africa/Cairo".
            TimezoneList.Add(new TimeZone { WindowsName = "Egypt Standard Time", TzName = "Africa/Cairo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Casablanca" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Europe Standard Time", TzName = "Africa/Ceuta" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Conakry" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Dakar" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Africa/Dar_es_Salaam" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Africa/Djibouti" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Douala" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/El_Aaiun" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Freetown" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Gaborone" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Harare" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Johannesburg" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Africa/Kampala" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Africa/Khartoum" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Kigali" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Kinshasa" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Lagos" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Libreville" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Lome" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Luanda" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Lubumbashi" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Lusaka" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Malabo" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Maputo" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Maseru" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Mbabane" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Africa/Mogadishu" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Monrovia" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Africa/Nairobi" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Ndjamena" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Niamey" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Nouakchott" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Ouagadougou" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Porto-Novo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Africa/Sao_Tome" });
            TimezoneList.Add(new TimeZone { WindowsName = "South Africa Standard Time", TzName = "Africa/Tripoli" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Europe Standard Time", TzName = "Africa/Tunis" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Central Africa Standard Time", TzName = "Africa/Windhoek" });
            // First "Hawaiian Standard Time" pair, so ConverWindowsZone for that name returns
            // "America/Adak". The later pairs with the same Windows name, such as
            // Pacific/Honolulu, HST and Etc/GMT+10, are never reached by that scan.
            TimezoneList.Add(new TimeZone { WindowsName = "Hawaiian Standard Time", TzName = "America/Adak" });
            // First "Alaskan Standard Time" pair, so ConverWindowsZone returns "America/Anchorage"
            // for it. Juneau, Nome, Yakutat and Etc/GMT+9 share the name but come later.
            TimezoneList.Add(new TimeZone { WindowsName = "Alaskan Standard Time", TzName = "America/Anchorage" });
            // First "Atlantic Standard Time" pair, so ConverWindowsZone returns "America/Anguilla"
            // for that key. Halifax, Puerto_Rico, Bermuda and Etc/GMT+4 come later and are only
            // reached through ConverTZZone.
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Anguilla" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Antigua" });
            // First "E. South America Standard Time" pair, so ConverWindowsZone returns
            // "America/Araguaina". America/Sao_Paulo, with the same Windows name, sits more than a
            // hundred entries later.
            TimezoneList.Add(new TimeZone { WindowsName = "E. South America Standard Time", TzName = "America/Araguaina" });
            // First of eleven consecutive "Argentina Standard Time" pairs running through
            // America/Argentina/Ushuaia. ConverWindowsZone returns
            // "America/Argentina/Buenos_Aires" for that name. Each of the eleven tz names maps
            // back to the same Windows name through ConverTZZone.
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/Buenos_Aires" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/Catamarca" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/Cordoba" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/Jujuy" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/La_Rioja" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/Mendoza" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/Rio_Gallegos" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/San_Juan" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/San_Luis" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/Tucuman" });
            TimezoneList.Add(new TimeZone { WindowsName = "Argentina Standard Time", TzName = "America/Argentina/Ushuaia" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Aruba" });
            // First "Central Brazilian Standard Time" pair, so ConverWindowsZone returns
            // "America/Asuncion" for that name, ahead of Boa_Vista, Manaus and Porto_Velho.
            TimezoneList.Add(new TimeZone { WindowsName = "Central Brazilian Standard Time", TzName = "America/Asuncion" });
            // First "Eastern Standard Time" pair, so ConverWindowsZone("Eastern Standard Time")
            // returns "America/Atikokan". New_York, Toronto, EST, EST5EDT and Etc/GMT+5 all carry
            // the same Windows name later in the list.
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Atikokan" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. South America Standard Time", TzName = "America/Bahia" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Barbados" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. South America Standard Time", TzName = "America/Belem" });
            // The Windows name "Central Standard Time (Mexico)" is compared as a whole string. A
            // lookup for plain "Central Standard Time" never matches it, and a lookup for the
            // parenthesised name never matches plain entries. As the first parenthesised pair,
            // this entry makes ConverWindowsZone return "America/Belize" for that key.
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Belize" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Blanc-Sablon" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Brazilian Standard Time", TzName = "America/Boa_Vista" });
            // First "SA Pacific Standard Time" pair, so ConverWindowsZone returns "America/Bogota"
            // for that name.
            TimezoneList.Add(new TimeZone { WindowsName = "SA Pacific Standard Time", TzName = "America/Bogota" });
            // First "Mountain Standard Time" pair, so ConverWindowsZone returns "America/Boise".
            // This exact key is distinct from "Mountain Standard Time (Mexico)", first at
            // America/Chihuahua, and from "US Mountain Standard Time", first at America/Phoenix.
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "America/Boise" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "America/Cambridge_Bay" });
            // First "SA Western Standard Time" pair, so ConverWindowsZone returns
            // "America/Campo_Grande" for that name.
            TimezoneList.Add(new TimeZone { WindowsName = "SA Western Standard Time", TzName = "America/Campo_Grande" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Cancun" });
            // First "Newfoundland Standard Time" pair, so ConverWindowsZone returns
            // "America/Caracas" for that name. America/St_Johns, which carries the same Windows
            // name, is listed later and is not returned by that method.
            TimezoneList.Add(new TimeZone { WindowsName = "Newfoundland Standard Time", TzName = "America/Caracas" });
            // First "SA Eastern Standard Time" pair, so ConverWindowsZone returns
            // "America/Cayenne" for that name.
            TimezoneList.Add(new TimeZone { WindowsName = "SA Eastern Standard Time", TzName = "America/Cayenne" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Cayman" });
            // First pair whose Windows name is exactly "Central Standard Time". The parenthesised
            // Mexico pairs before it do not match, so ConverWindowsZone compares 85 entries and
            // returns "America/Chicago".
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/Chicago" });
            // First "Mountain Standard Time (Mexico)" pair, so ConverWindowsZone returns
            // "America/Chihuahua" for the parenthesised key. America/Mazatlan shares that key
            // further down.
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time (Mexico)", TzName = "America/Chihuahua" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Costa_Rica" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Western Standard Time", TzName = "America/Cuiaba" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Curacao" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "America/Danmarkshavn" });
            // First "Pacific Standard Time" pair, so ConverWindowsZone returns "America/Dawson".
            // Los_Angeles, Vancouver, PST8PDT and Etc/GMT+8 follow with the same Windows name.
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time", TzName = "America/Dawson" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "America/Dawson_Creek" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "America/Denver" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Detroit" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Dominica" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "America/Edmonton" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Pacific Standard Time", TzName = "America/Eirunepe" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/El_Salvador" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. South America Standard Time", TzName = "America/Fortaleza" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Glace_Bay" });
            // First "Greenland Standard Time" pair, so ConverWindowsZone returns "America/Godthab"
            // for that name, ahead of America/Miquelon.
            TimezoneList.Add(new TimeZone { WindowsName = "Greenland Standard Time", TzName = "America/Godthab" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Goose_Bay" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Grand_Turk" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Grenada" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Guadeloupe" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Guatemala" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Pacific Standard Time", TzName = "America/Guayaquil" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Western Standard Time", TzName = "America/Guyana" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Halifax" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Pacific Standard Time", TzName = "America/Havana" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "America/Hermosillo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Indiana/Indianapolis" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/Indiana/Knox" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Indiana/Marengo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Indiana/Petersburg" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/Indiana/Tell_City" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Indiana/Vevay" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Indiana/Vincennes" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Indiana/Winamac" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "America/Inuvik" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Iqaluit" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Jamaica" });
            TimezoneList.Add(new TimeZone { WindowsName = "Alaskan Standard Time", TzName = "America/Juneau" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Kentucky/Louisville" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Kentucky/Monticello" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Western Standard Time", TzName = "America/La_Paz" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Pacific Standard Time", TzName = "America/Lima" });
            // ConverTZZone("America/Los_Angeles") compares 128 entries and returns "Pacific
            // Standard Time". The reverse lookup on that Windows name stops earlier, at
            // America/Dawson, so the round trip does not return "America/Los_Angeles".
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time", TzName = "America/Los_Angeles" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. South America Standard Time", TzName = "America/Maceio" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Managua" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Brazilian Standard Time", TzName = "America/Manaus" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Martinique" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time (Mexico)", TzName = "America/Mazatlan" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Menominee" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Merida" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Mexico_City" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenland Standard Time", TzName = "America/Miquelon" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Moncton" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Monterrey" });
            // This is the only "Montevideo Standard Time" pair, so that name and
            // "America/Montevideo" round-trip in both directions.
            TimezoneList.Add(new TimeZone { WindowsName = "Montevideo Standard Time", TzName = "America/Montevideo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Montreal" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Montserrat" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Nassau" });
            // ConverTZZone("America/New_York") returns "Eastern Standard Time". The comparison is
            // case-sensitive, so "america/new_york" matches no entry and gets string.Empty.
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/New_York" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Nipigon" });
            TimezoneList.Add(new TimeZone { WindowsName = "Alaskan Standard Time", TzName = "America/Nome" });
            // First "Mid-Atlantic Standard Time" pair, so ConverWindowsZone returns
            // "America/Noronha", ahead of Atlantic/South_Georgia and Etc/GMT+2.
            TimezoneList.Add(new TimeZone { WindowsName = "Mid-Atlantic Standard Time", TzName = "America/Noronha" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/North_Dakota/Center" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/North_Dakota/New_Salem" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Panama" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Pangnirtung" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Eastern Standard Time", TzName = "America/Paramaribo" });
            // First "US Mountain Standard Time" pair, so ConverWindowsZone returns
            // "America/Phoenix". The only other pair with that Windows name is MST7MDT, near the
            // end of the regional block.
            TimezoneList.Add(new TimeZone { WindowsName = "US Mountain Standard Time", TzName = "America/Phoenix" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Port_of_Spain" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Port-au-Prince" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Brazilian Standard Time", TzName = "America/Porto_Velho" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Puerto_Rico" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/Rainy_River" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/Rankin_Inlet" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. South America Standard Time", TzName = "America/Recife" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/Regina" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Resolute" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Pacific Standard Time", TzName = "America/Rio_Branco" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Western Standard Time", TzName = "America/Santiago" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Santo_Domingo" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. South America Standard Time", TzName = "America/Sao_Paulo" });
            // First "Azores Standard Time" pair, so ConverWindowsZone returns
            // "America/Scoresbysund" for that name. Atlantic/Azores, further down, is reachable
            // only from the tz side.
            TimezoneList.Add(new TimeZone { WindowsName = "Azores Standard Time", TzName = "America/Scoresbysund" });
            TimezoneList.Add(new TimeZone { WindowsName = "Newfoundland Standard Time", TzName = "America/St_Johns" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/St_Kitts" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/St_Lucia" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/St_Thomas" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/St_Vincent" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Swift_Current" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "America/Tegucigalpa" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Thule" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Thunder_Bay" });
            // First "Pacific Standard Time (Mexico)" pair, so ConverWindowsZone returns
            // "America/Tijuana" for the parenthesised key. Being a different string, that key does
            // not collide with plain "Pacific Standard Time".
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time (Mexico)", TzName = "America/Tijuana" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "America/Toronto" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "America/Tortola" });
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time", TzName = "America/Vancouver" });
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time", TzName = "America/Whitehorse" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "America/Winnipeg" });
            TimezoneList.Add(new TimeZone { WindowsName = "Alaskan Standard Time", TzName = "America/Yakutat" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "America/Yellowknife" });
            // First "W. Australia Standard Time" pair, so ConverWindowsZone returns
            // "Antarctica/Casey", ahead of Australia/Perth and Etc/GMT-8.
            TimezoneList.Add(new TimeZone { WindowsName = "W. Australia Standard Time", TzName = "Antarctica/Casey" });
            // First "SE Asia Standard Time" pair, so ConverWindowsZone returns "Antarctica/Davis"
            // for that name, ahead of Asia/Bangkok and Asia/Jakarta.
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Antarctica/Davis" });
            // First "E. Australia Standard Time" pair, so ConverWindowsZone returns
            // "Antarctica/DumontDUrville" for that name, ahead of Australia/Brisbane.
            TimezoneList.Add(new TimeZone { WindowsName = "E. Australia Standard Time", TzName = "Antarctica/DumontDUrville" });
            // First "Central Asia Standard Time" pair, so ConverWindowsZone returns
            // "Antarctica/Mawson" for that name.
            TimezoneList.Add(new TimeZone { WindowsName = "Central Asia Standard Time", TzName = "Antarctica/Mawson" });
            // First "New Zealand Standard Time" pair, so ConverWindowsZone returns
            // "Antarctica/McMurdo", ahead of Pacific/Auckland and Etc/GMT-12.
            TimezoneList.Add(new TimeZone { WindowsName = "New Zealand Standard Time", TzName = "Antarctica/McMurdo" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Western Standard Time", TzName = "Antarctica/Palmer" });
            TimezoneList.Add(new TimeZone { WindowsName = "SA Eastern Standard Time", TzName = "Antarctica/Rothera" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Antarctica/Syowa" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Asia Standard Time", TzName = "Antarctica/Vostok" });
            // First "Arabic Standard Time" pair, so ConverWindowsZone returns "Asia/Aden". That
            // key differs by ordinal comparison from "Arabian Standard Time", which first appears
            // at Asia/Dubai.
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Aden" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Asia Standard Time", TzName = "Asia/Almaty" });
            TimezoneList.Add(new TimeZone { WindowsName = "Jordan Standard Time", TzName = "Asia/Amman" });
            TimezoneList.Add(new TimeZone { WindowsName = "New Zealand Standard Time", TzName = "Asia/Anadyr" });
            // First "West Asia Standard Time" pair, so ConverWindowsZone returns "Asia/Aqtau" for
            // that name, ahead of Asia/Karachi and Asia/Tashkent.
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Asia/Aqtau" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Asia/Aqtobe" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Asia/Ashgabat" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Baghdad" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Bahrain" });
            // First "Azerbaijan Standard Time" pair, so ConverWindowsZone returns "Asia/Baku",
            // ahead of Indian/Mauritius and Etc/GMT-4.
            TimezoneList.Add(new TimeZone { WindowsName = "Azerbaijan Standard Time", TzName = "Asia/Baku" });
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Asia/Bangkok" });
            // First "Middle East Standard Time" pair, so ConverWindowsZone returns "Asia/Beirut"
            // for that name.
            TimezoneList.Add(new TimeZone { WindowsName = "Middle East Standard Time", TzName = "Asia/Beirut" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Asia Standard Time", TzName = "Asia/Bishkek" });
            // First "North Asia East Standard Time" pair, so ConverWindowsZone returns
            // "Asia/Brunei", ahead of Asia/Irkutsk and Asia/Ulaanbaatar.
            TimezoneList.Add(new TimeZone { WindowsName = "North Asia East Standard Time", TzName = "Asia/Brunei" });
            // First "Yakutsk Standard Time" pair, so ConverWindowsZone returns "Asia/Choibalsan",
            // ahead of Asia/Yakutsk and Etc/GMT-9.
            TimezoneList.Add(new TimeZone { WindowsName = "Yakutsk Standard Time", TzName = "Asia/Choibalsan" });
            // First "China Standard Time" pair, so ConverWindowsZone returns "Asia/Chongqing" for
            // that name, ahead of Asia/Shanghai.
            TimezoneList.Add(new TimeZone { WindowsName = "China Standard Time", TzName = "Asia/Chongqing" });
            TimezoneList.Add(new TimeZone { WindowsName = "Sri Lanka Standard Time", TzName = "Asia/Colombo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Middle East Standard Time", TzName = "Asia/Damascus" });
            // First "N. Central Asia Standard Time" pair, so ConverWindowsZone returns
            // "Asia/Dhaka" for that name.
            TimezoneList.Add(new TimeZone { WindowsName = "N. Central Asia Standard Time", TzName = "Asia/Dhaka" });
            // First "Korea Standard Time" pair, so ConverWindowsZone returns "Asia/Dili".
            // Asia/Seoul, with the same Windows name, sits later and is reached only through
            // ConverTZZone.
            TimezoneList.Add(new TimeZone { WindowsName = "Korea Standard Time", TzName = "Asia/Dili" });
            // First "Arabian Standard Time" pair, so ConverWindowsZone returns "Asia/Dubai" for
            // that key.
            TimezoneList.Add(new TimeZone { WindowsName = "Arabian Standard Time", TzName = "Asia/Dubai" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Asia/Dushanbe" });
            TimezoneList.Add(new TimeZone { WindowsName = "Middle East Standard Time", TzName = "Asia/Gaza" });
            TimezoneList.Add(new TimeZone { WindowsName = "China Standard Time", TzName = "Asia/Harbin" });
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Asia/Ho_Chi_Minh" });
            // First "Malay Peninsula Standard Time" pair, so ConverWindowsZone returns
            // "Asia/Hong_Kong", ahead of Asia/Singapore and the others sharing the name.
            TimezoneList.Add(new TimeZone { WindowsName = "Malay Peninsula Standard Time", TzName = "Asia/Hong_Kong" });
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Asia/Hovd" });
            TimezoneList.Add(new TimeZone { WindowsName = "North Asia East Standard Time", TzName = "Asia/Irkutsk" });
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Asia/Jakarta" });
            TimezoneList.Add(new TimeZone { WindowsName = "Korea Standard Time", TzName = "Asia/Jayapura" });
            TimezoneList.Add(new TimeZone { WindowsName = "Middle East Standard Time", TzName = "Asia/Jerusalem" });
            TimezoneList.Add(new TimeZone { WindowsName = "Afghanistan Standard Time", TzName = "Asia/Kabul" });
            // First "Fiji Standard Time" pair, so ConverWindowsZone returns "Asia/Kamchatka" for
            // that name, ahead of Pacific/Fiji.
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Asia/Kamchatka" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Asia/Karachi" });
            TimezoneList.Add(new TimeZone { WindowsName = "China Standard Time", TzName = "Asia/Kashgar" });
            TimezoneList.Add(new TimeZone { WindowsName = "Nepal Standard Time", TzName = "Asia/Katmandu" });
            // This is the only "India Standard Time" pair, so it round-trips with "Asia/Kolkata".
            // Lookups match exact strings with no alias handling, so an unlisted spelling such as
            // "Asia/Calcutta" returns string.Empty.
            TimezoneList.Add(new TimeZone { WindowsName = "India Standard Time", TzName = "Asia/Kolkata" });
            // First "North Asia Standard Time" pair, so ConverWindowsZone returns
            // "Asia/Krasnoyarsk", ahead of Etc/GMT-7.
            TimezoneList.Add(new TimeZone { WindowsName = "North Asia Standard Time", TzName = "Asia/Krasnoyarsk" });
            TimezoneList.Add(new TimeZone { WindowsName = "Malay Peninsula Standard Time", TzName = "Asia/Kuala_Lumpur" });
            TimezoneList.Add(new TimeZone { WindowsName = "Malay Peninsula Standard Time", TzName = "Asia/Kuching" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Kuwait" });
            TimezoneList.Add(new TimeZone { WindowsName = "China Standard Time", TzName = "Asia/Macau" });
            // First "Central Pacific Standard Time" pair, so ConverWindowsZone returns
            // "Asia/Magadan" for that name.
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Asia/Magadan" });
            TimezoneList.Add(new TimeZone { WindowsName = "Malay Peninsula Standard Time", TzName = "Asia/Makassar" });
            TimezoneList.Add(new TimeZone { WindowsName = "Malay Peninsula Standard Time", TzName = "Asia/Manila" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabian Standard Time", TzName = "Asia/Muscat" });
            TimezoneList.Add(new TimeZone { WindowsName = "Middle East Standard Time", TzName = "Asia/Nicosia" });
            TimezoneList.Add(new TimeZone { WindowsName = "N. Central Asia Standard Time", TzName = "Asia/Novosibirsk" });
            TimezoneList.Add(new TimeZone { WindowsName = "N. Central Asia Standard Time", TzName = "Asia/Omsk" });
            // First "Ekaterinburg Standard Time" pair, so ConverWindowsZone returns "Asia/Oral",
            // ahead of Asia/Yekaterinburg and Etc/GMT-5.
            TimezoneList.Add(new TimeZone { WindowsName = "Ekaterinburg Standard Time", TzName = "Asia/Oral" });
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Asia/Phnom_Penh" });
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Asia/Pontianak" });
            TimezoneList.Add(new TimeZone { WindowsName = "Korea Standard Time", TzName = "Asia/Pyongyang" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Qatar" });
            TimezoneList.Add(new TimeZone { WindowsName = "N. Central Asia Standard Time", TzName = "Asia/Qyzylorda" });
            // First "Myanmar Standard Time" pair, so ConverWindowsZone returns "Asia/Rangoon",
            // ahead of Indian/Cocos.
            TimezoneList.Add(new TimeZone { WindowsName = "Myanmar Standard Time", TzName = "Asia/Rangoon" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Riyadh" });
            // First "Vladivostok Standard Time" pair, so ConverWindowsZone returns
            // "Asia/Sakhalin", ahead of Asia/Vladivostok.
            TimezoneList.Add(new TimeZone { WindowsName = "Vladivostok Standard Time", TzName = "Asia/Sakhalin" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Asia/Samarkand" });
            TimezoneList.Add(new TimeZone { WindowsName = "Korea Standard Time", TzName = "Asia/Seoul" });
            TimezoneList.Add(new TimeZone { WindowsName = "China Standard Time", TzName = "Asia/Shanghai" });
            TimezoneList.Add(new TimeZone { WindowsName = "Malay Peninsula Standard Time", TzName = "Asia/Singapore" });
            TimezoneList.Add(new TimeZone { WindowsName = "China Standard Time", TzName = "Asia/Taipei" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Asia/Tashkent" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabian Standard Time", TzName = "Asia/Tbilisi" });
            TimezoneList.Add(new TimeZone { WindowsName = "Iran Standard Time", TzName = "Asia/Tehran" });
            TimezoneList.Add(new TimeZone { WindowsName = "N. Central Asia Standard Time", TzName = "Asia/Thimphu" });
            // First "Tokyo Standard Time" pair, so ConverWindowsZone returns "Asia/Tokyo".
            // Pacific/Palau shares the name later.
            TimezoneList.Add(new TimeZone { WindowsName = "Tokyo Standard Time", TzName = "Asia/Tokyo" });
            TimezoneList.Add(new TimeZone { WindowsName = "North Asia East Standard Time", TzName = "Asia/Ulaanbaatar" });
            TimezoneList.Add(new TimeZone { WindowsName = "China Standard Time", TzName = "Asia/Urumqi" });
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Asia/Vientiane" });
            TimezoneList.Add(new TimeZone { WindowsName = "Vladivostok Standard Time", TzName = "Asia/Vladivostok" });
            TimezoneList.Add(new TimeZone { WindowsName = "Yakutsk Standard Time", TzName = "Asia/Yakutsk" });
            TimezoneList.Add(new TimeZone { WindowsName = "Ekaterinburg Standard Time", TzName = "Asia/Yekaterinburg" });
            // First "Caucasus Standard Time" pair, so ConverWindowsZone returns "Asia/Yerevan",
            // ahead of Europe/Samara.
            TimezoneList.Add(new TimeZone { WindowsName = "Caucasus Standard Time", TzName = "Asia/Yerevan" });
            TimezoneList.Add(new TimeZone { WindowsName = "Azores Standard Time", TzName = "Atlantic/Azores" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "Atlantic/Bermuda" });
            // First "W. Europe Standard Time" pair, so ConverWindowsZone returns "Atlantic/Canary"
            // for that name, ahead of Europe/Amsterdam and Europe/Berlin.
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Atlantic/Canary" });
            TimezoneList.Add(new TimeZone { WindowsName = "Cape Verde Standard Time", TzName = "Atlantic/Cape_Verde" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Atlantic/Faroe" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Atlantic/Madeira" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Atlantic/Reykjavik" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mid-Atlantic Standard Time", TzName = "Atlantic/South_Georgia" });
            TimezoneList.Add(new TimeZone { WindowsName = "Greenwich Standard Time", TzName = "Atlantic/St_Helena" });
            // This is the only "Pacific SA Standard Time" pair, so it round-trips with
            // "Atlantic/Stanley".
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific SA Standard Time", TzName = "Atlantic/Stanley" });
            // First "Cen. Australia Standard Time" pair, so ConverWindowsZone returns
            // "Australia/Adelaide" for that name.
            TimezoneList.Add(new TimeZone { WindowsName = "Cen. Australia Standard Time", TzName = "Australia/Adelaide" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Australia Standard Time", TzName = "Australia/Brisbane" });
            TimezoneList.Add(new TimeZone { WindowsName = "Cen. Australia Standard Time", TzName = "Australia/Broken_Hill" });
            // First "Tasmania Standard Time" pair, so ConverWindowsZone returns
            // "Australia/Currie", ahead of Australia/Hobart.
            TimezoneList.Add(new TimeZone { WindowsName = "Tasmania Standard Time", TzName = "Australia/Currie" });
            // This is the only "AUS Central Standard Time" pair, so it round-trips with
            // "Australia/Darwin".
            TimezoneList.Add(new TimeZone { WindowsName = "AUS Central Standard Time", TzName = "Australia/Darwin" });
            TimezoneList.Add(new TimeZone { WindowsName = "Cen. Australia Standard Time", TzName = "Australia/Eucla" });
            TimezoneList.Add(new TimeZone { WindowsName = "Tasmania Standard Time", TzName = "Australia/Hobart" });
            // First "AUS Eastern Standard Time" pair, so ConverWindowsZone returns
            // "Australia/Lindeman". Australia/Melbourne, Australia/Sydney and Etc/GMT-10 come
            // later.
            TimezoneList.Add(new TimeZone { WindowsName = "AUS Eastern Standard Time", TzName = "Australia/Lindeman" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Australia/Lord_Howe" });
            TimezoneList.Add(new TimeZone { WindowsName = "AUS Eastern Standard Time", TzName = "Australia/Melbourne" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Australia Standard Time", TzName = "Australia/Perth" });
            TimezoneList.Add(new TimeZone { WindowsName = "AUS Eastern Standard Time", TzName = "Australia/Sydney" });
            // Begins the tz names that have no region prefix. They are matched by exact ordinal
            // comparison like the others, so "cet" does not find "CET".
            TimezoneList.Add(new TimeZone { WindowsName = "Central Europe Standard Time", TzName = "CET" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "CST6CDT" });
            // First "E. Europe Standard Time" pair, so ConverWindowsZone returns "EET" for that
            // name, ahead of Europe/Athens, Europe/Helsinki and Etc/GMT-2.
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "EET" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "EST" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "EST5EDT" });
            // First "GMT Standard Time" pair, so ConverWindowsZone returns "Etc/GMT". As a worked
            // round trip, "Europe/London" gives "GMT Standard Time", and that name gives back
            // "Etc/GMT".
            TimezoneList.Add(new TimeZone { WindowsName = "GMT Standard Time", TzName = "Etc/GMT" });
            TimezoneList.Add(new TimeZone { WindowsName = "GMT Standard Time", TzName = "Etc/UCT" });
            TimezoneList.Add(new TimeZone { WindowsName = "GMT Standard Time", TzName = "Etc/UTC" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Europe/Amsterdam" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Europe Standard Time", TzName = "Europe/Andorra" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Athens" });
            TimezoneList.Add(new TimeZone { WindowsName = "GMT Standard Time", TzName = "Europe/Belfast" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Europe Standard Time", TzName = "Europe/Belgrade" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Europe/Berlin" });
            // First "Central European Standard Time" pair, so ConverWindowsZone returns
            // "Europe/Brussels" for that exact key. "Central Europe Standard Time" is a separate
            // key with its own first entry at Africa/Algiers.
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Brussels" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Bucharest" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Budapest" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Chisinau" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Copenhagen" });
            TimezoneList.Add(new TimeZone { WindowsName = "GMT Standard Time", TzName = "Europe/Dublin" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Gibraltar" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Helsinki" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Istanbul" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Kaliningrad" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Kiev" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Europe/Lisbon" });
            // ConverTZZone("Europe/London") compares 317 entries before this one matches and
            // returns "GMT Standard Time".
            TimezoneList.Add(new TimeZone { WindowsName = "GMT Standard Time", TzName = "Europe/London" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Luxembourg" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Madrid" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Malta" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Minsk" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Monaco" });
            // First "Russian Standard Time" pair, so ConverWindowsZone returns "Europe/Moscow",
            // ahead of Europe/Volgograd and Etc/GMT-3.
            TimezoneList.Add(new TimeZone { WindowsName = "Russian Standard Time", TzName = "Europe/Moscow" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Oslo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Paris" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Prague" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Riga" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Europe/Rome" });
            TimezoneList.Add(new TimeZone { WindowsName = "Caucasus Standard Time", TzName = "Europe/Samara" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Simferopol" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Sofia" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Europe/Stockholm" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Tallinn" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Tirane" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Uzhgorod" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "Europe/Vaduz" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Vienna" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Vilnius" });
            TimezoneList.Add(new TimeZone { WindowsName = "Russian Standard Time", TzName = "Europe/Volgograd" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Warsaw" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Europe/Zaporozhye" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "Europe/Zurich" });
            TimezoneList.Add(new TimeZone { WindowsName = "Hawaiian Standard Time", TzName = "HST" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Indian/Antananarivo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Asia Standard Time", TzName = "Indian/Chagos" });
            TimezoneList.Add(new TimeZone { WindowsName = "SE Asia Standard Time", TzName = "Indian/Christmas" });
            TimezoneList.Add(new TimeZone { WindowsName = "Myanmar Standard Time", TzName = "Indian/Cocos" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Indian/Comoro" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Indian/Kerguelen" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabian Standard Time", TzName = "Indian/Mahe" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Asia Standard Time", TzName = "Indian/Maldives" });
            TimezoneList.Add(new TimeZone { WindowsName = "Azerbaijan Standard Time", TzName = "Indian/Mauritius" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Africa Standard Time", TzName = "Indian/Mayotte" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabian Standard Time", TzName = "Indian/Reunion" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central European Standard Time", TzName = "MET" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "MST" });
            TimezoneList.Add(new TimeZone { WindowsName = "US Mountain Standard Time", TzName = "MST7MDT" });
            // First "Samoa Standard Time" pair, so ConverWindowsZone returns "Pacific/Apia" for
            // that name, ahead of Pacific/Midway and Etc/GMT+11.
            TimezoneList.Add(new TimeZone { WindowsName = "Samoa Standard Time", TzName = "Pacific/Apia" });
            TimezoneList.Add(new TimeZone { WindowsName = "New Zealand Standard Time", TzName = "Pacific/Auckland" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Chatham" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time (Mexico)", TzName = "Pacific/Easter" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Pacific/Efate" });
            // First "Tonga Standard Time" pair, so ConverWindowsZone returns "Pacific/Enderbury",
            // ahead of Pacific/Tongatapu and the two Etc entries near the end.
            TimezoneList.Add(new TimeZone { WindowsName = "Tonga Standard Time", TzName = "Pacific/Enderbury" });
            TimezoneList.Add(new TimeZone { WindowsName = "Hawaiian Standard Time", TzName = "Pacific/Fakaofo" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Fiji" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Funafuti" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "Pacific/Galapagos" });
            TimezoneList.Add(new TimeZone { WindowsName = "Alaskan Standard Time", TzName = "Pacific/Gambier" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Pacific/Guadalcanal" });
            // First "West Pacific Standard Time" pair, so ConverWindowsZone returns
            // "Pacific/Guam", ahead of Pacific/Port_Moresby.
            TimezoneList.Add(new TimeZone { WindowsName = "West Pacific Standard Time", TzName = "Pacific/Guam" });
            TimezoneList.Add(new TimeZone { WindowsName = "Hawaiian Standard Time", TzName = "Pacific/Honolulu" });
            TimezoneList.Add(new TimeZone { WindowsName = "Hawaiian Standard Time", TzName = "Pacific/Johnston" });
            TimezoneList.Add(new TimeZone { WindowsName = "Tonga Standard Time", TzName = "Pacific/Kiritimati" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Pacific/Kosrae" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Kwajalein" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Majuro" });
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time (Mexico)", TzName = "Pacific/Marquesas" });
            TimezoneList.Add(new TimeZone { WindowsName = "Samoa Standard Time", TzName = "Pacific/Midway" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Nauru" });
            TimezoneList.Add(new TimeZone { WindowsName = "Samoa Standard Time", TzName = "Pacific/Niue" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Pacific/Norfolk" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Pacific/Noumea" });
            TimezoneList.Add(new TimeZone { WindowsName = "Samoa Standard Time", TzName = "Pacific/Pago_Pago" });
            TimezoneList.Add(new TimeZone { WindowsName = "Tokyo Standard Time", TzName = "Pacific/Palau" });
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time", TzName = "Pacific/Pitcairn" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Pacific/Ponape" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Pacific Standard Time", TzName = "Pacific/Port_Moresby" });
            TimezoneList.Add(new TimeZone { WindowsName = "Hawaiian Standard Time", TzName = "Pacific/Rarotonga" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Pacific Standard Time", TzName = "Pacific/Saipan" });
            TimezoneList.Add(new TimeZone { WindowsName = "Hawaiian Standard Time", TzName = "Pacific/Tahiti" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Tarawa" });
            TimezoneList.Add(new TimeZone { WindowsName = "Tonga Standard Time", TzName = "Pacific/Tongatapu" });
            TimezoneList.Add(new TimeZone { WindowsName = "West Pacific Standard Time", TzName = "Pacific/Truk" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Wake" });
            TimezoneList.Add(new TimeZone { WindowsName = "Fiji Standard Time", TzName = "Pacific/Wallis" });
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time", TzName = "PST8PDT" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Europe Standard Time", TzName = "WET" });
            // Starts the 29-entry tail that is ordered by Windows name. All of these pairs except
            // the Dateline one reuse a Windows name already used earlier, so ConverWindowsZone
            // never returns their tz names while those earlier pairs remain. They still serve
            // ConverTZZone.
            TimezoneList.Add(new TimeZone { WindowsName = "Alaskan Standard Time", TzName = "Etc/GMT+9" });
            // These three tz names differ only in their trailing characters. Ordinal comparison
            // treats each as a separate key, so each one must be passed exactly to get "Arabic
            // Standard Time" back.
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Riyadh87" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Riyadh88" });
            TimezoneList.Add(new TimeZone { WindowsName = "Arabic Standard Time", TzName = "Asia/Riyadh89" });
            TimezoneList.Add(new TimeZone { WindowsName = "Atlantic Standard Time", TzName = "Etc/GMT+4" });
            TimezoneList.Add(new TimeZone { WindowsName = "AUS Eastern Standard Time", TzName = "Etc/GMT-10" });
            TimezoneList.Add(new TimeZone { WindowsName = "Azerbaijan Standard Time", TzName = "Etc/GMT-4" });
            TimezoneList.Add(new TimeZone { WindowsName = "Azores Standard Time", TzName = "Etc/GMT+1" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Europe Standard Time", TzName = "Etc/GMT-1" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Pacific Standard Time", TzName = "Etc/GMT-11" });
            TimezoneList.Add(new TimeZone { WindowsName = "Central Standard Time", TzName = "Etc/GMT+6" });
            // This is the only "Dateline Standard Time" pair, so ConverWindowsZone for that name
            // compares 409 entries before returning "Etc/GMT+12".
            TimezoneList.Add(new TimeZone { WindowsName = "Dateline Standard Time", TzName = "Etc/GMT+12" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. Europe Standard Time", TzName = "Etc/GMT-2" });
            TimezoneList.Add(new TimeZone { WindowsName = "E. South America Standard Time", TzName = "Etc/GMT+3" });
            TimezoneList.Add(new TimeZone { WindowsName = "Eastern Standard Time", TzName = "Etc/GMT+5" });
            TimezoneList.Add(new TimeZone { WindowsName = "Ekaterinburg Standard Time", TzName = "Etc/GMT-5" });
            TimezoneList.Add(new TimeZone { WindowsName = "Hawaiian Standard Time", TzName = "Etc/GMT+10" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mid-Atlantic Standard Time", TzName = "Etc/GMT+2" });
            TimezoneList.Add(new TimeZone { WindowsName = "Mountain Standard Time", TzName = "Etc/GMT+7" });
            TimezoneList.Add(new TimeZone { WindowsName = "N. Central Asia Standard Time", TzName = "Etc/GMT-6" });
            TimezoneList.Add(new TimeZone { WindowsName = "New Zealand Standard Time", TzName = "Etc/GMT-12" });
            TimezoneList.Add(new TimeZone { WindowsName = "North Asia Standard Time", TzName = "Etc/GMT-7" });
            TimezoneList.Add(new TimeZone { WindowsName = "Pacific Standard Time", TzName = "Etc/GMT+8" });
            TimezoneList.Add(new TimeZone { WindowsName = "Russian Standard Time", TzName = "Etc/GMT-3" });
            TimezoneList.Add(new TimeZone { WindowsName = "Samoa Standard Time", TzName = "Etc/GMT+11" });
            TimezoneList.Add(new TimeZone { WindowsName = "Tonga Standard Time", TzName = "Etc/GMT-13" });
            TimezoneList.Add(new TimeZone { WindowsName = "Tonga Standard Time", TzName = "Etc/GMT-14" });
            TimezoneList.Add(new TimeZone { WindowsName = "W. Australia Standard Time", TzName = "Etc/GMT-8" });
            // This is the last entry, so a name that matches nothing is compared against all 426
            // entries before the method returns string.Empty.
            TimezoneList.Add(new TimeZone { WindowsName = "Yakutsk Standard Time", TzName = "Etc/GMT-9" });
        }

        /// <summary>
        /// Returns the Windows name paired with the given tz name, taken from the first entry whose
        /// TzName matches it exactly. It returns string.Empty if no entry matches. For example,
        /// "Asia/Tokyo" gives "Tokyo Standard Time". Input is not trimmed or case-folded, so a
        /// trailing space or different casing finds nothing.
        /// </summary>
        public string ConverTZZone(string tzName)
        {
            // Where is lazy, and the return inside the loop stops the enumeration at the first
            // match, so this behaves like FirstOrDefault without scanning the rest of the list.
            // CompareOrdinal compares UTF-16 code units, so the match is case- and
            // culture-sensitive. A null argument equals only a null TzName, and the constructor
            // adds no null TzName, so null falls through to string.Empty.
            foreach (var zone in TimezoneList.Where(zone => (string.CompareOrdinal(zone.TzName, tzName) == 0)))
            {
                // Returns the matched entry's WindowsName as stored. If a caller has added an
                // entry whose WindowsName is null, this returns null rather than string.Empty.
                return zone.WindowsName;
            }

            // Reached only when no entry matched, including when TimezoneList is empty.
            return string.Empty;
        }

        /// <summary>
        /// Returns the tz name paired with the given Windows name, taken from the earliest matching
        /// entry in list order. For example, "Eastern Standard Time" gives "America/Atikokan"
        /// because that pair is listed before America/New_York. It returns string.Empty when no
        /// entry carries that exact Windows name, for example "UTC".
        /// </summary>
        public string ConverWindowsZone(string windowsName)
        {
            // Uses the same lazy Where plus early return as ConverTZZone, so the first pair in
            // list order wins and later duplicates are ignored. Matching is ordinal, so "Central
            // Standard Time" does not match "Central Standard Time (Mexico)" and "eastern standard
            // time" matches nothing.
            foreach (var zone in TimezoneList.Where(zone => (string.CompareOrdinal(zone.WindowsName, windowsName) == 0)))
            {
                // Returns the first matching entry's TzName as stored. If a caller-added entry has
                // a null TzName, that null is returned.
                return zone.TzName;
            }

            // Reached only when the whole list has been scanned without a match.
            return string.Empty;
        }

        /// <summary>
        /// A plain pair with two public fields, no constructor and no validation, so both fields
        /// default to null. Inside RmsTimeZones the unqualified name TimeZone resolves to this
        /// nested type before System.TimeZone is considered. Outside the class it is written
        /// RmsTimeZones.TimeZone.
        /// </summary>
        public class TimeZone
        {
            /// <summary>
            /// Compared by ConverWindowsZone and returned by ConverTZZone. The constructor reuses
            /// the same value across many entries, which is why ConverWindowsZone has to pick the
            /// first match.
            /// </summary>
            public string WindowsName;
            /// <summary>
            /// Compared by ConverTZZone and returned by ConverWindowsZone. Because the lookup stops
            /// at the first match, a tz name listed twice would return the earlier entry's
            /// WindowsName.
            /// </summary>
            public string TzName;
        }
    }
}
