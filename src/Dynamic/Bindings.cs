/*
 * Keeps records in a BindingList whose columns can be added and removed at run time, so a bound
 * grid sees a changing set of properties. Each record carries one field per name in _cols.
 * GetItemProperties turns those names into NewColumnPropertyDescriptor objects, which read a
 * record's field by name. Records are also indexed by Id in _keys for Find and Remove(int), and
 * the Add, Insert, Remove and Clear methods here update both stores together. NewRecord builds a
 * record that already holds the current columns; the caller then passes it to Add or Insert.
 */
using AnalyzerInterface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace OptionsCache
{
    public class BindingTypedList : BindingList<BindingTypedList.BindingTypedRecord>, ITypedList
    {
        public class BindingTypedRecord : DynamicRecord
        {
            public int Id { get; set; }

            /// <summary>
            /// Because this constructor is not public, the new() constraint on NewRecord&lt;T&gt;
            /// can only be met by a subclass with a public parameterless constructor.
            /// </summary>
            protected internal BindingTypedRecord() : base() { }

            public virtual void AddField(string FieldName)
            {
                this.AddField(new Synchronized<object>(FieldName));
            }
        }

        /// <summary>
        /// Returns the given list accessors followed by one read-only descriptor per column, in
        /// _cols order, so a newly bound view shows exactly the columns added so far.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            PropertyDescriptorCollection pdcoll = new PropertyDescriptorCollection(listAccessors);

            _cols.ForEach((prop) => { pdcoll.Add(new NewColumnPropertyDescriptor(prop)); });

            return pdcoll;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }


        protected Dictionary<int, BindingTypedRecord> _keys = new Dictionary<int,BindingTypedRecord>();
        protected List<string> _cols = new List<string>();

        /// <summary>
        /// These hide the BindingList members with new rather than overriding them, so only calls
        /// made through a BindingTypedList reference keep _keys in step with the list.
        /// </summary>
        public new void Clear()
        {
            _keys.Clear();
            base.Clear();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate Id before base.Add runs, so a rejected record never
        /// reaches the list.
        /// </summary>
        public new void Add(BindingTypedRecord r)
        {
            _keys.Add(r.Id, r);
            base.Add(r);
        }

        public new void Insert(int index, BindingTypedRecord r)
        {
            _keys.Add(r.Id, r);
            base.Insert(index, r);
        }
        
        public new bool Remove(BindingTypedRecord r)
        {
            _keys.Remove(r.Id);
            return base.Remove(r);
        }

        /// <summary>
        /// A key not in _keys is ignored and nothing is raised.
        /// </summary>
        public void Remove(int key)
        {
            if (_keys.ContainsKey(key))
            {
                var t = _keys[key];
                base.Remove(t);
                _keys.Remove(key);
            }
        }
        
        public BindingTypedRecord Find(int key) 
        {
            BindingTypedRecord t;
            if (_keys.TryGetValue(key, out t))
            {
                return t;
            }
            return null; 
        }

        /// <summary>
        /// Existing records get the field before the name joins _cols. The PropertyDescriptorAdded
        /// event then tells bound views to ask GetItemProperties again.
        /// </summary>
        public void AddColumn(string name)
        {
            foreach (var r in this)
                r.AddField(name);

            _cols.Add(name);

            OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorAdded, 0));
        }

        public void RemoveColumn(string name)
        {
            _cols.Remove(name);

            foreach (var r in this)
                r.RemoveField(name);

            OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorDeleted, 0));
        }
        public bool ContainsColumn(string name)
        {
            return _cols.Contains(name);
        }

        public IEnumerable<string> Columns { get { return _cols; } }

        public T NewRecord<T>(int id) where T : BindingTypedRecord, new()
        {
            T r = new T();
            r.Id = id;
            foreach (var k in _cols)
                r.AddField(k);
            return r;
        }
    }

    public class NewColumnPropertyDescriptor : PropertyDescriptor
    {
        public NewColumnPropertyDescriptor(string FieldName) : base(FieldName, null) { }

        public override bool CanResetValue(object component) { return true; }

        public override Type ComponentType
        { get { return typeof(BindingTypedList.BindingTypedRecord); } }

        /// <summary>
        /// Looks up the record's field by this descriptor's name. A component that is not a
        /// BindingTypedRecord turns the as-cast into null, so the indexer call throws. SetValue and
        /// ResetValue below do nothing, which matches IsReadOnly.
        /// </summary>
        public override object GetValue(object component)
        {
            return (component as BindingTypedList.BindingTypedRecord)[this.Name].ValueAsObject;
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override Type PropertyType
        { get { return typeof(object); } }

        public override void ResetValue(object component) { }

        public override void SetValue(object component, object value) { }

        public override bool ShouldSerializeValue(object component) { return false; }
    }
}
