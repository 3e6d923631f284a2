/*
 * Holds a record's fields in a map keyed by each field's Name, filled one at a time or by
 * reflecting over a type's properties. IsField is shared with XmlSerializationHelper so the fields
 * that get indexed and the ones that get serialized are picked by one rule.
 */
using AnalyzerInterface;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace OptionsCache
{
    public class DynamicRecord
    {
        private Dictionary<string, ISynchronized> _fields = new Dictionary<string, ISynchronized>();

        /// <summary>
        /// A missing name throws KeyNotFoundException from the dictionary.
        /// </summary>
        public ISynchronized this[string name] { get { return _fields[name]; } }

        public void AddField(ISynchronized field)
        {
            Store(field);
        }

        public void RemoveField(string name)
        {
            _fields.Remove(name);
        }

        protected void Store(ISynchronized field)
        {
            // Overwrites on a duplicate name; a field with a null Name throws
            // ArgumentNullException.
            _fields[field.Name] = field;
        }

        protected virtual void StorePublicFields(Type type)
        {
            foreach (PropertyInfo p in type.GetProperties())
            {
                // A property holding null would throw on field.Name inside Store.
                if (IsField(p))
                    Store((ISynchronized)p.GetValue(this));
            }
        }

        internal static bool IsField(PropertyInfo p)
        {
            // The index check excludes this class's own indexer, which also returns ISynchronized
            // but cannot be read without an argument.
            return p.GetIndexParameters().Length == 0 && typeof(ISynchronized).IsAssignableFrom(p.PropertyType);
        }
    }
}
