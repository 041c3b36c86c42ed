using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Linq;
using CALLABEX.IS.Janus.WebConfigServiceConsumer;
using Unity;

namespace CALLABEX.IS.Janus.WebConfigConsole.App_Code
{
    /// <summary>
    /// This class downloads a XAP package, loads its assemblies and registers in the container
    /// the classes marked with a registered service attribute.
    /// </summary>
    public class DynamicXbapLoader
    {
        private Type requiredAttribute;
        private readonly IUnityContainer unity;

        public DynamicXbapLoader(IUnityContainer unity)
        {
            this.unity = unity;
        }

        /// <summary>
        /// Returns a list of available items
        /// </summary>
        public List<object> AvailableTypes { get; protected set; }

        public event Action<DynamicXbapLoader> OnDownloadComplete;

        /// <summary>
        /// This method starts downloading the configuration .XAP whose classes are extracted
        /// and registered once the download completes.
        /// </summary>
        public void GetTypesFromXbap(string xbap, Type requiredAttribute)
        {
            // Kept in a field because it is checked in the completion handler, which runs after
            // this method returns.
            this.requiredAttribute = requiredAttribute;
            // Replaced on every call, so a loader reused for a second download drops the earlier
            // list.
            AvailableTypes = new List<object>();

            WebClient webClient = new WebClient();
            webClient.OpenReadCompleted += WebClientGetTypes;
            // The first argument is not used; the package name here is fixed and relative to the
            // hosting page.
            webClient.OpenReadAsync(new Uri("WebConfigConsole.xap",UriKind.Relative));
        }



        /// <summary>
        /// Extracts the app manifest from the XBAP (which is actually a XAP).
        /// </summary>
        private static string GetAppManifest(OpenReadCompletedEventArgs e)
        {
            // Fetch the AppManifest.xaml file from the XAP stream. 

            StreamReader xapStreamReader = new StreamReader(
                PackageResources.GetResourceStream(
                  new StreamResourceInfo(e.Result, null),
                  new Uri("AppManifest.xaml", UriKind.Relative)).Stream);

            string appManifest = xapStreamReader.ReadToEnd();
            return appManifest;
        }

        private static XElement GetDeploy(string appManifest)
        {
            // Parse the fetched file to extract all the parts (which is a XElement not a string).
            XElement deploymentStream = XDocument.Parse(appManifest).Root;
            return deploymentStream;
        }

        private static IEnumerable<XElement> GetParts(OpenReadCompletedEventArgs e)
        {
            string appManifest = GetAppManifest(e);
            XElement deploymentStream = GetDeploy(appManifest);

            // Collect all the parts of the deployment.
            var appList = (from assemblyParts in deploymentStream.Elements().Elements()
                           select assemblyParts).ToList();

            return appList;
        }


        private static string GetSourceAttribute(XElement xe)
        {
            // A missing element or Source attribute yields an empty string, which then becomes an
            // empty relative resource address.
            string source = string.Empty;

            if (xe != null)
            {
                XAttribute xsourceAttribute = xe.Attribute("Source");
                if (xsourceAttribute != null)
                {
                    source = xsourceAttribute.Value;
                }
            }

            return source;
        }

        private static StreamResourceInfo GetStreamInfo(OpenReadCompletedEventArgs e, string source)
        {

            // For each part, extract the resource stream.  Note that we can
            // combine the stream from the original download with the relative
            // source path of the part to create the URI for GetResourceStream.
            StreamResourceInfo streamInfo =
              PackageResources.GetResourceStream(
                new StreamResourceInfo(e.Result, "application/binary"),
                new Uri(source, UriKind.Relative));
            return streamInfo;
        }

     
        /// <summary>
        /// Runs on download completion; a failed download surfaces when e.Result is read, and
        /// everything is registered before OnDownloadComplete fires.
        /// </summary>
        private void WebClientGetTypes(object sender, OpenReadCompletedEventArgs e)
        {
            // The attribute must be set through GetTypesFromXbap before the download completes.
            if (requiredAttribute == null)
            {
                throw new Exception("requiredAttribute == null");
            }

            IEnumerable<XElement> fl = GetParts(e);

            foreach (XElement xe in fl)
            {
                string source = GetSourceAttribute(xe);

                AssemblyPart asmPart = new AssemblyPart();
                StreamResourceInfo streamInfo = GetStreamInfo(e, source);


                // Load the assembly.
                int attempts = 0;
                Assembly assembly = null;
                // Retries every 250 ms until Load returns an assembly; after 1001 attempts, about
                // 250 seconds of blocking the calling thread, it throws.
                while (assembly == null)
                {
                    assembly = asmPart.Load(streamInfo.Stream);
                    Thread.CurrentThread.Join(250);
                    attempts++;

                    if (attempts > 1000)
                    {
                        throw new Exception(string.Format("Assembly '{0}' cannot be loaded", source));
                    }
                }

                Type[] types = assembly.GetExportedTypes();
                foreach (Type type in types)
                {
                    // Only exported classes are considered; interfaces and structs are never
                    // registered even if they carry the attribute.
                    if (type.IsClass)
                    {
                        object[] customAttributes = type.GetCustomAttributes(false);
                        foreach (object customAttribute in customAttributes)
                        {
                            var attribute = customAttribute as WebModuleRegisteredServiceAttribute;
                            if (attribute != null)
                            {
                                // Maps the attribute's declared service type to this class, so
                                // resolving that type yields a new instance of it.
                                unity.RegisterType(attribute.RegisteredType, type);
                                // No need to continue processing custom attributes of this type as we only expect one attribute to be relevant to us
                                break;
                            }
                        }

                    }
                }
            }

            if (OnDownloadComplete != null)
            {
                OnDownloadComplete(this);
            }
        }
    }
}
