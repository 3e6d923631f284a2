/*
 * Keyed store of instruments, enumerated as symbol–instrument pairs; XmlSerializationHelper.Save
 * writes the values and Load refills a fresh instance through Add.
 */
using System.Collections.Generic;

namespace AnalyzerInterface
{
    public interface IInstrumentsCache : IEnumerable<KeyValuePair<string, IInstrument>>
    {
        IInstrument BySymbol(string symbol);
        IInstrument GetUnderlying(IInstrument option);
        bool Add(IInstrument instr);
        bool Remove(string symbol);
        void SaveXml(string file);
        void RestoreXml(string file);
    }
}
