using System.Configuration;

namespace BELTARIA.FilesystemAd.CreatorApp.Properties
{
    /// <summary>
    /// Benutzereinstellungen der Anwendung (Tabellen, Domänen, Grenzwerte der Validierung).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// JSON-Liste der <see cref="Models.TableItem"/>: alle Tabellenblätter, die die Exceldatei enthalten muss.
        /// Das erste Element (Berechtigungen) enthält die Kopfzeile 2 des Blattes.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("[{\"Name\":\"Berechtigungen\",\"Fields\":[\"Fileserver\",\"Freigabename\",\"Ebene\",\"Ordnername\",\"Ordnerpfad\",\"Ordnerkürzel\",\"Verantwortlicher\",\"OU\",\"Behörde\",\"Standort\",\"Gruppentyp\",\"FS-Berechtigung\",\"Beschreibung\",\"Hinweis\",\"Gruppenname T1\",\"Gruppenname T2\",\"OU T2\",\"Behörde T2\",\"Standort T2\",\"Gruppentyp T2\"]},"
            + "{\"Name\":\"Gruppenmuster\",\"Fields\":[\"Gruppenmuster\"]},"
            + "{\"Name\":\"MATRIX\",\"Fields\":[\"Gruppenname\"]},"
            + "{\"Name\":\"Behörde\",\"Fields\":[\"Kürzel\",\"Bezeichnung\",\"DN-Teil\"]},"
            + "{\"Name\":\"Standort\",\"Fields\":[\"Kürzel\",\"Standort\",\"DN-Teil\"]},"
            + "{\"Name\":\"FS-Berechtigung\",\"Fields\":[\"Kürzel\",\"Bezeichnung\",\"Beschreibung\",\"Rechte\"]}]")]
        public string Tables
        {
            get => (string)this[nameof(Tables)];
            set => this[nameof(Tables)] = value;
        }

        /// <summary>
        /// JSON-Liste der eingebundenen <see cref="Models.DomainItem"/>.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Domains
        {
            get => (string)this[nameof(Domains)];
            set => this[nameof(Domains)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("64")]
        public int MaxGroupNameLength
        {
            get => (int)this[nameof(MaxGroupNameLength)];
            set => this[nameof(MaxGroupNameLength)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("135")]
        public int MaxDistinguishedNameLength
        {
            get => (int)this[nameof(MaxDistinguishedNameLength)];
            set => this[nameof(MaxDistinguishedNameLength)] = value;
        }

        /// <summary>
        /// Weist vor dem Speichern jede Einstellung sich selbst zu: Mono schreibt eine nie zugewiesene
        /// Einstellung sonst leer zurück.
        /// </summary>
        public override void Save()
        {
            Tables = Tables;
            Domains = Domains;
            MaxGroupNameLength = MaxGroupNameLength;
            MaxDistinguishedNameLength = MaxDistinguishedNameLength;
            base.Save();
        }
    }
}
