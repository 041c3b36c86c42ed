/*
 * A plain string-keyed dictionary of objects that adds nothing to Dictionary itself.
 */
using System.Collections.Generic;

namespace CALLABEX.IS.Janus.WebConfigServiceConsumer.Services
{
    public class IntercommDictionary : Dictionary<string, object>
    {
        public IntercommDictionary()
        {
        }
    }
}
