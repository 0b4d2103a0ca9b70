using System.DirectoryServices;


namespace BELTARIA.FilesystemAd.CreatorApp.Models
{
    public class AdGroup
    {
        // gs-0420190147-9-ads-r
        public string Name { get; set; }        
        // 0420
        public string Ou { get; set; }
        // 0190
        public string Behoerde { get; set; }
        // 1470
        public string Standort { get; set; }
        // 9 
        public string Gruppentyp { get; set; }

        // Die zuordnug der umgerechneten T2-Gruppe zur T1 gruppe
        public AdGroup T2Group { get; set; }

        // Der Filesystem-Ordner auf den referenziert wird
        public string Folder { get; set; }
    }
}
