using System.Collections.Generic;

namespace BELTARIA.FilesystemAd.CreatorApp.Models
{
    public class AdGroupTreeItem
    {
        public AdGroupTreeItem(int level, string folderPath, AdGroupTreeItem parent)
        {
            Level = level;
            FolderPath = folderPath;
            Parent = parent;
            Groups = new List<AdGroup>();
        }

        public string FolderPath { get; private set; }
        public AdGroupTreeItem Parent { get; private set; }
        public int Level { get; private set; }

        //Liste aller AD-Gruppen, die Level-genau dieser Gruppe zugeordnet werden kann
        public List<AdGroup> Groups { get; set; }

        /// <summary>
        /// Liste der Unterebenen dieses Items:<br/>
        /// - dies sind die Ordner, <strong>von denen gerade diese Gruppe Mitglied ist</strong><br/>
        /// - die Unterebenen können colbst weitere Unterebenen enthalten (also bspw. weiter vererbung)<br/>
        /// - die Glieder in Items sind vom Typ <see cref="AdGroupTreeItem" /><br/>
        /// - bei Erstverwendung wird die Liste automatisch angelegt
        /// </summary>
        public List<AdGroupTreeItem> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<AdGroupTreeItem>();
                }
                return _items;
            }
        }

        private List<AdGroupTreeItem> _items = null;
    }    
}
