// Stand-in für den Domänencontroller (Active Directory): die Teile von
// System.DirectoryServices.AccountManagement, die das Programm aufruft, über dem Speicher in DirectoryStore.
// Mitglieder werden über ihre SID gehalten, auch über Domänengrenzen hinweg.
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Security.Principal;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Domain = 1
    }

    public enum IdentityType
    {
        SamAccountName = 0
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType, string name) : this(name, null)
        {
        }

        private PrincipalContext(string name, string container)
        {
            DirectoryStore.Load(name); // eine unbekannte Domäne ist nicht erreichbar
            Name = name;
            Container = container;
        }

        internal static PrincipalContext ForEntry(string domain, string dn) =>
            new PrincipalContext(domain, dn.Substring(dn.IndexOf(',') + 1));

        public string Name { get; }

        public string Container { get; }

        public void Dispose()
        {
        }
    }

    public class Principal : IDisposable
    {
        internal Principal(string domain, EntryData entry)
        {
            Domain = domain;
            Entry = entry;
        }

        internal string Domain { get; }

        internal EntryData Entry { get; }

        public string SamAccountName => Entry.Properties["sAMAccountName"];

        public SecurityIdentifier Sid => new SecurityIdentifier(Entry.Properties["objectSid"]);

        public PrincipalContext Context => PrincipalContext.ForEntry(Domain, Entry.Dn);

        public void Dispose()
        {
        }
    }

    public class GroupPrincipal : Principal
    {
        private GroupPrincipal(string domain, EntryData entry) : base(domain, entry)
        {
            Members = new PrincipalCollection(entry.Members);
        }

        public PrincipalCollection Members { get; }

        public static GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            var entry = DirectoryStore.Load(context.Name).Entries.FirstOrDefault(e => e.Class == "group"
                && e.Properties.TryGetValue("sAMAccountName", out var name)
                && string.Equals(name, identityValue, StringComparison.OrdinalIgnoreCase));
            return entry == null ? null : new GroupPrincipal(context.Name, entry);
        }

        internal static GroupPrincipal FindBySid(string sid)
        {
            var (domain, entry) = DirectoryStore.FindBySid(sid);
            return entry == null ? null : new GroupPrincipal(domain, entry);
        }

        public void Save()
        {
            // Only the member list is written back, while the real GroupPrincipal.Save also writes
            // other changed properties of the group.
            DirectoryStore.Update(Domain, data => DirectoryStore.Find(data, Entry.Dn).Members = Members.Sids.ToList());
        }
    }

    public class PrincipalCollection : IEnumerable<Principal>
    {
        internal PrincipalCollection(IEnumerable<string> sids)
        {
            Sids = new List<string>(sids);
        }

        internal List<string> Sids { get; }

        public void Add(Principal principal)
        {
            // A principal that is already a member is skipped silently here, while the real
            // PrincipalCollection.Add throws PrincipalExistsException.
            var sid = principal.Sid.Value;
            if (!Sids.Contains(sid))
            {
                Sids.Add(sid);
            }
        }

        public IEnumerator<Principal> GetEnumerator() =>
            Sids.Select(GroupPrincipal.FindBySid).Where(p => p != null).Cast<Principal>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
