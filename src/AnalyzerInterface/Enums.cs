/*
 * Enumerations used by instrument fields; ShowOptionCategory is the only flags set.
 */
using System;

namespace AnalyzerInterface
{
    public enum InstrumentType { Unknown, Stock, Index, Call, Put }

    public enum OptionType { Undefined, Call, Put }

    public enum ExpirationStyle { Undefined, American, European }

    public enum ExpiryType { Undefined, Weekly, AM, Quaterly, EndOfMonth }

    public enum AmPmSettled { Undefined, AM, PM }

    public enum IVStatus { Undefined, Ok }

    public enum CalcStatus { Undefined, Ok }

    /// <summary>
    /// Values are distinct powers of two so they combine, e.g. Standard | EndOfMonth = 12 in
    /// Program's filter.
    /// </summary>
    [Flags]
    public enum ShowOptionCategory
    {
        Weekly = 1,
        AtExpiration = 2,
        EndOfMonth = 4,
        Standard = 8,
        Mini = 16,
        NON_Standard = 32
    }
}
