/*
 * Stores price history records for many underlyings in one list and answers per-symbol queries.
 * The members declared here wrap their list work in lock(this), so adds, removes and queries from
 * different threads do not interleave. Inherited List members such as AddRange, the indexer and
 * enumeration do not take that lock. SaveXml and RestoreXml write and read the whole cache through
 * XmlSerializationHelper typed as IHistoryCache. HistoryRecord keeps each bar value in its own
 * synchronized wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyzerInterface;

namespace OptionsCache
{
    [Serializable]
    public class HistoryCache : List<AnalyzerInterface.IHistoryRecord>, AnalyzerInterface.IHistoryCache
    {
        public List<double> GetHistory(string underlying)
        {
            lock (this)
            {
                // Filters by exact symbol, sorts by bar index and keeps only the close; for
                // example, bars 3, 1, 2 with closes 30, 10, 20 give [10, 20, 30]. OrderBy keeps
                // list order for equal bar indexes. The result is a new list, so callers can use
                // it after the lock is released.
                return this.Where((hr) => { return hr.HR_Symbol.Value == underlying; }).OrderBy((hr) => { return hr.HR_Barindex.Value; }).Select((hr) => { return hr.HR_Close.Value; }).ToList();
            }
        }
        
        public List<AnalyzerInterface.IHistoryRecord> GetHistoryRecords(string underlying)
        {
            lock (this)
            {
                // Returns the matching records unsorted, in list order, as a new list.
                return this.Where((hr) => { return hr.HR_Symbol.Value == underlying; }).ToList();
            }
        }
        
        new public void Add(AnalyzerInterface.IHistoryRecord record)
        {
            lock (this) { base.Add(record); }
        }
        new public void Clear()
        {
            lock (this) { base.Clear(); }
        }
        new public void Remove(AnalyzerInterface.IHistoryRecord record)
        {
            lock (this) { base.Remove(record); }            
        }

        public void RemoveHistory(string underlying)
        {
            // Removes every record whose symbol matches exactly, under the same lock that the
            // queries take.
            lock (this) { base.RemoveAll((hr) => { return hr.HR_Symbol.Value == underlying; }); }
        }

        public void SaveXml(string file)
        {
            XmlSerializationHelper.Save<IHistoryCache>(this, file);
        }

        public void RestoreXml(string file)
        {
            // The file is loaded before Clear runs, so a failed load leaves the current records in
            // place. Clear and each Add then take the lock separately.
            var other = XmlSerializationHelper.Load<IHistoryCache>(file);

            this.Clear();
            foreach (IHistoryRecord r in other)
                this.Add(r);
        }

    }

    public class HistoryRecord : AnalyzerInterface.IHistoryRecord
    {
        /// <summary>
        /// Each getter returns the same wrapper object on every call and has no setter, so values
        /// change through the wrapper rather than by replacing it.
        /// </summary>
        private Synchronized<string> _HR_Symbol = new Synchronized<string>();
        public AnalyzerInterface.ISynchronized<string> HR_Symbol { get { return _HR_Symbol; } }
        private Synchronized<DateTime> _HR_TimeStamp = new Synchronized<DateTime>();
        public AnalyzerInterface.ISynchronized<DateTime> HR_TimeStamp { get { return _HR_TimeStamp; } }
        private Synchronized<double> _HR_Close = new Synchronized<double>();
        public AnalyzerInterface.ISynchronized<double> HR_Close { get { return _HR_Close; } }
        private Synchronized<int> _HR_Barindex = new Synchronized<int>();
        public AnalyzerInterface.ISynchronized<int> HR_Barindex { get { return _HR_Barindex; } }
        private Synchronized<double> _HR_Open = new Synchronized<double>();
        public AnalyzerInterface.ISynchronized<double> HR_Open { get { return _HR_Open; } }
        private Synchronized<double> _HR_High = new Synchronized<double>();
        public AnalyzerInterface.ISynchronized<double> HR_High { get { return _HR_High; } }
        private Synchronized<double> _HR_Low = new Synchronized<double>();
        public AnalyzerInterface.ISynchronized<double> HR_Low { get { return _HR_Low; } }
        private Synchronized<int> _HR_CallOpenInterest = new Synchronized<int>();
        public AnalyzerInterface.ISynchronized<int> HR_CallOpenInterest { get { return _HR_CallOpenInterest; } }
        private Synchronized<uint> _HR_CallVolume = new Synchronized<uint>();
        public AnalyzerInterface.ISynchronized<uint> HR_CallVolume { get { return _HR_CallVolume; } }
        private Synchronized<double> _HR_ImpliedVolatility = new Synchronized<double>();
        public AnalyzerInterface.ISynchronized<double> HR_ImpliedVolatility { get { return _HR_ImpliedVolatility; } }
        private Synchronized<int> _HR_PutOpenInterest = new Synchronized<int>();
        public AnalyzerInterface.ISynchronized<int> HR_PutOpenInterest { get { return _HR_PutOpenInterest; } }
        private Synchronized<uint> _HR_PutVolume = new Synchronized<uint>();
        public AnalyzerInterface.ISynchronized<uint> HR_PutVolume { get { return _HR_PutVolume; } }
    }
}
