/*
 * Describes one remote control method and how to execute it. The base form sets a player public
 * variable chosen from an enumeration and takes a second value argument. Subclasses override the
 * text, key, argument shape and Set to drive other device actions.
 */
using System.Collections.Generic;
using log4net;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public class ControlMethodSetup
    {
        public ILog Logger;
        /// <summary>
        /// Filled by subclass constructors from GetEnumList; the base constructor leaves it null.
        /// </summary>
        public List<string> CurrentEnumList;
        public bool HasBeenRegistered;
        public LevelData Leveldata;

        public virtual string Description
        {
            get { return @"Set Player Public Variable"; }
        }

        public virtual string Name
        {
            get { return @"Set Public Variable"; }
        }

        public virtual string ArgumentName
        {
            get { return @"Set Player Public Variable Name"; }
        }

        public virtual string ArgumentDescription
        {
            get { return @"The Public Variables Name"; }
        }

        public virtual string Key
        {
            get { return @"public.variables"; }
        }

        public virtual bool SingleArgumentMethod
        {
            get { return false; }
        }

        public virtual List<string> GetEnumList()
        {
            return PublicVariableController.GetPlayerPublicVariablesEnum(Logger);
        }

        public virtual ParameterDataType ParameterDatatype()
        {
            return ParameterDataType.Enumeration;
        }

        public ControlMethodSetup(ILog logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Passes the full result, name and value arguments alike, to PublicVariableController.
        /// </summary>
        public virtual void Set(MethodExecuteResult methodExecuteResult)
        {
            PublicVariableController.SetPublicVariable(methodExecuteResult, Logger);
        }

        public virtual string VariableName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Used to route an incoming key to the setup that owns it; the comparison is whatever
        /// Util.SameString applies.
        /// </summary>
        public bool MatchesKey(string key)
        {
            return Util.SameString(Key, key);
        }
    }

    /// <summary>
    /// The ordinals match the positions ControlMethodGenerator gives the name and value arguments.
    /// </summary>
    public struct VariableConsts
    {
        public static string VariableNameOrdinal = "0";
        public static string VariableValueOrdinal = "1";
        public static string PlayerOkResponse = "Public Variable Set";
    }
}
