using System;
using System.Linq;
using AnalyzerInterface;

namespace OptionsCache
{
    public class OptionCategoryFilter : IInstrumentFilter
    {
        protected ShowOptionCategory _oc;

        public OptionCategoryFilter(ShowOptionCategory oc)
        {
            _oc = oc;
        }

        public virtual bool Match(IInstrument instr)
        {
            return filter(instr);
        }

        private bool filter(IInstrument or)
        {
            if (((_oc & ShowOptionCategory.Weekly) == 0) && (or.ExpirType.Value == ExpiryType.Weekly)) return false;
            if (((_oc & ShowOptionCategory.AtExpiration) == 0) && (or.ExpirType.Value == ExpiryType.AM)) return false;
            if (((_oc & ShowOptionCategory.EndOfMonth) == 0) && (or.ExpirType.Value == ExpiryType.EndOfMonth)) return false;
            if (((_oc & ShowOptionCategory.NON_Standard) == 0) && (!or.IsStandardOption())) return false;
            if (((_oc & ShowOptionCategory.Mini) == 0) && (or.IsMini())) return false;
            if (((_oc & ShowOptionCategory.Standard) == 0) && (or.IsStandardOption()) && !(or.IsMini())) return false;

            return true;
        }
    }

    public class OptionsFilter : OptionCategoryFilter
    {
        public string[] Underlyings { get; set; }

        public OptionsFilter(ShowOptionCategory oc) : base(oc)
        {}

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

        private bool filter(IInstrument or)
        {
            if (or.Expiration.Value <= this.WeekAhead)
                return false;

            if ((or.ExpirType.Value != ExpiryType.Quaterly) && (or.ExpirType.Value != ExpiryType.EndOfMonth))
                return false;

            if (!(or.IsStandardOption()) || (or.IsMini())) 
                return false;

            return true;
        }
    }
}
