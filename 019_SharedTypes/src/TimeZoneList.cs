/*
 * Named list type for TimeZoneItem entries, with no added behavior.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public class TimeZoneList : List<TimeZoneItem> { }
}
