/*
 * Instrument filter that accepts every instrument; subclasses may override Match.
 */
using AnalyzerInterface;

namespace OptionsCache
{
    public class EmptyFilter : IInstrumentFilter
    {
        public virtual bool Match(IInstrument instr)
        {
            return true;
        }
    }
}
