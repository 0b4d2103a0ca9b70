using System;

namespace BELTARIA.FilesystemAd.CreatorApp.Models
{
    public class TableItem
    {
        /// <summary>
        /// Name der Domäne
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Array mit den vollen DC='x' schreibweisen der Domän einzeln
        /// hier wird auch der Server zur Adminstration einer Ablage angegeben.
        /// </summary>
        public string[] Fields { get; set; }
    }
}
