/*
 * Exercises BindingTypedList, a bound list whose columns are added and removed at run time.
 * Records are created per id through NewRecord, read and written by column name, and exposed to
 * data binding through the property descriptors from GetItemProperties.
 */
using OptionsCache;
using System.Collections.Generic;
using System.ComponentModel;
using Xunit;

namespace OptionsCache.Tests
{
    public class BindingTests
    {
        /// <summary>
        /// Row adds nothing; it exists only as a concrete type argument for NewRecord&lt;Row&gt;.
        /// </summary>
        public class Row : BindingTypedList.BindingTypedRecord
        {
        }

        [Fact]
        public void ListHoldsRecordsByIdAndShowsRuntimeColumns()
        {
            BindingTypedList list = new BindingTypedList();
            list.AddColumn("Symbol");
            Row a = list.NewRecord<Row>(1);
            a["Symbol"].ValueAsObject = "XYZ";
            list.Add(a);
            Row b = list.NewRecord<Row>(2);
            list.Insert(0, b);
            // The variable starts at Reset and the handler is attached only after the inserts. The
            // assertion below therefore expects the last event to be PropertyDescriptorAdded from
            // AddColumn("Bid"), with setting a["Bid"] not raising a later event of another kind.
            ListChangedType changed = ListChangedType.Reset;
            list.ListChanged += (s, e) => { changed = e.ListChangedType; };
            list.AddColumn("Bid");
            a["Bid"].ValueAsObject = 1.5;

            Assert.Equal(ListChangedType.PropertyDescriptorAdded, changed);
            Assert.Same(b, list[0]);
            Assert.Same(a, list.Find(1));
            Assert.Equal(new[] { "Symbol", "Bid" }, list.Columns);
            Assert.True(list.ContainsColumn("Bid"));
            PropertyDescriptorCollection props = list.GetItemProperties(null);
            Assert.Equal("XYZ", props["Symbol"].GetValue(a));
            Assert.Equal(1.5, props["Bid"].GetValue(a));
            // b was never given a Bid value, so its descriptor reads null.
            Assert.Null(props["Bid"].GetValue(b));

            list.RemoveColumn("Bid");
            Assert.False(list.ContainsColumn("Bid"));
            // Once Bid is dropped, the record indexer throws KeyNotFoundException for that name,
            // and Symbol is the one descriptor left.
            Assert.Throws<KeyNotFoundException>(() => a["Bid"]);
            Assert.Single(list.GetItemProperties(null));

            list.Remove(1);
            Assert.Null(list.Find(1));
            Assert.True(list.Remove(b));
            Assert.Empty(list);
        }

        [Fact]
        public void FindOrRemoveOfUnknownIdChangesNothing()
        {
            BindingTypedList list = new BindingTypedList();
            list.Add(list.NewRecord<Row>(1));

            Assert.Null(list.Find(5));
            list.Remove(5);
            Assert.Single(list);
        }
    }
}
