// Stand-in für den Domänencontroller (Active Directory): hält jede Domäne als JSON-Datei
// <Domäne>.json im Ordner, den die Umgebungsvariable AD_STANDIN_DIR nennt
// (ohne sie: <LocalApplicationData>/ad-standin). Eine Domäne gibt es, sobald ihre Datei mit der
// Domänen-SID besteht, z. B. t1.test.json mit {"Sid":"S-1-5-21-1-1-1"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace System.DirectoryServices
{
    internal sealed class DomainData
    {
        public string Sid { get; set; }
        public int NextRid { get; set; } = 1000;
        public List<EntryData> Entries { get; set; } = new List<EntryData>();
    }

    internal sealed class EntryData
    {
        public string Dn { get; set; }
        public string Class { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public List<string> Members { get; set; } = new List<string>();
    }

    internal static class DirectoryStore
    {
        private static readonly object Sync = new object();

        internal static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("AD_STANDIN_DIR");
                return string.IsNullOrWhiteSpace(folder)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ad-standin")
                    : folder;
            }
        }

        internal static string DomainToDn(string domain) =>
            string.Join(",", domain.Split('.').Select(part => "DC=" + part));

        internal static string DnToDomain(string dn) =>
            string.Join(".", dn.Split(',').Select(p => p.Trim())
                .Where(p => p.StartsWith("DC=", StringComparison.OrdinalIgnoreCase)).Select(p => p.Substring(3)));

        internal static string Normalize(string dn) =>
            string.Join(",", dn.Split(',').Select(p => p.Trim()));

        private static string FileOf(string domain) => Path.Combine(Folder, domain.ToLowerInvariant() + ".json");

        /// <summary>Liest die Domäne; eine Domäne ohne Datei ist wie ein nicht erreichbarer Server.</summary>
        internal static DomainData Load(string domain)
        {
            lock (Sync)
            {
                var file = FileOf(domain ?? string.Empty);
                if (string.IsNullOrWhiteSpace(domain) || !File.Exists(file))
                {
                    throw new COMException("Der Server ist nicht funktionsfähig.", unchecked((int)0x8007203A));
                }
                return JsonSerializer.Deserialize<DomainData>(File.ReadAllText(file)) ?? new DomainData();
            }
        }

        /// <summary>Liest die Domäne, lässt <paramref name="change"/> sie ändern und schreibt sie zurück.</summary>
        internal static void Update(string domain, Action<DomainData> change)
        {
            lock (Sync)
            {
                var data = Load(domain);
                change(data);
                File.WriteAllText(FileOf(domain), JsonSerializer.Serialize(data));
            }
        }

        internal static EntryData Find(DomainData data, string dn) =>
            data.Entries.FirstOrDefault(e => string.Equals(e.Dn, Normalize(dn), StringComparison.OrdinalIgnoreCase));

        /// <summary>Sucht die Gruppe mit dieser SID in allen Domänen des Speichers.</summary>
        internal static (string Domain, EntryData Entry) FindBySid(string sid)
        {
            lock (Sync)
            {
                if (!Directory.Exists(Folder))
                {
                    return (null, null);
                }
                foreach (var file in Directory.GetFiles(Folder, "*.json"))
                {
                    var domain = Path.GetFileNameWithoutExtension(file);
                    var entry = Load(domain).Entries.FirstOrDefault(e =>
                        e.Properties.TryGetValue("objectSid", out var value) && value == sid);
                    if (entry != null)
                    {
                        return (domain, entry);
                    }
                }
                return (null, null);
            }
        }
    }
}
