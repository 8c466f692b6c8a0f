/*
 * Holds the system settings read from the system database, together with the active customer table
 * mapping. Plain properties carry the values; only the picture configuration and the advanced
 * settings are nested objects.
 */
using System.Numerics;

namespace DRAROTIA.Core.Models
{
    /// <summary>
    /// The system settings stored in the system database, plus the active customer table mapping.
    /// </summary>
    public class SystemConfiguration
    {
        public int activeTableID { get; set; }
        public string customerTable { get; set; }
        public string customerPrimaryKey { get; set; }
        public bool useCategory { get; set; }
        public bool useDefaultCardtype { get; set; }
        public int defaultCardtypeId { get; set; }
        public bool useUniC10Webservice { get; set; }
        public string unic10Webservice { get; set; }
        public string unic10User { get; set; }
        public string unic10Password { get; set; }
        public string codingSourceFolder { get; set; }
        public string imageDir { get; set; }
        public bool privacyActive { get; set; }
        public string splashScreenFile { get; set; }
        public bool globalAutoNum { get; set; }
        public AutoNumTrigger autoNumTrigger { get; set; }
        /// <summary>
        /// BigInteger lets the auto number range go beyond 64-bit values.
        /// </summary>
        public BigInteger autoNumFrom { get; set; }
        public BigInteger autoNumTo { get; set; }
        public string autoNumCol { get; set; }
        public bool allowDuplicates { get; set; }
        public bool retryFails { get; set; }
        /// <summary>
        /// Initialised so that a newly created configuration already holds picture and advanced
        /// settings objects.
        /// </summary>
        public PictureConfiguration pictureConfig { get; set; } = new PictureConfiguration();
        public AdvancedSettings advancedSettings { get; set; } = new AdvancedSettings();
    }
}
