/*
 * Tests Instrument field access, InstrumentsCache and InstrumentsDataSet. Each field of an
 * Instrument is an ISynchronized reachable both through its typed property and through the string
 * indexer, under the name Instrument.Names gives it. Fields gathers those properties from
 * IInstrument by reflection, so the checks cover every one of them. The cache is expected to look
 * symbols up without regard to case, refuse a repeated symbol, resolve an option's underlying, and
 * round-trip through XML. The data set is expected to merge and clear instruments and history
 * together.
 */
using AnalyzerInterface;
using OptionsCache;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace OptionsCache.Tests
{
    public class InstrumentsTests
    {
        /// <summary>
        /// The cache passed in becomes the instrument's Cache, which GetUnderlying lookups through
        /// back.Cache rely on. Null is passed for standalone instruments.
        /// </summary>
        internal static Instrument Make(IInstrumentsCache cache, string symbol, InstrumentType type, string underlying = null, double strike = 0)
        {
            Instrument i = new Instrument(cache);
            i.Symbol.Value = symbol;
            i.Type.Value = type;
            i.UnderlyingSymbol.Value = underlying;
            i.Strike.Value = strike;
            return i;
        }

        private static PropertyInfo[] Fields()
        {
            // Only properties whose type implements ISynchronized count as fields; any other
            // IInstrument property is skipped.
            return typeof(IInstrument).GetProperties().Where(p => typeof(ISynchronized).IsAssignableFrom(p.PropertyType)).ToArray();
        }

        [Fact]
        public void FieldsAreReadAndWrittenByPropertyOrByName()
        {
            Instrument i = new Instrument(null);
            i.Strike.Value = 105;
            // The indexer name "Bid Size" contains a space and so differs from the property name
            // BidSize.
            i["Bid Size"].ValueAsObject = 7;

            Assert.Equal(105.0, i["Strike"].ValueAsObject);
            Assert.Equal(7, i.BidSize.Value);
            Assert.Equal("Bid Size", Instrument.Names.BidSize.Name);
            // For each field, the indexer under the name from Instrument.Names must return the
            // very object the typed property returns, so both paths share one value.
            foreach (PropertyInfo p in Fields())
                Assert.Same(p.GetValue(i), i[((ISynchronized)p.GetValue(Instrument.Names)).Name]);
        }

        [Fact]
        public void CacheAddsLooksUpAndRemoves()
        {
            InstrumentsCache cache = new InstrumentsCache();
            Instrument xyz = Make(cache, "XYZ", InstrumentType.Stock);
            Instrument call = Make(cache, "XYZ1C100", InstrumentType.Call, "XYZ", 100);

            Assert.True(cache.Add(xyz));
            Assert.True(cache.Add(call));
            // A second XYZ is refused even though its type differs, so uniqueness is by symbol
            // alone.
            Assert.False(cache.Add(Make(cache, "XYZ", InstrumentType.Index)));
            // Lowercase "xyz" finds XYZ.
            Assert.Same(xyz, cache.BySymbol("xyz"));
            Assert.Same(xyz, cache.GetUnderlying(call));
            Assert.True(cache.Remove("XYZ"));
            Assert.False(cache.Remove("XYZ"));
            // Once the underlying is removed, GetUnderlying is expected to return null rather than
            // throw.
            Assert.Null(cache.GetUnderlying(call));
        }

        [Fact]
        public void BySymbolOfEmptyOrUnknownSymbolIsNull()
        {
            InstrumentsCache cache = new InstrumentsCache();
            cache.Add(Make(cache, "XYZ", InstrumentType.Stock));

            Assert.Null(cache.BySymbol(""));
            Assert.Null(cache.BySymbol(null));
            Assert.Null(cache.BySymbol("ABC"));
        }

        [Fact]
        public void CacheSavedToXmlIsRestoredWithAllValues()
        {
            InstrumentsCache cache = new InstrumentsCache();
            cache.Add(Make(cache, "XYZ", InstrumentType.Index));
            Instrument put = Make(cache, "XYZ1P95", InstrumentType.Put, "XYZ", 95.5);
            // Utc is set so that the Kind check after the round trip means something.
            put.Expiration.Value = new DateTime(2027, 3, 19, 16, 15, 0, DateTimeKind.Utc);
            put.ExpirType.Value = ExpiryType.Quaterly;
            // Several fields are set away from their defaults so the field-by-field comparison
            // below checks real values.
            put.Volatility.Value = new DataWithStatus<double, IVStatus>(0.25, IVStatus.Ok);
            put.MiniOption.Value = true;
            put.BaseCode.Value = 3;
            put.CallVol.Value = 12;
            cache.Add(put);
            string file = Path.GetTempFileName();

            cache.SaveXml(file);
            InstrumentsCache restored = new InstrumentsCache();
            restored.Add(Make(restored, "OLD", InstrumentType.Stock));
            restored.RestoreXml(file);
            File.Delete(file);

            Assert.Equal(2, restored.Count);
            // OLD is gone and the count is 2, so RestoreXml replaces the cache's contents rather
            // than adding to them.
            Assert.Null(restored.BySymbol("OLD"));
            IInstrument back = restored.BySymbol("XYZ1P95");
            Assert.Equal(DateTimeKind.Utc, back.Expiration.Value.Kind);
            foreach (PropertyInfo p in Fields())
                Assert.Equal(((ISynchronized)p.GetValue(put)).ValueAsObject, ((ISynchronized)p.GetValue(back)).ValueAsObject);
            // The restored option resolves XYZ through its own Cache, so restored instruments are
            // linked to the cache that loaded them.
            Assert.Equal("XYZ", back.Cache.GetUnderlying(back).Symbol.Value);
        }

        [Fact]
        public void DataSetMergesAnotherAndClears()
        {
            InstrumentsDataSet set = new InstrumentsDataSet();
            set.Instruments.Add(Make(set.Instruments, "XYZ", InstrumentType.Stock));
            InstrumentsDataSet other = new InstrumentsDataSet();
            other.Instruments.Add(Make(other.Instruments, "ABC", InstrumentType.Stock));
            other.History.Add(HistoryTests.Bar("ABC", 0, 10));

            set.Merge(other);

            Assert.NotNull(set.Instruments.BySymbol("XYZ"));
            Assert.NotNull(set.Instruments.BySymbol("ABC"));
            // After Merge, set holds its own instrument plus other's instrument and history bar.
            Assert.Equal(new[] { 10.0 }, set.History.GetHistory("ABC"));
            set.Clear();
            Assert.Empty(set.Instruments);
            Assert.Empty(set.History);
        }

        [Fact]
        public void HelperPredicatesReadTheFields()
        {
            Instrument call = Make(null, "XYZ1C100", InstrumentType.Call, "XYZ", 100);
            Instrument index = Make(null, "XYZ", InstrumentType.Index);

            Assert.True(call.IsOption());
            Assert.False(call.IsStockOrIndex());
            Assert.False(index.IsOption());
            Assert.True(index.IsStockOrIndex());

            // IsIvOK stays false until Volatility carries IVStatus.Ok. The historical volatility
            // checks below follow the same pattern with CalcStatus.
            Assert.False(call.IsIvOK());
            call.Volatility.Value = new DataWithStatus<double, IVStatus>(0.3, IVStatus.Ok);
            Assert.True(call.IsIvOK());
            Assert.Equal(0.3, call.GetIV());
            Assert.False(call.IsHistVolatilityOK());
            call.HstVolatility.Value = new DataWithStatus<double, CalcStatus>(0.2, CalcStatus.Ok);
            Assert.True(call.IsHistVolatilityOK());
            Assert.Equal(0.2, call.GetHistVolatility());

            // With bid and ask both at their defaults this is true, and a 0.05 ask alone is enough
            // to make it false.
            Assert.True(call.IsBidAskZero());
            call.Ask.Value = 0.05;
            Assert.False(call.IsBidAskZero());

            Assert.True(call.IsStandardOption());
            call.Deliverable.Value = "Mini";
            // A deliverable of "Mini" still counts as standard, while other deliverable text does
            // not. IsMini stays false until MiniOption is set.
            Assert.True(call.IsStandardOption());
            call.Deliverable.Value = "100 XYZ + cash";
            Assert.False(call.IsStandardOption());
            Assert.False(call.IsMini());
            call.MiniOption.Value = true;
            Assert.True(call.IsMini());
        }
    }
}
