namespace Updater.PsUtils.UpdateCallabexVersion
{
    /// <summary>
    /// One Patch entry of the version file.
    /// </summary>
    public class Patch
    {
        public string UpdateId { get; set; }
        public string PatchType { get; set; }
        public string Description { get; set; }
        public string Major { get; set; }
        public string Minor { get; set; }
        public string PackageId { get; set; }
        public string Revision { get; set; }
    }
}
