/*
 * Keeps a version XML file in step with an in-memory list of patches. The constructor loads the
 * file from VersionPath, first writing a default skeleton if none exists, then builds the patch
 * list from the children of the Patches node. Scalar properties go through the base-class node
 * helpers, while AddPatch, SetRelease and SetInitialRelease edit the loaded document directly.
 * Edits stay in memory until Save writes the whole document back, and the patch list reflects the
 * document only after UpdatePatches runs, which Load and AddPatch do.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace Updater.PsUtils.UpdateCallabexVersion
{
    public class CallabexVersionXml : UpdaterXmlBase
    {
        /// <summary>
        /// Cache of the kept Patch entries in document order; it goes stale if the Patches node is
        /// edited by any route that skips UpdatePatches.
        /// </summary>
        private List<Patch> patches = new List<Patch>();

        public CallabexVersionXml()
        {
            // Creating an instance can write the default file to disk before reading it.
            this.Load();
        }

        public string AfterRelease
        {
            get { return this.GetNodeAttribute("Patches", "AfterRelease"); }
            set { this.SetNodeAttribute("Patches", "AfterRelease", value); }
        }

        public string Major
        {
            get { return this.GetNodeValue("Major"); }
            set { this.SetNodeValue("Major", value); }
        }

        public string Minor
        {
            get { return this.GetNodeValue("Minor"); }
            set { this.SetNodeValue("Minor", value); }
        }

        public string PackageId
        {
            get { return this.GetNodeValue("PackageID"); }
            set { this.SetNodeValue("PackageID", value); }
        }

        public string Revision
        {
            get { return this.GetNodeValue("Revision"); }
            set { this.SetNodeValue("Revision", value); }
        }

        public string ReleasePackageId
        {
            get { return this.GetNodeValue("Release", "PackageID"); }
        }

        public string ReleaseMajor
        {
            get { return this.GetNodeValue("Release", "Major"); }
        }

        public string ReleaseMinor
        {
            get { return this.GetNodeValue("Release", "Minor"); }
        }
        
        public string ReleaseRevision
        {
            get { return this.GetNodeValue("Release", "Revision"); }
        }

        public string PowershellInstalled
        {
            get { return this.GetNodeValue("PowershellInstalled"); }
            set { this.SetNodeValue("PowershellInstalled", value); }
        }

        public string PowershellEnabled
        {
            get { return this.GetNodeValue("PowershellEnabled"); }
            set { this.SetNodeValue("PowershellEnabled", value); }
        }

        public int PatchCount
        {
            get { return this.patches.Count; }
        }
        public void Save()
        {
            // VersionPath is recomputed here, so a save made with a debugger attached can go to a
            // different file than the one loaded.
            this.XmlDoc.Save(VersionPath());
        }

        public void AddPatch(string updateId, string type, string description, string packageId,
            string major, string minor, string revision)
        {
            // When no Patches node is found nothing is appended, but the list is still rebuilt
            // below.
            var patches = this.GetNode("Patches");
            if (patches != null)
            {
                var newPatch = XmlDoc.CreateElement("Patch");
                // Empty arguments are skipped by AddPatchProperty; a patch saved without UpdateID
                // or Type stays in the XML yet never enters the patch list.
                this.AddPatchProperty(newPatch, "UpdateID", updateId);
                this.AddPatchProperty(newPatch, "Type", type);
                this.AddPatchProperty(newPatch, "Description", description);
                this.AddPatchProperty(newPatch, "PackageID", packageId);
                this.AddPatchProperty(newPatch, "Major", major);
                this.AddPatchProperty(newPatch, "Minor", minor);
                this.AddPatchProperty(newPatch, "Revision", revision);
                // No duplicate check is made; a second patch with an existing UpdateID is
                // appended, and FindPatch keeps returning the earlier one.
                patches.AppendChild(newPatch);
            }
            this.UpdatePatches();
        }

        public void SetInitialRelease(string packageId, string major, string minor, string revision)
        {
            var initialRelease = this.GetNode("InitialRelease");
            if (initialRelease == null)
            {
                // A node created here belongs to the document only once the InsertBefore below
                // attaches it.
                initialRelease = XmlDoc.CreateElement("InitialRelease");
            }

            this.SetChildNodeValue(initialRelease, "PackageID", packageId);
            this.SetChildNodeValue(initialRelease, "Major", major);
            this.SetChildNodeValue(initialRelease, "Minor", minor);
            this.SetChildNodeValue(initialRelease, "Revision", revision);

            var patches = this.GetNode("Patches");
            var baseNode = this.GetNode("Base");
            if (baseNode != null && patches != null)
            {
                // InsertBefore moves an already attached node, so the default order
                // InitialRelease, Release, Patches becomes Release, InitialRelease, Patches.
                baseNode.InsertBefore(initialRelease, patches);
            }
        }

        public void SetRelease(string packageId, string major, string minor, string revision)
        {
            var releaseNode = this.GetNode("Release");
            if (releaseNode == null)
            {
                releaseNode = XmlDoc.CreateElement("Release");
            }

            this.SetChildNodeValue(releaseNode, "PackageID", packageId);
            this.SetChildNodeValue(releaseNode, "Major", major);
            this.SetChildNodeValue(releaseNode, "Minor", minor);
            this.SetChildNodeValue(releaseNode, "Revision", revision);

            var initialRelease = this.GetNode("InitialRelease");
            var baseNode = this.GetNode("Base");
            if (baseNode != null && initialRelease != null)
            {
                // When both nodes exist Release ends up directly before InitialRelease, so
                // SetInitialRelease followed by this call leaves Release, InitialRelease, Patches.
                baseNode.InsertBefore(releaseNode, initialRelease);
            }
        }

        /// <summary>
        /// Only the first child with a matching name is updated; a missing child is created and
        /// appended at the end of the parent.
        /// </summary>
        private void SetChildNodeValue(XmlNode parentNode, string name, string value)
        {
            XmlNode childNode = null;
            foreach (XmlNode child in parentNode.ChildNodes)
            {
                if (child.Name == name)
                {
                    childNode = child;
                    break;
                }
            }
            if (childNode == null)
            {
                childNode = XmlDoc.CreateElement(name);
                childNode.InnerText = value;
                parentNode.AppendChild(childNode);
            }
            else
            {
                childNode.InnerText = value;
            }

        }

        private void AddPatchProperty(XmlElement newPatch, string propName, string propValue)
        {
            // Empty values are left out rather than written as empty elements; GetPropertyValue
            // reads both cases as string.Empty.
            if (propValue != string.Empty)
            {
                var prop = XmlDoc.CreateElement(propName);
                prop.InnerText = propValue;
                newPatch.AppendChild(prop);
            }
        }
        
        /// <summary>
        /// Walks the list remembering the previous UpdateId, then resolves it with FindPatch: for
        /// patches A, B, C, asking for C looks up B and returns it; an unknown updateId gives null.
        /// </summary>
        public Patch FindPreviousPatch(string updateId)
        {
            Patch previousPatch = null;
            var previousId = string.Empty;
            foreach (var patch in this.patches)
            {
                if (patch.UpdateId == updateId)
                {
                    // For the first patch previousId is still string.Empty, and since entries with
                    // an empty UpdateId are filtered out, FindPatch returns null.
                    previousPatch = this.FindPatch(previousId);
                    break;
                }
                previousId = patch.UpdateId;
            }
            return previousPatch;
        }

        public Patch FindPatch(string updateId)
        {
            Patch returnPatch = null;
            foreach (var patch in this.patches)
            {
                // String equality here is ordinal and case-sensitive, and the first match in
                // document order wins.
                if (patch.UpdateId == updateId)
                {
                    returnPatch = patch;
                    break;
                }
            }
            return returnPatch;
        }

        public bool PatchExists(string updateId)
        {
            return this.FindPatch(updateId) != null;
        }

        private void CreateVersionXml()
        {
            // Default skeleton with both release blocks at 0.0.0, empty package IDs and
            // AfterRelease false; SetRelease and SetInitialRelease need the Base and Patches nodes
            // it contains.
            var versionXml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<VersionInfo>
  <Base>
    <InitialRelease>
      <PackageID></PackageID>
      <Major>0</Major>
      <Minor>0</Minor>
      <Revision>0</Revision>
    </InitialRelease>
    <Release>
      <PackageID></PackageID>
      <Major>0</Major>
      <Minor>0</Minor>
      <Revision>0</Revision>
    </Release>
    <Patches AfterRelease=""false"">
    </Patches>
  </Base>
</VersionInfo>";

            // StreamWriter's default UTF-8 encoding without a byte-order mark agrees with the
            // declared encoding.
            using (var writer = new StreamWriter(VersionPath()))
            {
                writer.Write(versionXml);
            }
        }

        private void Load()
        {
            if (!File.Exists(VersionPath()))
            {
                this.CreateVersionXml();
            }
            this.XmlDoc.Load(VersionPath());
            this.UpdatePatches();
        }

        private void UpdatePatches()
        {
            // Clearing first lets this run after every edit without duplicating entries.
            this.patches.Clear();
            var patches = this.GetNode("Patches");
            if (patches != null)
            {
                // Every child node is visited; comments and other nodes without UpdateID and Type
                // text are dropped by the check below.
                foreach (XmlNode patchNode in patches.ChildNodes)
                {
                    var updateId = GetPropertyValue(patchNode, "UpdateID");
                    var type = GetPropertyValue(patchNode, "Type");
                    var description = GetPropertyValue(patchNode, "Description");
                    var packageId = GetPropertyValue(patchNode, "PackageID");
                    var major = GetPropertyValue(patchNode, "Major");
                    var minor = GetPropertyValue(patchNode, "Minor");
                    var revision = GetPropertyValue(patchNode, "Revision");
                    // Filtered entries stay in the XML but are invisible to PatchCount, FindPatch
                    // and FindPreviousPatch.
                    if (updateId != string.Empty && type != string.Empty)
                    {
                        this.patches.Add(new Patch
                        {
                            UpdateId = updateId,
                            PatchType = type,
                            Description = description,
                            Major = major,
                            Minor = minor,
                            PackageId = packageId,
                            Revision = revision
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Value of the first child, so &lt;UpdateID&gt;42&lt;/UpdateID&gt; gives "42"
        /// and an element with no content gives string.Empty; if that first child is itself an
        /// element, its Value is null and null is returned.
        /// </summary>
        private static string GetPropertyValue(XmlNode patchNode, string propertyName)
        {
            foreach (XmlNode node in patchNode.ChildNodes)
            {
                if (node.Name == propertyName && node.FirstChild != null)
                {
                    return node.FirstChild.Value;
                }
            }
            return string.Empty;
        }

        static string VersionPath()
        {
            // The debugger case is checked first, so under a debugger the Personal folder is used
            // on any platform.
            if (Debugger.IsAttached)
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    @"CALLABEX.VersionInfo.xml");
            }
            // With no drive letters (Linux) the file is kept in the home folder.
            if (Path.DirectorySeparatorChar == '/')
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "CALLABEX.VersionInfo.xml");
            }
            return @"C:\CALLABEX.VersionInfo.xml";
        }
    }
}
