/*
 * A named list type for NetworkMediaChannel values, with no members of its own.
 */
using System.Collections.Generic;

namespace SharedTypes
{
    public class NetworkMediaChannelsList : List<NetworkMediaChannel>
    {

    }
}
