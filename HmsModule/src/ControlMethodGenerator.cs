/*
 * Turns a ControlMethodSetup description into the Method record sent to RMS. The record has one
 * argument for the variable name or control value, typed by ParameterDatatype, plus an optional
 * string value argument. Level arguments take their limits from Leveldata, and enumeration
 * arguments take their choices from the setup's CurrentEnumList.
 */
using log4net;
using RMSClient.XMLStructs;

namespace HmsModule
{
    public static class ControlMethodGenerator
    {
        /// <summary>
        /// Wraps the single generated method in a Methods collection for registration.
        /// </summary>
        public static Methods GenerateControlMethods(ILog logger, ControlMethodSetup methodSignature)
        {
            var result = new Methods();
            var method = GetControlMethod(logger, methodSignature);

            if (method != null)
                result.AssetMethods.Add(method);

            return result;
        }

        public static Method GetControlMethod(ILog logger, ControlMethodSetup methodSignature)
        {
            var method = new Method { Description = methodSignature.Description, Name = methodSignature.Name, Key = methodSignature.Key };

            var variable = new Argument
            {
                DataType = methodSignature.ParameterDatatype(),
                DefaultValue = string.Empty,
                Description = methodSignature.ArgumentDescription,
                Name = methodSignature.ArgumentName,
                Ordinal = VariableConsts.VariableNameOrdinal
            };

            // Limits are copied only when Leveldata reports HasValue; otherwise the Level argument
            // goes out without Min, Max or Step.
            if (methodSignature.ParameterDatatype() == ParameterDataType.Level && methodSignature.Leveldata.HasValue)
            {
                variable.Max = methodSignature.Leveldata.Max;
                variable.Min = methodSignature.Leveldata.Min;
                variable.Step = methodSignature.Leveldata.Step;
            }

            if (methodSignature.ParameterDatatype() == ParameterDataType.Enumeration)
            {
                // Uses the list cached when the setup was constructed rather than calling
                // GetEnumList again, so a null list yields an argument with no choices.
                var enumList = methodSignature.CurrentEnumList;
                if (enumList != null)
                {
                    var ordinalCounter = 0;
                    foreach (var x in enumList)
                    {
                        // Ordinals are list positions written as strings, so ["ON","OFF"] gives ON
                        // the ordinal "0" and OFF the ordinal "1".
                        var enumItem = new Enumeration { Value = x, Ordinal = ordinalCounter.ToString() };
                        ordinalCounter++;
                        variable.Enumerations.Add(enumItem);
                    }
                }
            }
             
            method.Arguments.Add(variable);

            GetSecondArg(methodSignature, method);

            return method;
        }

        private static void GetSecondArg(ControlMethodSetup methodSignature, Method result)
        {
            // Two-argument setups get a free-text value argument with ordinal "1", placed after
            // the name argument's ordinal "0".
            if (!methodSignature.SingleArgumentMethod)
            {
                var value = new Argument
                {
                    DataType = ParameterDataType.String,
                    DefaultValue = string.Empty,
                    Description = "The Public Variables Value",
                    Name = "Variable Value",
                    Ordinal = VariableConsts.VariableValueOrdinal
                };

                result.Arguments.Add(value);
            }
        }
    }

}
