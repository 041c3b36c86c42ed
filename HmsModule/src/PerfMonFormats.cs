/*
 * Display formats: byte units in long and short spellings, plain numbers, decimals, percentages
 * and time.
 */
namespace HmsModule
{
    public enum PerfMonFormats
    { 
        Bytes,
        KiloBytes,
        MegaBytes,
        GigaBytes,
        TeraBytes,
        Number,
        Decimal,
        Percent,
        KB,
        MB,
        GB,
        TB,
        Time,
    }
}
