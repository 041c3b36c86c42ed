/*
 * Exposes decoder CLSIDs as ready-made Guid values.
 */
namespace LanneLor.DirectShow
{
	using LanneLor.DirectShow.Elecard.ElUids;
    using System;

	public class ElecardFilters
	{
		/// <summary>
		/// Built from the Filters string once when the type initializes, so the two values stay in
		/// step.
		/// </summary>
		public static readonly Guid CLSID_EM2VD = new Guid(Filters.CLSID_EM2VD);
		public static readonly Guid CLSID_ElecardMPEG2VideoDecoder = new Guid("f50b3f13-19c4-11cf-aa9a-02608c9baba2");
		public static readonly Guid CLSID_EM2VD_Demo = new Guid("BC4EB322-771F-4E9F-AF67-37C631ECA107");
	}
}
