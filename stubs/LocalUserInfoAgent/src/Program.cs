// Stand-in for the LocalUserInfo agent, the program in the logged-on user's session that reads and writes that user's
// registry values for the services. It watches its folder for LocalUserInfoRequest.xml, carries out each <Get> and
// <Set> on the current user's registry (Mono's emulated registry under MONO_REGISTRY_PATH) and writes the value as
// LocalUserInfoResponse.xml.
// Usage: mono LocalUserInfoAgent.exe <folder>
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;

namespace LocalUserInfoAgent
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = args[0];
            string request = Path.Combine(folder, "LocalUserInfoRequest.xml");
            Console.WriteLine("LocalUserInfo agent watching " + folder);
            while (true)
            {
                Thread.Sleep(50);
                XElement root;
                try
                {
                    root = XElement.Load(request);
                }
                catch (Exception)
                {
                    continue; // not there yet, or still being written
                }
                File.Delete(request);
                string answer = string.Join(";", root.Elements().Select(Carry));
                string response = Path.Combine(folder, "LocalUserInfoResponse.xml");
                File.WriteAllText(response + ".part", answer);
                File.Delete(response);
                File.Move(response + ".part", response);
            }
        }

        /// <summary>
        /// Gives the value read, or the value written.
        /// </summary>
        static string Carry(XElement command)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey((string)command.Attribute("Key")))
            {
                string name = (string)command.Attribute("Name");
                if (command.Name.LocalName == "Set")
                {
                    key.SetValue(name, (string)command.Attribute("Value"));
                    key.Flush();
                }
                return Convert.ToString(key.GetValue(name, (string)command.Attribute("DefaultValue") ?? string.Empty));
            }
        }
    }
}
