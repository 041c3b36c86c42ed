/*
 * Edits the version file through CallabexVersionXml. PowerShell picks the parameter set from the
 * parameters given, and ProcessRecord branches on its name. It then applies the settings shared by
 * every set, saves, and writes the object out. A string parameter that is not given stays null,
 * which the code reads as "leave unchanged".
 */
using System.Management.Automation;

namespace Updater.PsUtils.UpdateCallabexVersion
{
    /// <summary>
    /// Writes the version file: with -Release or -InitialRelease it sets that release, with
    /// -UpdateId and -PatchType it adds the patch unless it is listed already, otherwise it sets
    /// the values given. Writes the updated CallabexVersionXml to the pipeline.
    /// </summary>
    [Cmdlet(VerbsData.Update, "CallabexVersion", DefaultParameterSetName = "Values")]
    public class UpdateCallabexVersionCommand : PSCmdlet
    {
        /// <summary>
        /// Mandatory only within its own set, so giving -Release is what selects the Release set;
        /// -InitialRelease works the same way.
        /// </summary>
        [Parameter(ParameterSetName = "Release", Mandatory = true)]
        public SwitchParameter Release { get; set; }

        [Parameter(ParameterSetName = "InitialRelease", Mandatory = true)]
        public SwitchParameter InitialRelease { get; set; }

        /// <summary>
        /// UpdateId and PatchType together select the Patch set, and Description is accepted only
        /// alongside them.
        /// </summary>
        [Parameter(ParameterSetName = "Patch", Mandatory = true)]
        public string UpdateId { get; set; }

        [Parameter(ParameterSetName = "Patch", Mandatory = true)]
        public string PatchType { get; set; }

        [Parameter(ParameterSetName = "Patch")]
        public string Description { get; set; }

        /// <summary>
        /// With no set named, these parameters belong to every set, so they can accompany any mode.
        /// </summary>
        [Parameter]
        public string PackageId { get; set; }

        [Parameter]
        public string Major { get; set; }

        [Parameter]
        public string Minor { get; set; }

        [Parameter]
        public string Revision { get; set; }

        [Parameter]
        public string AfterRelease { get; set; }

        [Parameter]
        public string PowershellInstalled { get; set; }

        [Parameter]
        public string PowershellEnabled { get; set; }

        /// <summary>
        /// Runs once per input object, so each call builds, edits and saves its own
        /// CallabexVersionXml.
        /// </summary>
        protected override void ProcessRecord()
        {
            var version = new CallabexVersionXml();
            switch (ParameterSetName)
            {
                case "Release":
                    version.SetRelease(PackageId, Major, Minor, Revision);
                    break;
                case "InitialRelease":
                    version.SetInitialRelease(PackageId, Major, Minor, Revision);
                    break;
                case "Patch":
                    if (!version.PatchExists(UpdateId))
                    {
                        // Values that were not given are passed as empty strings, not null; for
                        // example, -UpdateId with -PatchType alone adds a patch whose other fields
                        // are all empty.
                        version.AddPatch(UpdateId, PatchType, Description ?? string.Empty, PackageId ?? string.Empty,
                            Major ?? string.Empty, Minor ?? string.Empty, Revision ?? string.Empty);
                    }
                    break;
                // The Values set, where each value that was given overwrites and each omitted one
                // keeps its current value.
                default:
                    if (PackageId != null) version.PackageId = PackageId;
                    if (Major != null) version.Major = Major;
                    if (Minor != null) version.Minor = Minor;
                    if (Revision != null) version.Revision = Revision;
                    break;
            }
            // Applied after every branch, so these can change together with a release or a patch.
            if (AfterRelease != null) version.AfterRelease = AfterRelease;
            if (PowershellInstalled != null) version.PowershellInstalled = PowershellInstalled;
            if (PowershellEnabled != null) version.PowershellEnabled = PowershellEnabled;
            version.Save();
            WriteObject(version);
        }
    }
}
