/*
 * Tests HistoryCache, a collection of HistoryRecord bars looked up by symbol, using the Bar helper
 * to fill symbol, bar index and close. The cache is expected to return closes ordered by bar index
 * regardless of insertion order, and to remove single bars, one symbol's bars, or everything. Bars
 * are also expected to round-trip through an XML file, replacing what the target cache held.
 */
using AnalyzerInterface;
using OptionsCache;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace OptionsCache.Tests
{
    public class HistoryTests
    {
        internal static HistoryRecord Bar(string symbol, int index, double close)
        {
            HistoryRecord r = new HistoryRecord();
            r.HR_Symbol.Value = symbol;
            r.HR_Barindex.Value = index;
            r.HR_Close.Value = close;
            return r;
        }

        [Fact]
        public void HistoryGivesClosesInBarOrderAndRemoves()
        {
            HistoryCache history = new HistoryCache();
            // Bar 2 is added first, so the expected 10, 11, 12 shows GetHistory orders by
            // HR_Barindex rather than by insertion.
            HistoryRecord last = Bar("XYZ", 2, 12);
            history.Add(last);
            history.Add(Bar("XYZ", 0, 10));
            history.Add(Bar("ABC", 0, 50));
            history.Add(Bar("XYZ", 1, 11));

            Assert.Equal(new[] { 10.0, 11.0, 12.0 }, history.GetHistory("XYZ"));
            Assert.Equal(3, history.GetHistoryRecords("XYZ").Count);
            // An unknown symbol yields an empty sequence, not null.
            Assert.Empty(history.GetHistory("DEF"));

            history.Remove(last);
            Assert.Equal(new[] { 10.0, 11.0 }, history.GetHistory("XYZ"));
            // RemoveHistory drops only XYZ's bars; ABC's bar is expected to remain.
            history.RemoveHistory("XYZ");
            Assert.Empty(history.GetHistory("XYZ"));
            Assert.Equal(new[] { 50.0 }, history.GetHistory("ABC"));
            history.Clear();
            Assert.Empty(history);
        }

        [Fact]
        public void HistorySavedToXmlIsRestoredWithAllValues()
        {
            HistoryCache history = new HistoryCache();
            HistoryRecord bar = Bar("XYZ", 4, 101.25);
            bar.HR_TimeStamp.Value = new DateTime(2026, 12, 9, 16, 0, 0);
            // 3000000000 exceeds int's maximum of 2147483647, so this checks that the unsigned
            // volume comes back intact as 3000000000u.
            bar.HR_CallVolume.Value = 3000000000;
            bar.HR_ImpliedVolatility.Value = 0.31;
            history.Add(bar);
            string file = Path.GetTempFileName();

            history.SaveXml(file);
            HistoryCache restored = new HistoryCache();
            // This bar must not survive RestoreXml, because Single below expects exactly the one
            // restored bar.
            restored.Add(Bar("OLD", 0, 1));
            restored.RestoreXml(file);
            File.Delete(file);

            IHistoryRecord back = restored.Single();
            Assert.Equal("XYZ", back.HR_Symbol.Value);
            Assert.Equal(4, back.HR_Barindex.Value);
            Assert.Equal(101.25, back.HR_Close.Value);
            Assert.Equal(new DateTime(2026, 12, 9, 16, 0, 0), back.HR_TimeStamp.Value);
            Assert.Equal(3000000000u, back.HR_CallVolume.Value);
            Assert.Equal(0.31, back.HR_ImpliedVolatility.Value);
        }
    }
}
