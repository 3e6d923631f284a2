/*
 * Decides whether an instrument passes, by category flags, by underlying symbol, or by expiration
 * date and expiry type. OptionsFilter checks its symbol list first and only then defers to the
 * category checks it inherits; VIXCalculationOptionFilter applies its own rules independently.
 */
using System;
using System.Linq;
using AnalyzerInterface;

namespace OptionsCache
{
    public class OptionCategoryFilter : IInstrumentFilter
    {
        /// <summary>
        /// Bit flags; a clear flag excludes that kind of option.
        /// </summary>
        protected ShowOptionCategory _oc;

        public OptionCategoryFilter(ShowOptionCategory oc)
        {
            _oc = oc;
        }

        public virtual bool Match(IInstrument instr)
        {
            return filter(instr);
        }

        private bool filter(IInstrument instr)
        {
            // Each check rejects only when a flag is clear and the instrument is of that kind;
            // passing every check returns true.
            if (((_oc & ShowOptionCategory.Weekly) == 0) && (instr.ExpirType.Value == ExpiryType.Weekly)) return false;
            if (((_oc & ShowOptionCategory.AtExpiration) == 0) && (instr.ExpirType.Value == ExpiryType.AM)) return false;
            if (((_oc & ShowOptionCategory.EndOfMonth) == 0) && (instr.ExpirType.Value == ExpiryType.EndOfMonth)) return false;
            if (((_oc & ShowOptionCategory.NON_Standard) == 0) && (!instr.IsStandardOption())) return false;
            if (((_oc & ShowOptionCategory.Mini) == 0) && (instr.IsMini())) return false;
            // A standard mini option is judged by the Mini flag alone, since this check skips
            // minis.
            if (((_oc & ShowOptionCategory.Standard) == 0) && (instr.IsStandardOption()) && !(instr.IsMini())) return false;

            return true;
        }
    }

    public class OptionsFilter : OptionCategoryFilter
    {
        public string[] Underlyings { get; set; }

        public OptionsFilter(ShowOptionCategory oc) : base(oc)
        {}

        /// <summary>
        /// A null or empty list places no restriction; otherwise the symbol must equal an entry
        /// exactly.
        /// </summary>
        public override bool Match(IInstrument instr)
        {
            //check underlying
            if (Underlyings!= null && Underlyings.Count() >0 && 
                !Underlyings.Any(u=>u == instr.UnderlyingSymbol.Value))
                return false;

            return base.Match(instr);
        }
    }

    public class VIXCalculationOptionFilter : IInstrumentFilter
    {
        private DateTime WeekAhead { get; set; }
        public VIXCalculationOptionFilter(DateTime dtWeekAhead)
        {
            WeekAhead = dtWeekAhead;
        }
        public bool Match(IInstrument instr)
        {
            return filter(instr);
        }

        private bool filter(IInstrument instr)
        {
            // Expirations on or before the cutoff date are excluded.
            if (instr.Expiration.Value <= this.WeekAhead)
                return false;

            if ((instr.ExpirType.Value != ExpiryType.Quaterly) && (instr.ExpirType.Value != ExpiryType.EndOfMonth))
                return false;

            // Only standard, non-mini options remain.
            if (!(instr.IsStandardOption()) || (instr.IsMini())) 
                return false;

            return true;
        }
    }
}
