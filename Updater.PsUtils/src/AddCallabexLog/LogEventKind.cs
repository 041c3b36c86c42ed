/*
 * Five log event kinds; Undefined, declared last, has the underlying value 4.
 */
using System;
using System.Management.Automation;
using Updater.Utilities;

namespace Updater.PsUtils.AddCallabexLog
{
    public enum LogEventKind
    {
        Action,
        Assertion,
        Exception,
        Message,
        Undefined
    }
}
