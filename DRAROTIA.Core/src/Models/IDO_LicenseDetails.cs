/*
 * Reduced license view holding type, product, options and an active flag. The constructor uses the
 * same type, product and active defaults as IDOLicense and an empty option list.
 */
using DRAROTIA.Core.Enums;
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public class IDO_LicenseDetails
    {
        public SoftwareType SoftwareType { get; set; }
        public SoftwareProduct SoftwareProduct { get; set; }
        public List<LicenseOption> options { get; set; }
        public bool isActive { get; set; }

        public IDO_LicenseDetails()
        {
            SoftwareType = SoftwareType.Basic_MSAccess;
            SoftwareProduct = SoftwareProduct.IDOffice_Sky;
            options = new List<LicenseOption>();
            isActive = true;
        }
    }
}
