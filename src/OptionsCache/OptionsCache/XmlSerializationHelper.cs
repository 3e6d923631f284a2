/*
 * Saves any cache to XML by walking its records and writing every public ISynchronized property as
 * a serialized value. Load reverses this: it creates the cache from its stored type, builds each
 * record, sets its fields by property name and adds it to the cache. Only instrument and history
 * caches are handled on either side.
 */
using AnalyzerInterface;
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace OptionsCache
{
    // A cache is written with its runtime type and, for each record, the record's runtime type
    // and the values of its public ISynchronized properties.
    public static class XmlSerializationHelper
    {
        public static void Save<T>(T cache, string file)
        {
            // Instrument caches enumerate symbol–value pairs, so only the values are taken; any
            // other cache is enumerated as is and must be IEnumerable, or the cast throws.
            IEnumerable records = cache is IInstrumentsCache ? ((IInstrumentsCache)cache).Select(kvp => kvp.Value) : (IEnumerable)cache;
            XElement root = new XElement("Cache", new XAttribute("Type", cache.GetType().AssemblyQualifiedName));
            foreach (object record in records)
            {
                XElement r = new XElement("Record", new XAttribute("Type", record.GetType().AssemblyQualifiedName));
                // Indexers are skipped through IsField.
                foreach (PropertyInfo p in record.GetType().GetProperties().Where(DynamicRecord.IsField))
                {
                    XDocument value = new XDocument();
                    using (XmlWriter w = value.CreateWriter())
                        new XmlSerializer(ValueType(p)).Serialize(w, ((ISynchronized)p.GetValue(record)).ValueAsObject);
                    // Keyed by property name, not the slot's Name, which is what Load looks up.
                    r.Add(new XElement("Field", new XAttribute("Name", p.Name), value.Root));
                }
                root.Add(r);
            }
            root.Save(file);
        }

        public static T Load<T>(string file)
        {
            XElement root = XElement.Load(file);
            // Needs a public parameterless constructor; the true argument makes an unknown type
            // throw instead of returning null.
            object cache = Activator.CreateInstance(Type.GetType((string)root.Attribute("Type"), true));
            foreach (XElement r in root.Elements("Record"))
            {
                Type type = Type.GetType((string)r.Attribute("Type"), true);
                ConstructorInfo ctor = type.GetConstructors()[0];
                // Passes the cache only when the first constructor takes parameters, so record
                // constructors are expected to take nothing or the cache alone.
                object record = ctor.Invoke(ctor.GetParameters().Length == 0 ? null : new object[] { cache });
                foreach (XElement f in r.Elements("Field"))
                {
                    // A name the type no longer has yields null here, and GetValue then throws.
                    PropertyInfo p = type.GetProperty((string)f.Attribute("Name"));
                    ((ISynchronized)p.GetValue(record)).ValueAsObject = new XmlSerializer(ValueType(p)).Deserialize(f.Elements().First().CreateReader());
                }
                // Added only after every field is set, so the cache sees the restored values, such
                // as the symbol, when Add runs.
                if (cache is IInstrumentsCache)
                    ((IInstrumentsCache)cache).Add((IInstrument)record);
                else
                    ((IHistoryCache)cache).Add((IHistoryRecord)record);
            }
            // Throws InvalidCastException if T does not match the type stored in the file.
            return (T)cache;
        }

        private static Type ValueType(PropertyInfo p)
        {
            // ISynchronized<double> gives double; a property typed as the non-generic
            // ISynchronized would throw IndexOutOfRangeException.
            return p.PropertyType.GetGenericArguments()[0];
        }
    }
}
