/*
 * Declares a per-bar history record whose every field is a named synchronized slot, and a cache of
 * such records that can be queried or cleared per underlying and saved to or restored from XML.
 */
using System;
using System.Collections.Generic;

namespace AnalyzerInterface
{
    public interface IHistoryRecord
    {
        ISynchronized<string> HR_Symbol { get; }
        ISynchronized<DateTime> HR_TimeStamp { get; }
        ISynchronized<double> HR_Close { get; }
        ISynchronized<int> HR_Barindex { get; }
        ISynchronized<double> HR_Open { get; }
        ISynchronized<double> HR_High { get; }
        ISynchronized<double> HR_Low { get; }
        ISynchronized<int> HR_CallOpenInterest { get; }
        ISynchronized<uint> HR_CallVolume { get; }
        ISynchronized<double> HR_ImpliedVolatility { get; }
        ISynchronized<int> HR_PutOpenInterest { get; }
        ISynchronized<uint> HR_PutVolume { get; }
    }

    /// <summary>
    /// XmlSerializationHelper.Save enumerates this directly, and Load fills a new instance through
    /// Add when the saved cache is not an IInstrumentsCache.
    /// </summary>
    public interface IHistoryCache : IEnumerable<IHistoryRecord>
    {
        List<double> GetHistory(string underlying);
        List<IHistoryRecord> GetHistoryRecords(string underlying);
        void Add(IHistoryRecord record);
        void Clear();
        void Remove(IHistoryRecord record);
        void RemoveHistory(string underlying);
        void SaveXml(string file);
        void RestoreXml(string file);
    }
}
