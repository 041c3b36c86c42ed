using System;
using System.Collections.Generic;
using System.Reflection;

namespace ConfigModuleUtilsLibrary
{
    public interface IAssemblyInfo
    {
        string GetExecutingAssemblyLocation();
        IEnumerable<Type> GetExportedTypes(string dllPath);
    }

    /// <summary>
    /// Finds the folder of the loaded libraries and the public types of a DLL in it.
    /// </summary>
    public class AssemblyInfo : IAssemblyInfo
    {
        public string GetExecutingAssemblyLocation()
        {
            return Assembly.GetExecutingAssembly().Location;
        }

        /// <summary>
        /// A DLL that is no .NET assembly, or cannot be loaded here, has no types.
        /// </summary>
        public IEnumerable<Type> GetExportedTypes(string dllPath)
        {
            try
            {
                return Assembly.LoadFrom(dllPath).GetExportedTypes();
            }
            catch (Exception)
            {
                return new Type[0];
            }
        }
    }
}
