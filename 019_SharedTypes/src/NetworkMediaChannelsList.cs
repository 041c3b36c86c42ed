/*
 * Named list type for NetworkMediaChannel entries, with no added behavior.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public class NetworkMediaChannelsList : List<NetworkMediaChannel> { }
}
