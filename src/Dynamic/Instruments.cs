/*
 * Models instruments with their contract and quote values, and groups them into a symbol-keyed
 * cache and a data set that also holds price history. Instrument is a DynamicRecord that holds one
 * named Synchronized wrapper per value and exposes each wrapper through an ISynchronized property.
 * Its constructor calls StorePublicFields, which passes every wrapper to Store. InstrumentsCache
 * keys instruments by their Symbol value and resolves an option's underlying through the same
 * lookup. InstrumentsDataSet pairs one InstrumentsCache with one HistoryCache and clears and
 * merges them together.
 */
using AnalyzerInterface;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace OptionsCache
{
    public class Instrument : DynamicRecord, IInstrument
    {
        /// <summary>
        /// Shared instance built with a null cache, so its Cache property is null; every read of
        /// Names returns this same object.
        /// </summary>
        private static Instrument _names = new Instrument(null);
        public static IInstrument Names { get { return _names; } }

        /// <summary>
        /// The cache passed to the constructor; it may be null, as it is for Names.
        /// </summary>
        private IInstrumentsCache _cache;
        /// <summary>
        /// The string given to each wrapper is its field name, which can differ from the property
        /// that exposes it: UnderlyingSymbol uses "USymbol", EndTradingTime uses "Settlement",
        /// ProbabilityOfTouch uses "ProbabilityOTM", and several names contain spaces or a percent
        /// sign.
        /// </summary>
        private Synchronized<string> _symbol = new Synchronized<string>("Symbol");
        private Synchronized<string> _root = new Synchronized<string>("Root");
        /// <summary>
        /// The enum-valued wrappers get an explicit Unknown or Undefined starting value rather than
        /// relying on the enum's default.
        /// </summary>
        private Synchronized<InstrumentType> _type = new Synchronized<InstrumentType>("Type", InstrumentType.Unknown);
        private Synchronized<string> _underlyingSymbol = new Synchronized<string>("USymbol");
        private Synchronized<string> _description = new Synchronized<string>("Description");
        private Synchronized<double> _strike = new Synchronized<double>("Strike");
        private Synchronized<OptionType> _optType = new Synchronized<OptionType>("OType", OptionType.Undefined);
        private Synchronized<DateTime> _expiration = new Synchronized<DateTime>("Expiration");
        private Synchronized<DateTime> _settlement = new Synchronized<DateTime>("Settlement");
        private Synchronized<ExpirationStyle> _expirStyle = new Synchronized<ExpirationStyle>("ExpStyle", ExpirationStyle.Undefined);
       private Synchronized<ExpiryType> _expirType = new Synchronized<ExpiryType>("ExpType", ExpiryType.Undefined);
        private Synchronized<String> _settlementType = new Synchronized<string>("SettlementType");
        private Synchronized<String> _deliverable = new Synchronized<string>("Deliverable");
        private Synchronized<int> _contractSize = new Synchronized<int>("ContractSize");
        private Synchronized<AmPmSettled> _amPmSettle = new Synchronized<AmPmSettled>("AmPmSettle", AmPmSettled.Undefined);
        private Synchronized<DateTime> _session1Open = new Synchronized<DateTime>("Session1Open");
        private Synchronized<DateTime> _session1Close = new Synchronized<DateTime>("Session1Close");
        private Synchronized<int> _exchangeTimeOffset = new Synchronized<int>("ExchangeTimeOffset");
        private Synchronized<int> _localTimeOffset = new Synchronized<int>("LocalTimeOffset");
        private Synchronized<short> _baseCode = new Synchronized<short>("BaseCode");
        /// <summary>
        /// From here on, the quote and calculated-value wrappers are created with only a name, and
        /// nothing in this type writes them, so their values come from code outside the instrument.
        /// </summary>
        private Synchronized<double> _bid = new Synchronized<double>("Bid");
        private Synchronized<double> _ask = new Synchronized<double>("Ask");
        private Synchronized<int> _bidSize = new Synchronized<int>("Bid Size");
        private Synchronized<int> _askSize = new Synchronized<int>("Ask Size");
        private Synchronized<double> _last = new Synchronized<double>("Last");
        private Synchronized<double> _netChg = new Synchronized<double>("Net Chg");
        private Synchronized<double> _open = new Synchronized<double>("Open");
        private Synchronized<double> _high = new Synchronized<double>("High");
        private Synchronized<double> _low = new Synchronized<double>("Low");
        private Synchronized<double> _high52Wk = new Synchronized<double>("High 52 Wk");
        private Synchronized<double> _low52Wk = new Synchronized<double>("Low 52 Wk");
        private Synchronized<double> _netChgPct = new Synchronized<double>("Net Chg %");
        private Synchronized<double> _prevVolume = new Synchronized<double>("Prev Volume");
        /// <summary>
        /// Volatility, IVOnMid, Hst Volatility and VIX Volatility each hold the number together
        /// with a status value (IVStatus or CalcStatus) in one DataWithStatus inside a single
        /// wrapper.
        /// </summary>
        private Synchronized<DataWithStatus<double, IVStatus>> _volatility = new Synchronized<DataWithStatus<double, IVStatus>>("Volatility");
        private Synchronized<double> _tV = new Synchronized<double>("TV");
        private Synchronized<double> _tV_IV = new Synchronized<double>("TV_IV");
        private Synchronized<double> _delta = new Synchronized<double>("Delta");
        private Synchronized<double> _gamma = new Synchronized<double>("Gamma");
        private Synchronized<double> _theta = new Synchronized<double>("Theta");
        private Synchronized<double> _rho = new Synchronized<double>("Rho");
        private Synchronized<double> _vega = new Synchronized<double>("Vega");
        private Synchronized<double> _extrinsic = new Synchronized<double>("Extrinsic");
        private Synchronized<int> _opIntst = new Synchronized<int>("Op Intst");
        private Synchronized<int> _volume = new Synchronized<int>("Volume");
        private Synchronized<double> _intrinsic = new Synchronized<double>("Intrinsic");
        private Synchronized<double> _mid = new Synchronized<double>("Mid");
        private Synchronized<DataWithStatus<double, CalcStatus>> _hstVolatility = new Synchronized<DataWithStatus<double, CalcStatus>>("Hst Volatility");
        private Synchronized<DataWithStatus<double, CalcStatus>> _VIXVolatility = new Synchronized<DataWithStatus<double, CalcStatus>>("VIX Volatility");
        private Synchronized<double> _close = new Synchronized<double>("Close");
        private Synchronized<double> _prevClose = new Synchronized<double>("Prev Close");
        private Synchronized<double> _minMove = new Synchronized<double>("MinMove");
        private Synchronized<DateTime> _calculationTime = new Synchronized<DateTime>("CalculationTime");
        private Synchronized<int> _putVol = new Synchronized<int>("Put Vol");
        private Synchronized<int> _callVol = new Synchronized<int>("Call Vol");
        private Synchronized<double> _putCallVolRatio = new Synchronized<double>("PutCall Vol Ratio");
        private Synchronized<DateTime> _loadTime = new Synchronized<DateTime>("LoadTime");
        private Synchronized<double> _maxRisk = new Synchronized<double>("MaxRisk");
        private Synchronized<double> _maxReward = new Synchronized<double>("MaxReward");
        private Synchronized<double> _probabilityITM = new Synchronized<double>("ProbabilityITM");
        private Synchronized<double> _probabilityBE = new Synchronized<double>("ProbabilityBE");
        private Synchronized<double> _probabilityITM_IV = new Synchronized<double>("ProbabilityITM_IV");
        private Synchronized<double> _probabilityBE_IV = new Synchronized<double>("ProbabilityBE_IV");
        private Synchronized<double> _percentToDouble = new Synchronized<double>("PercentToDouble");
        private Synchronized<double> _probabilityOfTouch = new Synchronized<double>("ProbabilityOTM");
        private Synchronized<double> _approximatedIV = new Synchronized<double>("ApproximatedIV");
        private Synchronized<bool> _miniOption = new Synchronized<bool>("MiniOption");
        private Synchronized<int> _minutesDelayed = new Synchronized<int>("MinutesDelayed");
        /// <summary>
        /// Declared with the interface type, unlike the other wrappers, but passed to Store like
        /// the rest.
        /// </summary>
        private ISynchronized<DataWithStatus<double, IVStatus>> _iVonMid = new Synchronized<DataWithStatus<double, IVStatus>>("IVOnMid");
        private Synchronized<double> _beta = new Synchronized<double>("Beta");
        private Synchronized<String> _industry = new Synchronized<string>("Industry");
        private Synchronized<string> _sector = new Synchronized<string>("Sector");

        /// <summary>
        /// Field initializers run before this body, so every wrapper already exists when
        /// StorePublicFields registers it. The instrument is not added to the given cache here;
        /// callers add it through InstrumentsCache.Add if needed.
        /// </summary>
        public Instrument(IInstrumentsCache cache)
        {
            _cache = cache;
            this.StorePublicFields(typeof(IInstrument));
        }
        public IInstrumentsCache Cache { get { return _cache; } }
        
        /// <summary>
        /// Each property returns its wrapper object itself and has no setter, so callers read and
        /// write through the shared wrapper instead of replacing it.
        /// </summary>
        public ISynchronized<string> Symbol { get { return _symbol; } }
        public ISynchronized<string> Root { get { return _root; } }
        public ISynchronized<InstrumentType> Type { get { return _type; } }
        public ISynchronized<string> UnderlyingSymbol { get { return _underlyingSymbol; } }
        public ISynchronized<string> Description { get { return _description; } }
        public ISynchronized<double> Strike { get { return _strike; } }

        public ISynchronized<OptionType> OptType { get { return _optType; } }
        public ISynchronized<DateTime> Expiration { get { return _expiration; } }
        public ISynchronized<DateTime> EndTradingTime { get { return _settlement; } }

        public ISynchronized<ExpirationStyle> ExpirStyle { get { return _expirStyle; } }
        public ISynchronized<ExpiryType> ExpirType { get { return _expirType; } }

        public ISynchronized<String> SettlementType { get { return _settlementType; } }
        public ISynchronized<String> Deliverable { get { return _deliverable; } }
        public ISynchronized<int> ContractSize { get { return _contractSize; } }
        public ISynchronized<AmPmSettled> AmPmSettle { get { return _amPmSettle; } }
        public ISynchronized<DateTime> Session1Open { get { return _session1Open; } }
        public ISynchronized<DateTime> Session1Close { get { return _session1Close; } }
        public ISynchronized<int> ExchangeTimeOffset { get { return _exchangeTimeOffset; } }
        public ISynchronized<int> LocalTimeOffset { get { return _localTimeOffset; } }
        public ISynchronized<short> BaseCode { get { return _baseCode; } }
        public ISynchronized<double> Bid { get { return _bid; } }
        public ISynchronized<double> Ask { get { return _ask; } }
        public ISynchronized<int> BidSize { get { return _bidSize; } }
        public ISynchronized<int> AskSize { get { return _askSize; } }
        public ISynchronized<double> Last { get { return _last; } }
        public ISynchronized<double> NetChg { get { return _netChg; } }
        public ISynchronized<double> Open { get { return _open; } }
        public ISynchronized<double> High { get { return _high; } }
        public ISynchronized<double> Low { get { return _low; } }
        public ISynchronized<double> High52Wk { get { return _high52Wk; } }
        public ISynchronized<double> Low52Wk { get { return _low52Wk; } }
        public ISynchronized<double> NetChgPct { get { return _netChgPct; } }
        public ISynchronized<double> PrevVolume { get { return _prevVolume; } }
        public ISynchronized<DataWithStatus<double, IVStatus>> Volatility { get { return _volatility; } }   
        
        public ISynchronized<double> TV { get { return _tV; } }
        public ISynchronized<double> TV_IV { get { return _tV_IV; } }
        public ISynchronized<double> Delta { get { return _delta; } }
        public ISynchronized<double> Gamma { get { return _gamma; } }
        public ISynchronized<double> Theta { get { return _theta; } }
        public ISynchronized<double> Rho { get { return _rho; } }
        public ISynchronized<double> Vega { get { return _vega; } }
        public ISynchronized<double> Extrinsic { get { return _extrinsic; } }
        public ISynchronized<int> OpIntst { get { return _opIntst; } }
        public ISynchronized<int> Volume { get { return _volume; } }
        public ISynchronized<double> Intrinsic { get { return _intrinsic; } }
        public ISynchronized<double> Mid { get { return _mid; } }
        public ISynchronized<DataWithStatus<double, CalcStatus>> HstVolatility { get { return _hstVolatility; } }
        public ISynchronized<DataWithStatus<double, CalcStatus>> VIXVolatility { get { return _VIXVolatility; } }
        public ISynchronized<double> Close { get { return _close; } }
        public ISynchronized<double> PrevClose { get { return _prevClose; } }
        public ISynchronized<double> MinMove { get { return _minMove; } }
        public ISynchronized<DateTime> CalculationTime { get { return _calculationTime; } }
        public ISynchronized<int> PutVol { get { return _putVol; } }
        public ISynchronized<int> CallVol { get { return _callVol; } }
        public ISynchronized<double> PutCallVolRatio { get { return _putCallVolRatio; } }
        public ISynchronized<DateTime> LoadTime { get { return _loadTime; } }
        public ISynchronized<double> MaxRisk { get { return _maxRisk; } }
        public ISynchronized<double> MaxReward { get { return _maxReward; } }
        public ISynchronized<double> ProbabilityITM { get { return _probabilityITM; } }
        public ISynchronized<double> ProbabilityBE { get { return _probabilityBE; } }
        public ISynchronized<double> PercentToDouble { get { return _percentToDouble; } }
        public ISynchronized<double> ProbabilityOfTouch { get { return _probabilityOfTouch; } }
        public ISynchronized<double> ApproximatedIV { get { return _approximatedIV; } }
        public ISynchronized<bool> MiniOption { get { return _miniOption; } }
        public ISynchronized<int> MinutesDelayed { get { return _minutesDelayed; } }
        public ISynchronized<DataWithStatus<double, IVStatus>> IVOnMid { get { return _iVonMid; } }
        public ISynchronized<double> ProbabilityITM_IV { get { return _probabilityITM_IV; } }
        public ISynchronized<double> ProbabilityBE_IV { get { return _probabilityBE_IV; } }
        public ISynchronized<double> Beta { get { return _beta; } }
        public ISynchronized<string> Industry { get { return _industry; } }
        public ISynchronized<string> Sector { get { return _sector; } }

        /// <summary>
        /// Ignores its type argument and registers each wrapper explicitly, in the order the fields
        /// are declared. A new value needs a wrapper field, a property and a Store call here, or it
        /// is never passed to Store.
        /// </summary>
        protected override void StorePublicFields(Type type)
        {
            Store(_symbol);
            Store(_root);
            Store(_type);
            Store(_underlyingSymbol);
            Store(_description);
            Store(_strike);
            Store(_optType);
            Store(_expiration);
            Store(_settlement);
            Store(_expirStyle);
            Store(_expirType);
            Store(_settlementType);
            Store(_deliverable);
            Store(_contractSize);
            Store(_amPmSettle);
            Store(_session1Open);
            Store(_session1Close);
            Store(_exchangeTimeOffset);
            Store(_localTimeOffset);
            Store(_baseCode);
            Store(_bid);
            Store(_ask);
            Store(_bidSize);
            Store(_askSize);
            Store(_last);
            Store(_netChg);
            Store(_open);
            Store(_high);
            Store(_low);
            Store(_high52Wk);
            Store(_low52Wk);
            Store(_netChgPct);
            Store(_prevVolume);
            Store(_volatility);
            Store(_tV);
            Store(_tV_IV);
            Store(_delta);
            Store(_gamma);
            Store(_theta);
            Store(_rho);
            Store(_vega);
            Store(_extrinsic);
            Store(_opIntst);
            Store(_volume);
            Store(_intrinsic);
            Store(_mid);
            Store(_hstVolatility);
            Store(_VIXVolatility);
            Store(_close);
            Store(_prevClose);
            Store(_minMove);
            Store(_calculationTime);
            Store(_putVol);
            Store(_callVol);
            Store(_putCallVolRatio);
            Store(_loadTime);
            Store(_maxRisk);
            Store(_maxReward);
            Store(_probabilityITM);
            Store(_probabilityBE);
            Store(_probabilityITM_IV);
            Store(_probabilityBE_IV);
            Store(_percentToDouble);
            Store(_probabilityOfTouch);
            Store(_approximatedIV);
            Store(_miniOption);
            Store(_minutesDelayed);
            Store(_iVonMid);
            Store(_beta);
            Store(_industry);
            Store(_sector);
        }
    }

    /// <summary>
    /// Serializable dictionary from symbol string to instrument; Add takes the key from the
    /// instrument's Symbol value.
    /// </summary>
    [Serializable]
    public class InstrumentsCache : SerializableDictionary<String, IInstrument>, IInstrumentsCache
    {
        public IInstrument BySymbol(string symbol)
        {
            // Null or empty symbols return null without a lookup.
            if (String.IsNullOrEmpty(symbol))
                return null;

            IInstrument instr = null;
            // The key is upper-cased with the current culture before lookup, while Add and Remove
            // use the symbol exactly as given. An instrument is therefore found here only if its
            // Symbol was already upper case: one added as "spy" is stored under "spy", and
            // BySymbol("spy") looks for "SPY" and returns null.
            if (this.TryGetValue(symbol.ToUpper(), out instr))
                return instr;
            return null;
        }

        /// <summary>
        /// Looks up the option's UnderlyingSymbol value, so it returns null when that value is
        /// null, empty or not in the cache.
        /// </summary>
        public IInstrument GetUnderlying(IInstrument option)
        {
            return BySymbol(option.UnderlyingSymbol.Value);
        }

        /// <summary>
        /// Returns TryAdd's result, keyed by the instrument's Symbol value at the time of the call.
        /// </summary>
        public bool Add(IInstrument instr)
        {
            return TryAdd(instr.Symbol.Value, instr);
        }
        public bool Remove(string symbol)
        {
            IInstrument instr;
            // Uses the symbol exactly as given, with no upper-casing, and returns whether
            // TryRemove removed an entry; the removed instrument is discarded.
            return TryRemove(symbol, out instr);            
        }

        public void SaveXml(string file)
        {
            // Writes the whole cache through XmlSerializationHelper, typed as IInstrumentsCache.
            XmlSerializationHelper.Save<IInstrumentsCache>(this, file);
        }

        public void RestoreXml(string file)
        {
            // Loads before clearing, so a failed load keeps the current entries. Each loaded
            // instrument is then re-keyed through Add by its Symbol rather than by the key read
            // from the file.
            var other = XmlSerializationHelper.Load<IInstrumentsCache>(file);

            this.Clear();
            foreach (var kvp in other)
                this.Add(kvp.Value);
        }

    }

    /// <summary>
    /// Owns one instrument cache and one history cache for its whole life. The properties hand out
    /// these same objects, so every holder of them sees the effects of Clear and Merge.
    /// </summary>
    [Serializable]
    public class InstrumentsDataSet : IInstrumentsDataSet
    {
        private InstrumentsCache _instruments = new InstrumentsCache();
        private HistoryCache _history = new HistoryCache();

        public IHistoryCache History { get { return _history; } }
        public IInstrumentsCache Instruments { get { return _instruments; } }

        /// <summary>
        /// Both caches are created by the field initializers, so the data set is usable straight
        /// after construction and neither property returns null.
        /// </summary>
        public InstrumentsDataSet()
        {
        }

        /// <summary>
        /// Clears each cache through its own Clear method. The history cache takes its lock, and
        /// the two are not cleared as one step.
        /// </summary>
        public void Clear()
        {
            _instruments.Clear();
            _history.Clear();
        }

        /// <summary>
        /// Instruments from the other set go through Add, so each is keyed by its Symbol and the
        /// cache's TryAdd decides what happens to a symbol already present. History records are
        /// appended with AddRange and no duplicate check, so merging the same set twice doubles its
        /// history. AddRange is the inherited List method and does not take the HistoryCache lock.
        /// </summary>
        public void Merge(IInstrumentsDataSet other)
        {
            foreach (KeyValuePair<string, IInstrument> kvp in other.Instruments)
                _instruments.Add(kvp.Value);

            _history.AddRange(other.History);
        }
    }
}
