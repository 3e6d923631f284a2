/*
 * Bundles a history cache and an instruments cache behind one Clear and Merge.
 */
namespace AnalyzerInterface
{
    public interface IInstrumentsDataSet
    {
        IHistoryCache History { get; }
        IInstrumentsCache Instruments { get; }
        void Clear();
        void Merge(IInstrumentsDataSet other);
    }
}
