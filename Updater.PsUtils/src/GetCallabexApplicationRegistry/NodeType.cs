/*
 * Three node kinds, Key, String and Integer, numbered 0 to 2 by declaration order.
 */
using System;
using System.Management.Automation;
using System.Windows;
using Microsoft.Win32;

namespace Updater.PsUtils.GetCallabexApplicationRegistry
{
    public enum NodeType
    {
        Key,
        String,
        Integer
    }
}
