/*
 * Builds an in-memory cache with one stock and eighteen call options on it, then narrows them to a
 * chain near the stock's last price. A LINQ pipeline filters, sorts by expiration then strike,
 * groups by expiration and applies a proximity filter. Four fields of each remaining option are
 * copied into a bindable grid and printed. The cache is then saved to a temporary XML file, read
 * into a fresh cache and the file deleted, and each grid row's symbol is looked up in the restored
 * cache.
 */
using AnalyzerInterface;
using OptionsCache;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Example
{
    /// <summary>
    /// Empty subclass that serves only as the record type for NewRecord and for the casts in the
    /// print loops.
    /// </summary>
    public class ChainRow : BindingTypedList.BindingTypedRecord
    {
    }

    public static class Program
    {
        public static void Main()
        {
            InstrumentsCache cache = new InstrumentsCache();
            Instrument xyz = new Instrument(cache);
            xyz.Symbol.Value = "XYZ";
            xyz.Type.Value = InstrumentType.Stock;
            xyz.Last.Value = 102.5;
            cache.Add(xyz);

            for (int e = 0; e < 3; e++)
            {
                // Six strikes per expiration (90 to 115 in steps of 5) times three expirations
                // gives eighteen options.
                for (int strike = 90; strike <= 115; strike += 5)
                {
                    Instrument o = new Instrument(cache);
                    // Set before the symbol, because the format on the next line reads it.
                    o.Expiration.Value = new DateTime(2027, 1 + e, 26);
                    o.Symbol.Value = string.Format("XYZ{0:yyMMdd}C{1}", o.Expiration.Value, strike);
                    o.Type.Value = InstrumentType.Call;
                    o.OptType.Value = OptionType.Call;
                    o.ExpirType.Value = ExpiryType.EndOfMonth;
                    o.UnderlyingSymbol.Value = "XYZ";
                    o.Strike.Value = strike;
                    // Intrinsic value plus one per expiration step: strike 90 in the first month
                    // gives 102.5 − 90 + 1 = 13.5, and strike 110 in the third gives 0 + 3 = 3.
                    o.Bid.Value = Math.Max(xyz.Last.Value - strike, 0) + 1 + e;
                    o.Ask.Value = o.Bid.Value + 0.2;
                    cache.Add(o);
                }
            }

            // the two nearest expirations, two strikes below the price and two above
            OptionsFilter filter = new OptionsFilter(ShowOptionCategory.Standard | ShowOptionCategory.EndOfMonth);
            filter.Underlyings = new string[] { "XYZ" };
            // GroupBy keeps groups in order of first appearance and elements in source order, so
            // groups come out by expiration with StrikeComparer order inside each.
            IEnumerable<IEnumerable<IInstrument>> chain = cache.Select(kvp => kvp.Value)
                .Where(filter.Match)
                .OrderBy(i => i.Expiration.Value)
                .ThenBy(i => i, new StrikeComparer())
                .GroupBy(i => i, new ExpirationEqualityComparer());
            chain = new ChainProximityFilter(xyz.Last.Value, 2, 2, 2).Filter(chain);

            BindingTypedList grid = new BindingTypedList();
            string[] columns = { Instrument.Names.Symbol.Name, Instrument.Names.Strike.Name, Instrument.Names.Bid.Name, Instrument.Names.Ask.Name };
            foreach (string c in columns)
                grid.AddColumn(c);
            int id = 0;
            foreach (Instrument o in chain.SelectMany(g => g))
            {
                ChainRow row = grid.NewRecord<ChainRow>(id++);
                foreach (string c in columns)
                    row[c].ValueAsObject = o[c].ValueAsObject;
                grid.Add(row);
            }

            PropertyDescriptorCollection props = grid.GetItemProperties(null);
            Console.WriteLine("Chain near {0}:", xyz.Last.Value);
            Console.WriteLine(string.Join("\t", props.Cast<PropertyDescriptor>().Select(p => p.Name)));
            foreach (ChainRow row in grid)
                Console.WriteLine(string.Join("\t", props.Cast<PropertyDescriptor>().Select(p => p.GetValue(row))));

            string file = Path.Combine(Path.GetTempPath(), "optionscache-example.xml");
            cache.SaveXml(file);
            InstrumentsCache restored = new InstrumentsCache();
            // A new cache instance, so the lookups below read only what came back from the file.
            restored.RestoreXml(file);
            File.Delete(file);
            Console.WriteLine("Restored {0} instruments; the chain from them:", restored.Count);
            foreach (ChainRow row in grid)
            {
                IInstrument i = restored.BySymbol((string)row[Instrument.Names.Symbol.Name].ValueAsObject);
                Console.WriteLine("{0}\t{1:yyyy-MM-dd}\t{2}\tbid {3}\tunderlying {4}", i.Symbol.Value, i.Expiration.Value, i.Strike.Value, i.Bid.Value,
                    restored.GetUnderlying(i).Symbol.Value);
            }
        }
    }
}
