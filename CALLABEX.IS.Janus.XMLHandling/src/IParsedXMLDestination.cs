/*
 * Parser calls Start, then AddObject per completed object, then Finish.
 */
using System;

namespace CALLABEX.IS.Janus.XMLHandling
{
    public interface IParsedXMLDestination
    {
        bool Start();
        bool Finish();
        bool AddObject(Object o);
    }
}
