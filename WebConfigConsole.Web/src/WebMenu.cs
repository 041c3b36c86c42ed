/*
 * Reads a menu XML file through the injected file system and turns each menuitem under the
 * menuitems root into a MenuEntry. Missing child elements fall back to fixed defaults, WizardPage
 * values are joined into CustomData, and CleanUpMenuItem then fills in and normalizes the URIs. A
 * menuitem whose fields fail to convert is skipped rather than aborting the whole load. The
 * constructor only stores the path and file system, so nothing is read until LoadMenu is called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WebConfigConsole.Web
{
    public class WebMenu
    {
        private readonly string menuFile;
        private readonly ConfigModuleUtilsLibrary.IFileSystem fileSystem;

        public WebMenu(ConfigModuleUtilsLibrary.IFileSystem aFileSystem, string webmenuFileNamePath)
        {
            menuFile = webmenuFileNamePath;
            fileSystem = aFileSystem;
        }

        public List<MenuEntry> LoadMenu()
        {
            if (!fileSystem.FileExists(menuFile))
            {
                throw new System.Exception(@"Web Menu does not exist: " + menuFile);
            }

            // Malformed XML throws here, outside the per-item try, so it reaches the caller
            // instead of yielding an empty menu.
            var xDocument = System.Xml.Linq.XDocument.Parse(fileSystem.ReadTextFile(menuFile));

            List<MenuEntry> returnList = new List<MenuEntry>();
            // Only direct menuitem children of a root named menuitems are read; any other root
            // name gives an empty list.
            foreach (
                System.Xml.Linq.XElement valueX in  
                        from element in xDocument.Elements("menuitems").Elements("menuitem")
                        select element
                )
            {
                // A failure inside this block, such as Convert.ToBoolean rejecting a value like
                // "yes", drops just this menuitem from the result.
                try
                {
                    // Read first because PageTitle falls back to the Content value when it has no
                    // element of its own.
                    string content = GetElementValueOrDefault(valueX, "Content", "Menu Item");
                    MenuEntry menuItem = new MenuEntry
                    {
                        TargetName = GetElementValueOrDefault(valueX, "TargetName", "ContentFrame"),
                        Content = content,
                        FriendlyUri = GetElementValueOrDefault(valueX, "FriendlyUri", string.Empty),
                        UriMap = GetElementValueOrDefault(valueX, "UriMap", string.Empty),
                        AuthRequired = System.Convert.ToBoolean(GetElementValueOrDefault(valueX, "AuthRequired", "true")),
                        Visible = System.Convert.ToBoolean(GetElementValueOrDefault(valueX, "Visible", "true")),
                        SmallIconUri = GetElementValueOrDefault(valueX, "SmallIconUri", "/Resources/DefaultIcon.png"),
                        LargeIconUri = GetElementValueOrDefault(valueX, "LargeIconUri", "/Resources/DefaultIcon.png"),
                        PageTitle = GetElementValueOrDefault(valueX, "PageTitle", content)
                    };

                    System.Xml.Linq.XElement xElement = valueX.Element("WizardPages");
                    if (xElement != null)
                    {
                        System.Text.StringBuilder strWizardPages = new System.Text.StringBuilder();
                        foreach (System.Xml.Linq.XElement wizardPage in 
                                    from element in xElement.Elements("WizardPage")
                                    select element
                                 )
                        {
                            strWizardPages.Append(wizardPage.Value).Append(";");
                        }
                        // Removes the trailing separator, e.g. pages A and B give "A;B;" and then
                        // "A;B"; a WizardPages element with no pages leaves CustomData as an empty
                        // string.
                        if (strWizardPages.Length > 0)
                        {
                            strWizardPages.Length -= 1;
                        }
                        menuItem.CustomData = strWizardPages.ToString();
                    }

                    CleanUpMenuItem(menuItem);

                    returnList.Add(menuItem);
                }
                catch (System.Exception)
                {
                }
            }

            return returnList;
        }

        private static void CleanUpMenuItem(MenuEntry menuItem)
        {
            // When FriendlyUri is absent it copies UriMap before both get a leading slash, e.g.
            // UriMap "Home" ends with both as "/Home"; if both are empty, both become "/".
            if (menuItem.FriendlyUri == string.Empty)
            {
                menuItem.FriendlyUri = menuItem.UriMap;
            }
            if (!menuItem.FriendlyUri.StartsWith("\\") && !menuItem.FriendlyUri.StartsWith("/"))
            {
                menuItem.FriendlyUri = "/" + menuItem.FriendlyUri;
            }
            if (!menuItem.UriMap.StartsWith("\\") && !menuItem.UriMap.StartsWith("/"))
            {
                menuItem.UriMap = "/" + menuItem.UriMap;
            }
        }

        /// <summary>
        /// A present but empty element returns an empty string, not the default.
        /// </summary>
        private static string GetElementValueOrDefault(System.Xml.Linq.XContainer element, string name, string defaultValue)
        {
            if (element == null)
            {
                throw new System.Exception(@"GetElementValueOrDefault: elemnt is null");
            }
            if (element.Element(name) == null)
            {
                return defaultValue;
            }
            return element.Element(name).Value;
        }
    }
}
