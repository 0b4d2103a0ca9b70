namespace BELTARIA.FilesystemAd.CreatorApp.Models
{
    public class DomainItem
    {
        /// <summary>
        /// Netbios-name der Domain
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Vollständiger Domain Name
        /// </summary>
        public string Domain { get; set; }
    }
}
