/*
 * Lists the kinds of dialog function; Unknown comes first, so it is the default value.
 */
#region Using Directives
using System.Xml.Schema;
#endregion Using Directives

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
    #region XMLDialogFunction (enumeration)
    public enum XMLDialogFunction
    {
        Unknown,
        GetConfig,
        SetConfig,
        Execute
    }
    #endregion XMLDialogFunction (enumeration)
}
