/*
 * Player control methods that each set one player public variable through
 * PublicVariableController. The base class fixes a single argument named after the method, and
 * both its offered values and its Set call go to the variable named by VariableName. Subclasses
 * supply the names, key and description, and may override the offered values or the parameter
 * type. A method's value list stays null until the player reports that variable, matched without
 * regard to case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HealthMonitoringService.Properties;
using log4net;
using RMSClient.XMLStructs;

namespace HmsModule
{
    /// <summary>
    /// A player control method of one argument that sets one public variable; it is offered once the player has
    /// that variable: until then it has no values, so the poll that first sees the variable registers it.
    /// </summary>
    public abstract class PlayerVariableSetup : ControlMethodSetup
    {
        protected PlayerVariableSetup(ILog logger)
            : base(logger)
        {
        }

        public override bool SingleArgumentMethod
        {
            get { return true; }
        }

        public override string ArgumentName
        {
            get { return Name; }
        }

        public override string ArgumentDescription
        {
            get { return "The value of the player's " + VariableName + " variable"; }
        }

        public override List<string> GetEnumList()
        {
            // ON and OFF are the default choices; subclasses that need other values pass their own
            // list to Offered.
            return Offered(new List<string> { "ON", "OFF" });
        }

        protected List<string> Offered(List<string> values)
        {
            var variables = PublicVariableController.GetPlayerPublicVariablesEnum(Logger);
            // Returns the list only when the player's variable names include VariableName ignoring
            // case, so "layout" matches Layout; a null variable list, or one lacking the name,
            // gives null.
            return variables != null && variables.Any(name => string.Compare(name, VariableName, StringComparison.OrdinalIgnoreCase) == 0) ? values : null;
        }

        public override void Set(MethodExecuteResult methodExecuteResult)
        {
            // A call without arguments is ignored; only the first argument's value is written and
            // any further ones are dropped.
            if (methodExecuteResult != null && methodExecuteResult.Arguments.Count > 0)
            {
                PublicVariableController.SetPublicVariable(VariableName, methodExecuteResult.Arguments[0].Value, Logger);
            }
        }
    }

    /// <summary>
    /// Shows one of the layouts in the data folder (files named with the layout file mask).
    /// </summary>
    public class SoltadexLayoutVariableSetup : PlayerVariableSetup
    {
        public SoltadexLayoutVariableSetup(ILog logger) : base(logger) { }
        public override string Description { get { return @"Show a Layout on the Player"; } }
        public override string Name { get { return @"Select Layout"; } }
        public override string Key { get { return @"layout.select"; } }
        public override string VariableName { get { return @"Layout"; } }

        public override List<string> GetEnumList()
        {
            string mask = Settings.Default.LayoutFileMask;
            // Layout names are file names with the mask cut off the end: with a mask of .lay,
            // Lobby.lay gives Lobby. A missing data directory yields an empty list, which Offered
            // still returns if the variable exists.
            return Offered(Directory.Exists(Settings.Default.DataDirectory)
                ? Directory.GetFiles(Settings.Default.DataDirectory, "*" + mask).Select(file => Path.GetFileName(file)).Select(name => name.Substring(0, name.Length - mask.Length)).ToList()
                : new List<string>());
        }
    }

    /// <summary>
    /// Offers the base ON and OFF values once the player has a LiveMedia variable.
    /// </summary>
    public class DisplayLiveMediaVariableSetup : PlayerVariableSetup
    {
        public DisplayLiveMediaVariableSetup(ILog logger) : base(logger) { }
        public override string Description { get { return @"Show or Hide Live Media on the Player"; } }
        public override string Name { get { return @"Display Live Media"; } }
        public override string Key { get { return @"livemedia.display"; } }
        public override string VariableName { get { return @"LiveMedia"; } }
    }

    public class DisplayOverrideVariableSetup : PlayerVariableSetup
    {
        public DisplayOverrideVariableSetup(ILog logger) : base(logger) { }
        public override string Description { get { return @"Show or Hide the Override Content on the Player"; } }
        public override string Name { get { return @"Display Override"; } }
        public override string Key { get { return @"override.display"; } }
        public override string VariableName { get { return @"Override"; } }
    }

    public class SelectChannelVariableSetup : PlayerVariableSetup
    {
        public SelectChannelVariableSetup(ILog logger) : base(logger) { }
        public override string Description { get { return @"Select the Channel the Player Shows"; } }
        public override string Name { get { return @"Select Channel"; } }
        public override string Key { get { return @"channel.select"; } }
        public override string VariableName { get { return @"Channel"; } }

        public override ParameterDataType ParameterDatatype()
        {
            return ParameterDataType.String;
        }
    }
}
