using System;

namespace AnalyzerInterface
{
    /// <summary>
    /// Instruments and options as one shape, each field a named synchronized slot. The cache holds
    /// them, and XmlSerializationHelper saves and restores them by reflecting over their public
    /// ISynchronized properties.
    /// </summary>
    public interface IInstrument
    {
        /// <summary>
        /// Back-reference to the owning cache; Program and XmlSerializationHelper.Load both build
        /// instruments by passing the cache to the constructor.
        /// </summary>
        IInstrumentsCache Cache { get; }
        /// <summary>
        /// Key for BySymbol; Program's restored lookups depend on it surviving the XML round trip.
        /// </summary>
        ISynchronized<string> Symbol { get; }
        ISynchronized<string> Root { get; }
        /// <summary>
        /// Program sets both this and OptType to Call for each option.
        /// </summary>
        ISynchronized<InstrumentType> Type { get; }
        /// <summary>
        /// Program sets this on each option to the stock's symbol and later asks the cache for the
        /// underlying.
        /// </summary>
        ISynchronized<string> UnderlyingSymbol { get; }
        ISynchronized<string> Description { get; }
        ISynchronized<double> Strike { get; }
        ISynchronized<OptionType> OptType { get; }
        /// <summary>
        /// Program sorts the chain by this value and builds option symbols from it.
        /// </summary>
        ISynchronized<DateTime> Expiration { get; }
        ISynchronized<DateTime> EndTradingTime { get; }
        ISynchronized<ExpirationStyle> ExpirStyle { get; }
        ISynchronized<ExpiryType> ExpirType { get; }
        ISynchronized<string> SettlementType { get; }
        ISynchronized<string> Deliverable { get; }
        ISynchronized<int> ContractSize { get; }
        ISynchronized<AmPmSettled> AmPmSettle { get; }
        ISynchronized<DateTime> Session1Open { get; }
        ISynchronized<DateTime> Session1Close { get; }
        ISynchronized<int> ExchangeTimeOffset { get; }
        ISynchronized<int> LocalTimeOffset { get; }
        ISynchronized<short> BaseCode { get; }
        ISynchronized<double> Bid { get; }
        ISynchronized<double> Ask { get; }
        ISynchronized<int> BidSize { get; }
        ISynchronized<int> AskSize { get; }
        ISynchronized<double> Last { get; }
        ISynchronized<double> NetChg { get; }
        ISynchronized<double> Open { get; }
        ISynchronized<double> High { get; }
        ISynchronized<double> Low { get; }
        ISynchronized<double> High52Wk { get; }
        ISynchronized<double> Low52Wk { get; }
        ISynchronized<double> NetChgPct { get; }
        ISynchronized<double> PrevVolume { get; }
        /// <summary>
        /// Every property here is saved by its type argument, so a struct like DataWithStatus is
        /// written through its public Data and Status properties; a new field's type must be
        /// serializable by XmlSerializer.
        /// </summary>
        ISynchronized<DataWithStatus<double, IVStatus>> Volatility { get; }
        ISynchronized<double> TV { get; }
        ISynchronized<double> TV_IV { get; }
        ISynchronized<double> Delta { get; }
        ISynchronized<double> Gamma { get; }
        ISynchronized<double> Theta { get; }
        ISynchronized<double> Rho { get; }
        ISynchronized<double> Vega { get; }
        ISynchronized<double> Extrinsic { get; }
        ISynchronized<int> OpIntst { get; }
        ISynchronized<int> Volume { get; }
        ISynchronized<double> Intrinsic { get; }
        ISynchronized<double> Mid { get; }
        ISynchronized<DataWithStatus<double, CalcStatus>> HstVolatility { get; }
        ISynchronized<DataWithStatus<double, CalcStatus>> VIXVolatility { get; }
        ISynchronized<double> Close { get; }
        ISynchronized<double> PrevClose { get; }
        ISynchronized<double> MinMove { get; }
        ISynchronized<DateTime> CalculationTime { get; }
        ISynchronized<int> PutVol { get; }
        ISynchronized<int> CallVol { get; }
        ISynchronized<double> PutCallVolRatio { get; }
        ISynchronized<DateTime> LoadTime { get; }
        ISynchronized<double> MaxRisk { get; }
        ISynchronized<double> MaxReward { get; }
        ISynchronized<double> ProbabilityITM { get; }
        ISynchronized<double> ProbabilityBE { get; }
        ISynchronized<double> PercentToDouble { get; }
        ISynchronized<double> ProbabilityOfTouch { get; }
        ISynchronized<double> ApproximatedIV { get; }
        ISynchronized<bool> MiniOption { get; }
        ISynchronized<int> MinutesDelayed { get; }
        ISynchronized<DataWithStatus<double, IVStatus>> IVOnMid { get; }
        ISynchronized<double> ProbabilityITM_IV { get; }
        ISynchronized<double> ProbabilityBE_IV { get; }
        ISynchronized<double> Beta { get; }
        ISynchronized<string> Industry { get; }
        ISynchronized<string> Sector { get; }
    }
}
