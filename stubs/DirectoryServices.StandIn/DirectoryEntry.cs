// Stand-in für den Domänencontroller (Active Directory): DirectoryEntry über dem Speicher in
// DirectoryStore. "LDAP://t1.test" ist die Wurzel der Domäne, "LDAP://OU=...,DC=t1,DC=test" ein Objekt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.DirectoryServices
{
    public class DirectoryServicesCOMException : COMException
    {
        public DirectoryServicesCOMException(string message, int errorCode) : base(message, errorCode)
        {
        }
    }

    public class DirectoryEntry : IDisposable
    {
        private readonly string _domain;
        private readonly string _dn;
        private readonly string _schemaClass;
        private bool _isNew;
        private PropertyCollection _properties;

        public DirectoryEntry(string path)
        {
            var target = path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase) ? path.Substring(7) : path;
            _dn = target.Contains("=") ? DirectoryStore.Normalize(target) : DirectoryStore.DomainToDn(target);
            _domain = DirectoryStore.DnToDomain(_dn);
        }

        private DirectoryEntry(string domain, string dn, string schemaClass, bool isNew)
        {
            _domain = domain;
            _dn = dn;
            _schemaClass = schemaClass;
            _isNew = isNew;
            _properties = isNew ? new PropertyCollection() : null;
        }

        public PropertyCollection Properties => _properties ??= Bind();

        public DirectoryEntries Children => new DirectoryEntries(this);

        private static DirectoryServicesCOMException NoSuchObject(string dn) =>
            new DirectoryServicesCOMException("Es ist kein solches Objekt auf dem Server vorhanden. (" + dn + ")", unchecked((int)0x80072030));

        /// <summary>Die Wurzel der Domäne oder ein gespeichertes Objekt, sonst null.</summary>
        private static EntryData FindOrRoot(DomainData data, string domain, string dn) =>
            DirectoryStore.Find(data, dn) ?? (string.Equals(dn, DirectoryStore.DomainToDn(domain), StringComparison.OrdinalIgnoreCase)
                ? new EntryData { Dn = dn, Class = "domainDNS" }
                : null);

        /// <summary>Bindet an das Objekt: ein fehlendes Objekt wirft, wie beim Domänencontroller, beim ersten Lesen.</summary>
        private PropertyCollection Bind()
        {
            var entry = FindOrRoot(DirectoryStore.Load(_domain), _domain, _dn) ?? throw NoSuchObject(_dn);
            var properties = new PropertyCollection(entry.Properties);
            properties["distinguishedName"].Value = _dn;
            return properties;
        }

        public void CommitChanges()
        {
            var values = Properties.Values();
            values.Remove("distinguishedName");
            DirectoryStore.Update(_domain, data =>
            {
                var entry = DirectoryStore.Find(data, _dn);
                if (_isNew)
                {
                    if (entry != null)
                    {
                        throw new DirectoryServicesCOMException("Das Objekt ist bereits vorhanden. (" + _dn + ")", unchecked((int)0x80071392));
                    }
                    var parentDn = _dn.Substring(_dn.IndexOf(',') + 1);
                    _ = FindOrRoot(data, _domain, parentDn) ?? throw NoSuchObject(parentDn);
                    entry = new EntryData { Dn = _dn, Class = _schemaClass };
                    if (_schemaClass == "group")
                    {
                        // jede neue Gruppe erhält die SID der Domäne und die nächste RID
                        values["objectSid"] = data.Sid + "-" + data.NextRid++;
                    }
                    data.Entries.Add(entry);
                }
                _ = entry ?? throw NoSuchObject(_dn);
                foreach (var value in values)
                {
                    entry.Properties[value.Key] = value.Value;
                }
            });
            _isNew = false;
            _properties = null;
        }

        /// <summary>
        /// Dispose only drops the cached properties, while the real DirectoryEntry also releases
        /// its underlying ADSI object.
        /// </summary>
        public void Dispose()
        {
            _properties = null;
        }

        public class DirectoryEntries
        {
            private readonly DirectoryEntry _parent;

            internal DirectoryEntries(DirectoryEntry parent)
            {
                _parent = parent;
            }

            private string ChildDn(string name) => DirectoryStore.Normalize(name + "," + _parent._dn);

            public DirectoryEntry Add(string name, string schemaClassName) =>
                new DirectoryEntry(_parent._domain, ChildDn(name), schemaClassName, true);

            public DirectoryEntry Find(string name, string schemaClassName)
            {
                var dn = ChildDn(name);
                var entry = DirectoryStore.Find(DirectoryStore.Load(_parent._domain), dn);
                if (entry == null || !string.Equals(entry.Class, schemaClassName, StringComparison.OrdinalIgnoreCase))
                {
                    throw NoSuchObject(dn);
                }
                return new DirectoryEntry(_parent._domain, dn, schemaClassName, false);
            }
        }
    }

    public class PropertyCollection
    {
        private readonly Dictionary<string, PropertyValueCollection> _values = new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        internal PropertyCollection(IDictionary<string, string> stored = null)
        {
            foreach (var pair in stored ?? new Dictionary<string, string>())
            {
                this[pair.Key].Value = pair.Value;
            }
        }

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                if (!_values.TryGetValue(propertyName, out var value))
                {
                    _values[propertyName] = value = new PropertyValueCollection();
                }
                return value;
            }
        }

        /// <summary>
        /// Every value is stored as invariant text, so groupType reads back as a string after a
        /// commit and objectSid is a string. The real DirectoryEntry keeps the directory's types:
        /// an int for groupType and a byte array for objectSid.
        /// </summary>
        internal Dictionary<string, string> Values() => _values.Where(v => v.Value.Value != null)
            .ToDictionary(v => v.Key, v => Convert.ToString(v.Value.Value, Globalization.CultureInfo.InvariantCulture), StringComparer.OrdinalIgnoreCase);
    }

    public class PropertyValueCollection
    {
        public object Value { get; set; }
    }
}
