/*
 * Holds vendor property identifiers as GUID strings, grouped by name prefix for each filter
 * family, in a class that can be neither created nor derived from. Each value is a const string.
 * It is therefore fixed at compile time and copied into every assembly that reads it, so a changed
 * value reaches callers only after they are rebuilt. Where a GUID value is needed, the string has
 * to be parsed into System.Guid, and that parsing ignores the mixed letter case used here. Several
 * names under different prefixes hold the very same string, so a value alone does not identify one
 * name.
 */
namespace LanneLor.DirectShow.Elecard.ElUids{
  /// <summary>
  /// Properties UIDs definitions by Elecard (http://www.elecard.com).
  /// </summary>
  public sealed class Properties{
    /// <summary>
    /// DemuxPull_ keys. Every value in this class is a 36-character hyphenated GUID in 8-4-4-4-12
    /// hex form. A new entry must keep that form, or parsing it into System.Guid throws
    /// FormatException.
    /// </summary>
    public const string DemuxPull_Subpicture_Support = @"9da8b680-8f52-4a88-806d-ebeb289bbb25";
    public const string DemuxPull_StreamType = @"59d26e5f-6c2a-4406-b9b8-19b6a1c87ee1";
    public const string DemuxPull_Init_Mode = @"64b52aaa-c4e5-45be-ad97-82b5e247ffca";
    public const string DemuxPull_Init_Data_Length = @"2bb2dcdc-e4ad-4ea6-b3c7-7d5aca983968";
    public const string DemuxPull_PtsJumpThreshold = @"fe8522c7-e8e6-44a2-b61a-df72eca6db45";
    public const string DemuxPull_Always_Pts_Navigation = @"f02c83ca-29e3-4044-bfd4-59906d358683";
    public const string DemuxPull_Disable_Navigation = @"36cbfb53-6d75-4ccd-b67a-cfa4093e20f3";
    public const string DemuxPull_Disable_NavigationInitScan = @"25a0589f-c6ae-40b1-998e-fdf145aca5ec";
    public const string DemuxPull_Disable_AccurateNavigation = @"4cec0c13-a72d-42e4-90df-ce8b91d5c5e1";
    public const string DemuxPull_External_Duration = @"ac02e7d0-19d2-4ffe-90e4-dd7285e1515d";
    /// <summary>
    /// EM4VD_ keys, all in lowercase hex; none of their values is shared with the EM2VD_ group
    /// below.
    /// </summary>
    public const string EM4VD_OEMName = @"0ad063c4-70c2-42f4-b1c2-41e20ffc33fc";
    public const string EM4VD_GopDecMode = @"393c0b3e-d37c-48e0-9d82-11204d9eccc6";
    public const string EM4VD_Brightness = @"6fe0b202-139c-477a-8c4e-f4c90e0f10e2";
    public const string EM4VD_Contrast = @"23e2776d-3bb5-4aa5-9563-4dbe5af9539e";
    public const string EM4VD_LTMode = @"6ffe2a6b-777a-45fb-bb84-19c370b7e0cf";
    public const string EM4VD_PostProcessing = @"1c6cb2a1-f5b1-444f-874b-421aee6f070a";
    public const string EM4VD_SkipOutOfTimeFrames = @"eaef287c-dbb7-41a4-afc7-c0ae1d068052";
    public const string EM4VD_GetTimeFromStream = @"1cfa86fe-8f92-4780-b574-8d894d808703";
    public const string EM4VD_DisplayOSD = @"1aa0b563-97a0-4a86-bb67-1e011fcfb027";
    /// <summary>
    /// Nine EM2VD_ keys, this one included, share the tail -e72b-4a6d-bbe8-199595944546. They
    /// differ only in the first group, 9cf1a330 through 9cf1a340. A one-digit slip in that group
    /// therefore still parses and silently selects a neighbouring key instead of failing.
    /// </summary>
    public const string EM2VD_Brightness = @"9cf1a336-e72b-4a6d-bbe8-199595944546";
    /// <summary>
    /// This is the same identifier as EM2VD_VideoInfo2Only below, apart from letter case. Parsed
    /// into System.Guid the two are equal, but ordinal string equality or a case-sensitive
    /// dictionary key treats them as two different values.
    /// </summary>
    public const string EM2VD_FormatVideoInfo = @"110272F6-DA17-4162-B6BA-866CC5CB6889";
    public const string EM2VD_CCubeDecodeOrder = @"9cf1a338-e72b-4a6d-bbe8-199595944546";
    public const string EM2VD_Deinterlace = @"9cf1a332-e72b-4a6d-bbe8-199595944546";
    public const string EM2VD_DoubleRate = @"9cf1a339-e72b-4a6d-bbe8-199595944546";
    public const string EM2VD_IDCTPrecision = @"9cf1a333-e72b-4a6d-bbe8-199595944546";
    public const string EM2VD_PostProcess = @"9cf1a334-e72b-4a6d-bbe8-199595944546";
    public const string EM2VD_Quality = @"9cf1a330-e72b-4a6d-bbe8-199595944546";
    public const string EM2VD_Resolution = @"9cf1a331-e72b-4a6d-bbe8-199595944546";
    /// <summary>
    /// Uppercase hex is mixed into this group. Case stops mattering only once a value is parsed
    /// into System.Guid; plain string comparison still sees it, as with the pair above.
    /// </summary>
    public const string EM2VD_FramesDecoded = @"575BA759-6F13-4a84-A126-005A5523D203";
    public const string EM2VD_FramesSkipped = @"592A9FAB-CBF8-4592-A0B2-21D0C79DACE4";
    public const string EM2VD_VideoInfo2Only = @"110272f6-da17-4162-b6ba-866cc5cb6889";
    public const string EM2VD_CapturePicture = @"6118A160-0FF0-43c8-94E4-345AC9E9F362";
    public const string EM2VD_CapturePictureSize = @"E2276AE9-A6FC-41a4-BA29-9FF0AA8826F2";
    public const string EM2VD_HQUpsample = @"9cf1a340-e72b-4a6d-bbe8-199595944546";
    public const string EM2VD_OSD = @"f5c51906-ed89-4c6e-9c37-a5ccb34f5389";
    public const string EM2VD_FieldsReordering = @"9951682e-0f78-4924-92a4-bd7bfba30063";
    /// <summary>
    /// EMC_ keys. Nine of them use exactly the same strings as EM2VE_ keys below: average, minimum
    /// and maximum bitrate, bitrate mode, level, profile, GOP length, GOP B count and aspect ratio.
    /// Any table keyed on the value holds one entry for each such pair.
    /// </summary>
    public const string EMC_BITRATE_AVG = @"bdd50372-38e2-4a26-ba15-482b70ee136c";
    public const string EMC_BITRATE_MIN = @"38a26df5-d04e-4931-bbc2-19097f812069";
    public const string EMC_BITRATE_MAX = @"51eb9a74-b317-4fbb-832b-ca5c2daa193f";
    public const string EMC_BITRATE_MODE = @"cd701824-5f65-4520-8db0-26548212808c";
    public const string EMC_LEVEL = @"68ab7a6d-a427-467b-b39d-6651e50c22c4";
    public const string EMC_PROFILE = @"fdd66dc1-db28-4df9-ade8-1fad172ff045";
    public const string EMC_GOP_LENGTH = @"72ee0b12-af81-41c4-aae9-bfb23725f554";
    public const string EMC_GOP_BCOUNT = @"3ada1696-b94d-4d7e-b7bf-253d1103e835";
    public const string EMC_JOINT_CODING = @"706a844b-462c-49b2-991c-131988f3dd64";
    public const string EMC_ASPECT_RATIO = @"57b6d4ed-52d6-4099-9528-c10995465c00";
    /// <summary>
    /// Not shared: EM2VE_Framerate below has an identifier of its own.
    /// </summary>
    public const string EMC_FPS = @"a1885a39-275d-45ed-8ac1-db37fa64d7cd";
    public const string EMC_OUT_SAMPLE_SIZE = @"32daf502-17d2-4cfd-abd9-cf5c0f447d0b";
    public const string EMC_ENCODED_FRAMES = @"16a9c0e0-9565-4ac8-91c7-82f5b59a0391";
    public const string EMC_OEM_NAME = @"f9041053-1903-4497-82c4-519f0da71196";
    public const string EMC_OPERATION_MODE = @"afe11383-84d7-4f83-b114-adc382f97d71";
    public const string EMC_PRESET = @"0d6239bd-e7dc-4ddb-ab8d-c21e8afda71c";
    /// <summary>
    /// MP4DEMUXER_ keys, with values that appear nowhere else in this class.
    /// </summary>
    public const string MP4DEMUXER_Use_Field_Rate = @"3655251a-a86b-4010-a3e8-de3c87c4fc4a";
    public const string MP4DEMUXER_AnexB_Format = @"cf66bf89-1023-4614-8978-3ac0e6379671";
    /// <summary>
    /// EM2VE_ keys. The entries noted below repeat an EMC_ value, so editing one of the two strings
    /// without the other splits a pair that currently resolves to the same identifier.
    /// </summary>
    public const string EM2VE_VideoFormat = @"e54f50cd-e336-4872-8710-34199cf72ffa";
    public const string EM2VE_VideoType = @"bddfbd58-cb1e-4b1d-8d1c-7f2a142ff8e9";
    /// <summary>
    /// Same string as EMC_LEVEL; EM2VE_Profile on the next line likewise equals EMC_PROFILE.
    /// </summary>
    public const string EM2VE_Level = @"68ab7a6d-a427-467b-b39d-6651e50c22c4";
    public const string EM2VE_Profile = @"fdd66dc1-db28-4df9-ade8-1fad172ff045";
    public const string EM2VE_ChromaFormat = @"1406b33d-21f7-4a86-98cd-e34b93113901";
    /// <summary>
    /// The pairing is crosswise to the EMC_ order: EM2VE_M equals EMC_GOP_BCOUNT, and EM2VE_N
    /// equals EMC_GOP_LENGTH.
    /// </summary>
    public const string EM2VE_M = @"3ada1696-b94d-4d7e-b7bf-253d1103e835";
    public const string EM2VE_N = @"72ee0b12-af81-41c4-aae9-bfb23725f554";
    public const string EM2VE_SCD = @"4572677e-b5e5-4612-82fd-b48f44948403";
    public const string EM2VE_ClosedGOP_Interval = @"785f2f74-898e-4007-bec1-90a3bd7ddf5e";
    /// <summary>
    /// EM2VE_Bitrate, EM2VE_CBR, EM2VE_MinBitrate and EM2VE_MaxBitrate equal EMC_BITRATE_AVG,
    /// EMC_BITRATE_MODE, EMC_BITRATE_MIN and EMC_BITRATE_MAX, in that order.
    /// </summary>
    public const string EM2VE_Bitrate = @"bdd50372-38e2-4a26-ba15-482b70ee136c";
    public const string EM2VE_CBR = @"cd701824-5f65-4520-8db0-26548212808c";
    public const string EM2VE_MinBitrate = @"38a26df5-d04e-4931-bbc2-19097f812069";
    public const string EM2VE_MaxBitrate = @"51eb9a74-b317-4fbb-832b-ca5c2daa193f";
    public const string EM2VE_Framerate = @"56d56480-bd09-4f97-a59f-525086a8a70b";
    /// <summary>
    /// Equals EMC_ASPECT_RATIO.
    /// </summary>
    public const string EM2VE_Aspectratio = @"57b6d4ed-52d6-4099-9528-c10995465c00";
    public const string EM2VE_ME_Level = @"02adca1f-fe7d-4487-bead-40a1b34cbdff";
    public const string EM2VE_ME_Range = @"9eb2e1bd-945c-4b92-a5a2-894c7f6dbb37";
    public const string EM2VE_ME_HalfPel = @"eb66122f-6933-4fa5-9a01-594b3341190e";
    public const string EM2VE_DC_Prec = @"8f8fecac-5cc1-4ce7-8386-4ccc54255485";
    public const string EM2VE_ProgSeq = @"c65c2bf0-9aac-4a5c-b828-acb5975c6308";
    public const string EM2VE_ProgFrame = @"937dd7fb-8d25-4754-8b80-5b14e1f399e2";
    public const string EM2VE_TopFirst = @"dd352ace-3b61-4f63-bc6b-90a78eef6158";
    public const string EM2VE_DisplayHorizontalSize = @"9a58e4bc-1b3e-4127-a0dd-87dbd7d2eec6";
    public const string EM2VE_DisplayVerticalSize = @"c77f6c0a-ce41-4717-a510-95ccc2f957fd";
    /// <summary>
    /// ELAUDEC_ keys, further split by a second prefix into PL2DEC_, AC3DEC_ and ISI_ runs below.
    /// </summary>
    public const string ELAUDEC_Mute = @"98577d3c-c8d6-4f6e-8a61-54f741fbdc5b";
    public const string ELAUDEC_MPEG_Channels_Config = @"10bc7b1d-a218-469d-aece-a7b337f1bd77";
    public const string ELAUDEC_MAL_Output_Channels_Config = @"1062f702-fb7e-496b-9407-4663e0a8cf06";
    public const string ELAUDEC_Bit_Per_Sample = @"c3b3569c-7e88-4f97-b35a-0681ed89d866";
    public const string ELAUDEC_Enable_Input_Pro_Logic_2 = @"3918f528-87e4-4edc-814a-c079277e5d1c";
    public const string ELAUDEC_PL2DEC_Decode_Mode = @"937ca545-453a-4143-9b92-0eb6588a3dc4";
    public const string ELAUDEC_PL2DEC_Dimension_Mode = @"c539cac9-f4f0-4590-a8e8-ceeb935f60b4";
    public const string ELAUDEC_PL2DEC_Center_Width_Control = @"41393ae3-d300-4550-b546-ff9362923a7f";
    public const string ELAUDEC_PL2DEC_Surround_Shelf_Filter = @"e8b6eaec-d19e-480f-8408-086ffe4995f0";
    public const string ELAUDEC_PL2DEC_Panorama = @"e6381ab3-b812-46d0-a31f-76a01973f64c";
    public const string ELAUDEC_PL2DEC_Channel_Config = @"942f5c92-e761-448f-9886-206dd13bf114";
    public const string ELAUDEC_PL2DEC_PCM_Scale_Factor = @"cc0848b8-efbe-4be6-b3fd-2d4b96234904";
    public const string ELAUDEC_PL2DEC_Rs_Polarity_Inversion = @"c19e3f2c-5183-43d4-93d5-9c0f97a33ced";
    public const string ELAUDEC_PL2DEC_Auto_Balance = @"a955f69d-bb85-4e79-bdc5-beb051265239";
    /// <summary>
    /// AC3DEC_ run of ELAUDEC_ keys; each of its values is distinct from every other string in this
    /// class.
    /// </summary>
    public const string ELAUDEC_AC3DEC_Compression_Mode = @"4fd233e9-ed26-4a74-af6b-19935893e942";
    public const string ELAUDEC_AC3DEC_DCR_Scale_Factor_Low = @"29210f40-1858-4281-a422-febb01d21cef";
    public const string ELAUDEC_AC3DEC_DCR_Scale_Factor_High = @"05845b36-a005-4f7c-af65-8e369a34a13b";
    public const string ELAUDEC_AC3DEC_LFE_Channel = @"99acb5ce-893f-4dfe-8675-760b35809521";
    public const string ELAUDEC_AC3DEC_ProLogic2 = @"a03352d5-a1a3-474b-bed0-9e6e5a293bc0";
    public const string ELAUDEC_AC3DEC_Stereo_Mode = @"f52d9b8c-c0c5-434a-93a1-e83335625dd6";
    public const string ELAUDEC_AC3DEC_Karaoke_Mode = @"dd4ef209-0fc2-4d7f-b8b6-37fa308dcd6b";
    public const string ELAUDEC_AC3DEC_PCM_Scale_Factor = @"58b45a5c-d4bd-458d-bb38-1f2692a87772";
    public const string ELAUDEC_AC3DEC_Channels_Config = @"a344e52f-c7e2-4ff8-89e3-04c80f6e9014";
    public const string ELAUDEC_AC3DEC_DualMono_Mode = @"6edf7b39-77a7-4824-968b-680674e5f6e8";
    public const string ELAUDEC_AC3DEC_Panning_Mode = @"bc6c865c-7d04-45e3-a4f7-9a462f6de872";
    public const string ELAUDEC_AC3DEC_AC3_SPDIF_Output = @"a1884cc1-7cf7-437d-9655-df65cc4ba082";
    /// <summary>
    /// ISI_ run of ELAUDEC_ keys, also with distinct values.
    /// </summary>
    public const string ELAUDEC_ISI_Sample_Rate = @"d47e43b1-955e-41fa-a0af-e1317e91d32b";
    public const string ELAUDEC_ISI_Bit_Stream_ID = @"80e8e2e6-47d1-4f56-a0af-d289fa0f9b04";
    public const string ELAUDEC_ISI_Mode = @"776a3853-7ee8-42b0-81dc-a0e4ca2f2cdc";
    public const string ELAUDEC_ISI_Quantization = @"d8dea16d-85b1-4a6f-92fe-0accaf1206e0";
    public const string ELAUDEC_ISI_Audio_Type = @"8b48d14a-1955-4ce7-a4db-51b5b9a68205";
    public const string ELAUDEC_ISI_Channels_Config = @"21d4fc2a-ebcc-4fa0-b581-f965eafb9a52";
    public const string ELAUDEC_ISI_Number_Channels = @"b268dd6e-1b2d-42bf-9a04-0aaa941c0ef9";
    public const string ELAUDEC_ISI_Bit_Rate = @"d9454ace-b851-4c25-9338-145e4040afdb";
    /// <summary>
    /// ELAACENC_ keys, all in lowercase hex.
    /// </summary>
    public const string ELAACENC_MPEG_Version = @"fd882e86-dcc2-4120-a6ef-e6e85bc2d059";
    public const string ELAACENC_Object_Type = @"49c7eb31-2e21-41ef-92be-46c9104745de";
    public const string ELAACENC_Bit_Rate = @"5a82508e-ebac-4aba-b629-d4348fb1c32c";
    public const string ELAACENC_BandWidth = @"f56614ae-d376-4ff7-88d5-f5fd1eba9b2e";
    public const string ELAACENC_MidSide_Coding = @"001d689e-42fe-4a2a-9011-80bf6ee2c2e7";
    public const string ELAACENC_TNS_Coding = @"8687a150-c293-47cc-9620-855603429f12";
    public const string ELAACENC_Output_Format = @"eeae27e3-d553-4db0-a83e-e7288033a0b7";
    /// <summary>
    /// EL2ENC_ keys. Several share trailing groups with one another. EL2ENC_BITRATE_MPEG1 and
    /// EL2ENC_BITRATE_MPEG2 differ only in the last digit of their first group, 43662000 and
    /// 43662001.
    /// </summary>
    public const string EL2ENC_MPEG_VERSION = @"cee43546-6cbb-41d6-ba5e-de038ddce7d0";
    public const string EL2ENC_SAMPLE_RATE = @"c2778c34-a7c2-423d-b668-26078b5bec09";
    public const string EL2ENC_ENCODINGQUALITY = @"436dc877-6552-4f28-81c7-4227048b0a41";
    public const string EL2ENC_BITRATE_MPEG1 = @"43662000-6552-4f28-81c7-4227048b0a41";
    public const string EL2ENC_BITRATE_MPEG2 = @"43662001-6552-4f28-81c7-4227048b0a41";
    public const string EL2ENC_INPUT_CHANNELS = @"111f8c33-a702-423d-b668-26078b5bec88";
    public const string EL2ENC_OUTPUT_CHANNELS = @"111f8c34-a7c2-423d-b668-26078b5bec88";
    public const string EL2ENC_CHANNELSWAP = @"0bbfa8ff-9f76-4d7b-a789-e6af3daf21bc";
    public const string EL2ENC_ORIGINAL = @"436dcdba-6552-4f28-81c7-4227048b0a41";
    public const string EL2ENC_COPYRIGHT = @"a5ff8c33-56f6-423d-b668-26078b5bec6c";
    public const string EL2ENC_PADDING = @"cee9a849-6cbb-41d6-ba5e-de038ddce7d0";
    /// <summary>
    /// DEMUXPUSH_ and ENS_ values are in uppercase hex, with lowercase in one middle group. As
    /// elsewhere, only parsing into System.Guid makes the case irrelevant.
    /// </summary>
    public const string DEMUXPUSH_enable_clock = @"1B7AD5DB-0226-44eb-8270-2255FAE8CA3C";
    public const string DEMUXPUSH_latency_value = @"6AFFB5BE-C0E1-4644-A78A-F2B0F9BAE5B0";
    public const string DEMUXPUSH_time_delta_stream = @"85BF0F1F-D16F-4a96-B668-1B378C3FAFEE";
    public const string DEMUXPUSH_time_delta_clock = @"DCAB1D54-B04B-47dd-99B4-72B5A7FE1668";
    public const string DEMUXPUSH_parse_buffer_size = @"B6F8F0C0-2C9E-475b-8EF3-84004864EBD1";
    public const string ENS_server = @"82BB61FC-E058-438e-A5DB-119A664459EB";
    public const string ENS_port = @"2977F94A-029A-4daf-B7D0-AA69B52E6147";
    public const string ENS_transport = @"01B51BBC-CA5B-4a54-A948-5DF641DBD98B";
    public const string ENS_data_enable = @"FBA210A0-BA53-4c9c-A381-DDDB0A59E1E9";
    public const string ENS_data_null = @"629E6687-E505-478b-9FF0-7007BD586046";
    public const string ENS_announce_cnt = @"2A06A202-13CD-4475-AED5-242C2581BFB3";
    public const string ENS_announce_data = @"80AB2E24-ED94-4927-BB36-81D606764890";
    public const string ENS_announce_version = @"107B583E-4E1C-4a99-BA61-B585729A444B";
    public const string ENS_payload = @"D9AA8694-43E3-4dd8-A440-A076796B4D23";
    public const string ENS_interface = @"3A7BF1FB-7627-4acf-9A20-31932E9930F6";
    public const string ENS_mcast_address = @"756E26AC-4E3F-4580-8503-2AFBB4FB33FB";
    public const string ENS_timeout = @"8FA9585B-ACEA-4776-85FA-29F7ABCFFFF2";
    public const string ENS_announces = @"55ECB1CA-EC0C-40ec-B98E-6568534565DF";
    /// <summary>
    /// ESF_ keys. Six of them share the tail -9677-4d23-b0bc-d033bb96d8a4 and differ only in the
    /// last digit of the first group (4ca841f3, f5, f6, f8, fb and fc). A typo there yields another
    /// valid ESF_ key.
    /// </summary>
    public const string ESF_StreamId = @"6a88b2eb-c306-4110-a482-d4afe22228aa";
    public const string ESF_ReceivedBytes = @"4ca841fc-9677-4d23-b0bc-d033bb96d8a4";
    public const string ESF_StreamType = @"3eeb22f8-3d86-47d3-850b-b3e0b80c7d54";
    public const string ESF_EnableOutput = @"4ca841f8-9677-4d23-b0bc-d033bb96d8a4";
    public const string ESF_CropMode = @"4ca841f3-9677-4d23-b0bc-d033bb96d8a4";
    public const string ESF_FileName = @"4ca841f6-9677-4d23-b0bc-d033bb96d8a4";
    public const string ESF_BytesPerFile = @"4ca841fb-9677-4d23-b0bc-d033bb96d8a4";
    public const string ESF_CropSize = @"4ca841f5-9677-4d23-b0bc-d033bb96d8a4";
    public const string ESF_StartTime = @"c036ee4e-7f1e-4e3c-9904-a20e6bcfa4bb";
    public const string ESF_TotalTime = @"4e74f2df-3d8b-41b9-99fb-52f243314c0c";
    public const string ESF_TotalFrameCount = @"8847f6dc-df05-434a-b64f-545e711f573c";
    public const string ESF_CurrentFileTime = @"4d5d7108-3390-4e3f-adae-2ebed8294691";
    public const string ESF_CurrentFileFrameCount = @"3601951d-d32a-40fa-ab01-b171679af810";
    public const string ESF_IndexFileMode = @"a47bfa66-6f8d-4b22-8017-ca778272f625";
    public const string ESF_IndexExtension = @"aa05a157-2850-4b89-8008-183a2cfe1d67";
    public const string ESF_FilesToWrite = @"e6e87f33-1504-4ed5-86e4-3d1a80984171";

    /// <summary>
    /// This private constructor, together with sealed, leaves the class usable only through its
    /// constants; nothing can create or derive from it.
    /// </summary>
    private Properties(){}
  };
}
