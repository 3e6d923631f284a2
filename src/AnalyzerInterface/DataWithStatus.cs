/*
 * Pairs a value with a status, as IInstrument's volatility fields do with IVStatus or CalcStatus.
 */
namespace AnalyzerInterface
{
    public struct DataWithStatus<TData, TStatus>
    {
        public DataWithStatus(TData data, TStatus status)
            : this()
        {
            Data = data;
            Status = status;
        }

        public TData Data { get; set; }
        public TStatus Status { get; set; }
    }
}
