// Stand-in for Altova's AltovaXML COM server (its XSLT 2.0 engine), which no registry serves and no served package
// replaces. It hands the transformation to .NET's XslCompiledTransform, so stylesheets run within what XSLT 1.0 offers.
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Altova.AltovaXML
{
    public class Application
    {
        readonly XSLT2 xslt2 = new XSLT2();

        public XSLT2 XSLT2
        {
            get { return xslt2; }
        }
    }

    public class XSLT2
    {
        readonly XsltArgumentList parameters = new XsltArgumentList();

        public string XSLFileName { get; set; }

        public string InputXMLFileName { get; set; }

        /// <summary>
        /// The value is an XPath expression, such as a quoted string; it is evaluated as the parameter's value.
        /// </summary>
        public void AddExternalParameter(string name, string xpathValue)
        {
            parameters.RemoveParam(name, string.Empty);
            parameters.AddParam(name, string.Empty, new XmlDocument().CreateNavigator().Evaluate(xpathValue));
        }

        public string ExecuteAndGetResultAsString()
        {
            var result = new StringWriter();
            Transform(result);
            return result.ToString();
        }

        /// <summary>
        /// Writes the result to the file, creating its folder.
        /// </summary>
        public void Execute(string outputFileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outputFileName)));
            using (var result = new StreamWriter(outputFileName))
            {
                Transform(result);
            }
        }

        void Transform(TextWriter result)
        {
            var transform = new XslCompiledTransform();
            transform.Load(XSLFileName, XsltSettings.TrustedXslt, new XmlUrlResolver());
            transform.Transform(new XPathDocument(InputXMLFileName), parameters, result);
        }
    }
}
