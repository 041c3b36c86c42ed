/*
 * Holds property page class identifiers as const GUID strings in a sealed class with a private
 * constructor, so the class serves only as a holder for values that are compiled into callers.
 */
namespace LanneLor.DirectShow.Elecard.ElUids{
  /// <summary>
  /// Property pages UIDs definitions by Elecard (http://www.elecard.com).
  /// </summary>
  public sealed class PropertyPages{
    /// <summary>
    /// Uppercase and lowercase hex are mixed in this class. Values should be parsed into
    /// System.Guid before comparing, since string equality is case-sensitive.
    /// </summary>
    public const string CLSID_DemuxerPushPropAbout = @"72F2EB40-0AE9-44ea-BEC9-25B664137C1B";
    public const string CLSID_DemuxerPushPropMain = @"8EF2B187-6795-40c5-A3B5-E2292ADC24A1";
    /// <summary>
    /// The About and Settings identifiers differ only in their final digit, 93 and 92. A one-digit
    /// change therefore points at the other page and still parses.
    /// </summary>
    public const string CLSID_ELAudioDecoderPropPageAbout = @"f6c4c97d-fbff-433f-b099-b96a12d32393";
    public const string CLSID_ELAudioDecoderPropPageSettings = @"f6c4c97d-fbff-433f-b099-b96a12d32392";
    public const string CLSID_MP4DemuxAboutPage = @"15b62a81-9030-478e-a467-26f6b8223866";
    public const string CLSID_MP4DemuxPropPage = @"8cbe7c53-2b83-48cc-a235-8b12c764fadf";
    public const string CLSID_MPEG2VideoDecoderPropPageAbout = @"d677b967-820f-4e84-b43a-118270fffb80";
    public const string CLSID_MPEG2VideoDecoderPropPageSettings = @"5611ac6e-60bd-4c61-b1b2-793037310ca7";
    public const string CLSID_MPEG4DecPropPageAbout = @"fc31293e-3239-4c12-8fc6-b2b09f62fa3f";
    public const string CLSID_MPEG4DecPropPageSettings = @"f2239bad-7b6b-42bd-a2fa-11cdee997189";
    public const string CLSID_NWSource_Properties = @"43667101-0140-4101-BFAB-3624531D5DC5";
    public const string CLSID_NWSource_PropertyAbout = @"32F8743E-BAE8-4d83-A398-8B9F5D733051";

    private PropertyPages(){}
  };
}
