/*
 * A named list type for TimeZoneItem values, with no members of its own.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public class TimeZoneList : List<TimeZoneItem>
    {

    }
}
