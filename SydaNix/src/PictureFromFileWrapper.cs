using System;
using System.IO;
using System.Linq;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;

namespace SydaNix
{
    /// <summary>
    /// Keeps the pictures in the picture folder of the system configuration (imageDir) when the
    /// picture configuration says pictures are kept in files; the file name is the one stored in the
    /// customer's picture column, else the customer id with ".jpg".
    /// </summary>
    public class PictureFromFileWrapper
    {
        private readonly DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration;

        public PictureFromFileWrapper(DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration)
        {
            this.serviceConfiguration = serviceConfiguration;
        }

        /// <summary>
        /// Sets the picture of the record from its file, if pictures are kept in files and the file exists.
        /// </summary>
        public void GetPictureFromFile(ref CustomerRecord customerData)
        {
            SystemDBData picture = customerData.systemDataList.FirstOrDefault(x => x.column.systemField == ESystemField.sys_picture);
            string file = GetPictureFile(customerData);
            if (picture != null && file != null && File.Exists(file))
            {
                picture.value = File.ReadAllBytes(file);
                picture.displayValue = Convert.ToBase64String((byte[])picture.value);
            }
        }

        /// <summary>
        /// Writes the picture of the record to its file, if pictures are kept in files; create also
        /// makes the picture folder.
        /// </summary>
        public void SavePictureToFile(CustomerRecord customerData, bool create)
        {
            SystemDBData picture = customerData.systemDataList.FirstOrDefault(x => x.column.systemField == ESystemField.sys_picture);
            string file = GetPictureFile(customerData);
            if (picture == null || picture.value == null || file == null)
                return;
            if (create)
                Directory.CreateDirectory(Path.GetDirectoryName(file));
            byte[] data = picture.value as byte[] ?? Convert.FromBase64String(picture.value.ToString());
            File.WriteAllBytes(file, data);
        }

        private string GetPictureFile(CustomerRecord customerData)
        {
            DBWrapper systemDb = new DBWrapper(serviceConfiguration, true);
            SystemConfiguration sysConf = systemDb.GetSystemConfiguration();
            if (!sysConf.pictureConfig.picturesInFile || string.IsNullOrEmpty(sysConf.imageDir) || string.IsNullOrEmpty(customerData.primaryKeyValue))
                return null;
            string name = string.IsNullOrEmpty(sysConf.pictureConfig.pictureField) ? null :
                new DBWrapper(serviceConfiguration).GetPictureNameFromCustomerTable(customerData.primaryKeyValue, sysConf.pictureConfig);
            return Path.Combine(sysConf.imageDir, string.IsNullOrEmpty(name) ? customerData.primaryKeyValue + ".jpg" : name);
        }
    }
}
