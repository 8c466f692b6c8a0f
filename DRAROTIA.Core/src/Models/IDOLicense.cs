/*
 * Represents a license with its registration data, validity dates, options and four credit lists,
 * and builds one from a decrypted key string. BuildLicense splits the key on '#' and reads fields
 * by fixed position: product, type, address, registration server, user count, five dates, an
 * option string and four credit strings. Each step writes straight into the passed license, so a
 * failure part way leaves the earlier fields filled and the later ones at their previous values.
 * Options are replaced on every call, while the credit lists are appended to.
 */
using DRAROTIA.Core.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace DRAROTIA.Core.Models
{
    public class IDOLicense
    {
        public int id { get; set; }
        public string commissionName { get; set; }
        public string serialNumber { get; set; }
        public string physicalAddr { get; set; }
        public string regServer { get; set; }
        public string regKey { get; set; }
        public int customerid { get; set; }
        public string customername { get; set; }
        public SoftwareType type { get; set; }
        public SoftwareProduct product { get; set; }
        public string ipAddr { get; set; }
        public DateTime? regDate { get; set; }
        public DateTime? regDeleteDate { get; set; }
        public DateTime? reactivationDeadline { get; set; }
        public DateTime? validFrom { get; set; }
        public DateTime? validTo { get; set; }
        public int maxUsers { get; set; }
        public List<LicenseOption> options { get; set; }
        public List<PictureCredit> credits { get; set; }
        public List<PictureCredit> onlinePictureCredits { get; set; }
        public List<PictureCredit> walletCredits { get; set; }
        public List<PictureCredit> idServiceCredits { get; set; }
        public bool isActive { get; set; }
        public string softwareVersion { get; set; }

        /// <summary>
        /// Defaults give an active single-user license with empty text fields, no dates, and empty
        /// option and credit lists, so BuildLicense can append without null checks.
        /// </summary>
        public IDOLicense()
        {
            id = 0;
            commissionName = "";
            serialNumber = "";
            physicalAddr = "";
            regKey = "";
            regServer = "";
            customerid = 0;
            customername = "";
            type = SoftwareType.Basic_MSAccess;
            product = SoftwareProduct.IDOffice_Sky;
            ipAddr = "";
            maxUsers = 1;
            regDate = null;
            regDeleteDate = null;
            reactivationDeadline = null;
            validFrom = null;
            validTo = null;

            options = new List<LicenseOption>();
            credits = new List<PictureCredit>();
            onlinePictureCredits = new List<PictureCredit>();
            walletCredits = new List<PictureCredit>();
            idServiceCredits = new List<PictureCredit>();

            isActive = true;
            softwareVersion = "-";
        }

        /// <summary>
        /// The license must already exist, since its fields and lists are written in place.
        /// decryptedKey must not be null, because the Split runs before the try.
        /// </summary>
        public static void BuildLicense(ref IDOLicense license, string decryptedKey)
        {
            //Parse License String
            string[] licenseOptions = decryptedKey.Split('#');

            // Any exception that no inner handler catches, such as a key with fewer than ten '#'
            // fields or a non-numeric product, type or user count, lands in the outer catch and
            // silently ends parsing.
            try
            {
                // String that represents the date format used in license
                string[] formats = {
                    "d.M.yyyy",
                    "dd.MM.yyyy",
                    "d.M.yyyy H:mm:ss",
                    "dd.MM.yyyy HH:mm:ss",
                    "M/d/yyyy",
                    "MM/dd/yyyy",
                    "M/d/yyyy h:mm:ss tt",
                    "MM/dd/yyyy hh:mm:ss tt",
                    "yyyy-MM-dd",
                    "yyyy-MM-dd HH:mm:ss"
                };

                // The enum casts do not check the number, so an unknown product or type value is
                // stored as is.
                license.product = (SoftwareProduct)Convert.ToInt32(licenseOptions[0]);
                license.type = (SoftwareType)Convert.ToInt32(licenseOptions[1]);

                license.physicalAddr = licenseOptions[2];
                license.regServer = licenseOptions[3];
                license.maxUsers = Convert.ToInt32(licenseOptions[4]);

                DateTime temp;
                // Dates are parsed with the invariant culture against the formats above; text that
                // matches none of them leaves regDate unchanged instead of clearing it.
                if (DateTime.TryParseExact(licenseOptions[5], formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp))
                {
                    license.regDate = temp;
                }


                // For the optional dates, an empty field explicitly sets null, while unparseable
                // text keeps the old value.
                if (String.IsNullOrEmpty(licenseOptions[6])) license.regDeleteDate = null;
                else if (DateTime.TryParseExact(licenseOptions[6], formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp))
                {
                    license.regDeleteDate = temp;
                }

                if (String.IsNullOrEmpty(licenseOptions[7])) license.reactivationDeadline = null;
                else if (DateTime.TryParseExact(licenseOptions[7], formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp))
                {
                    license.reactivationDeadline = temp;
                }

                if (String.IsNullOrEmpty(licenseOptions[8])) license.validFrom = null;
                else if (DateTime.TryParseExact(licenseOptions[8], formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp))
                {
                    license.validFrom = temp;
                }

                if (String.IsNullOrEmpty(licenseOptions[9])) license.validTo = null;
                else if (DateTime.TryParseExact(licenseOptions[9], formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp))
                {
                    license.validTo = temp;
                }

                // The option list is replaced on each call, unlike the credit lists below, which
                // are only added to.
                license.options = new List<LicenseOption>();

                // Read the option string
                string optionsStr = "";
                // Fields 10 to 14 are optional. Indexing past the end of the array throws and
                // leaves the string empty, so shorter keys still parse.
                try
                {
                    optionsStr = licenseOptions[10];
                }
                catch (Exception)
                {
                    // Option string doesn't exist
                }

                if (!String.IsNullOrEmpty(optionsStr))
                {
                    // Check if new option string is used (delimiter '-')
                    if (optionsStr.Contains("-"))
                    {
                        // New format: each '-' separated token is a one-character active flag
                        // followed by the option id. For example, "112-05" gives option 12 active
                        // and option 5 inactive.
                        String[] options = optionsStr.Split('-');
                        foreach (String option in options)
                        {
                            try
                            {
                                // A one-character token, or an empty one from a doubled or
                                // trailing '-', fails in Substring or Convert and is skipped by
                                // the inner catch.
                                bool isActive = option.Substring(0, 1).Equals("1") ? true : false;
                                int optionId = Convert.ToInt32(option.Substring(1, option.Length - 1));

                                var opt = new LicenseOption();
                                opt.option = (DRAROTIA_Option)optionId;
                                opt.isActive = isActive;

                                license.options.Add(opt);
                            }
                            catch (Exception) { }
                        }
                    }
                    else
                    {
                        // Fallback in case of old option string
                        for (int i = 0; i < optionsStr.Length; i++)
                        {
                            // Old format: the character position is the option id and '1' marks it
                            // active. For example, "101" yields options 0 and 2 active and option
                            // 1 inactive; any other character counts as inactive.
                            LicenseOption option = new LicenseOption();
                            option.option = (DRAROTIA_Option)i;
                            option.isActive = optionsStr.Substring(i, 1).Equals("1") ? true : false;

                            license.options.Add(option);
                        }
                    }
                }
                else
                {
                    // Fallback incase of missing option string
                    foreach (DRAROTIA_Option option in Enum.GetValues(typeof(DRAROTIA_Option)))
                    {
                        // Without an option string, every value of the enum is listed as inactive.
                        var opt = new LicenseOption();
                        opt.option = option;
                        opt.isActive = false;

                        license.options.Add(opt);
                    }
                }

                string picStr = "";
                try
                {
                    picStr = licenseOptions[11];
                }
                catch (Exception)
                {

                }

                if (!String.IsNullOrEmpty(picStr))
                {
                    // Picture credits may be negative, but splitting on '-' also consumes the
                    // minus sign, so "5--3" splits into "5", "" and "3". The empty token fails to
                    // convert and sets invalidRepaired, and the next number is negated, giving
                    // credits 5 and -3. A leading "-4" likewise becomes "" and "4" and yields -4.
                    String[] pictures = picStr.Split('-');
                    bool invalidRepaired = false;

                    foreach (String pic in pictures)
                    {
                        try
                        {
                            int amount = Convert.ToInt32(pic);
                            if (invalidRepaired) //this means the last strtoint exception was due to a minus sign
                            {
                                amount *= -1;
                                invalidRepaired = false;
                            }

                            var picCrd = new PictureCredit();
                            picCrd.credits = amount;
                            // Each token adds a new entry, and credits from an earlier call on the
                            // same license are kept.
                            license.credits.Add(picCrd);
                        }
                        catch (Exception)
                        {
                            // Any failed token sets the flag, not only an empty one, so a
                            // non-numeric token also negates the number after it.
                            invalidRepaired = true;
                        }
                    }
                }

                string LOpicStr = "";
                try
                {
                    LOpicStr = licenseOptions[12];
                }
                catch (Exception) { }

                // Online picture, wallet and ID service credits use plain parsing: empty or
                // non-numeric tokens are skipped and no sign handling applies, so "5--3" yields 5
                // and 3.
                if (!String.IsNullOrEmpty(LOpicStr))
                {
                    foreach (String pic in LOpicStr.Split('-'))
                    {
                        try
                        {
                            var objPic = new PictureCredit();
                            objPic.credits = Convert.ToInt32(pic);
                            license.onlinePictureCredits.Add(objPic);
                        }
                        catch (Exception) { }

                    }
                }

                string walletStr = "";
                try
                {
                    walletStr = licenseOptions[13];
                }
                catch (Exception) { }

                if (!String.IsNullOrEmpty(walletStr))
                {
                    foreach (String pic in walletStr.Split('-'))
                    {
                        try
                        {
                            var objPic = new PictureCredit();
                            objPic.credits = Convert.ToInt32(pic);
                            license.walletCredits.Add(objPic);
                        }
                        catch (Exception) { }

                    }
                }

                string idStr = "";
                try
                {
                    idStr = licenseOptions[14];
                }
                catch (Exception) { }

                if (!String.IsNullOrEmpty(idStr))
                {
                    foreach (String pic in idStr.Split('-'))
                    {
                        try
                        {
                            var objPic = new PictureCredit();
                            objPic.credits = Convert.ToInt32(pic);
                            license.idServiceCredits.Add(objPic);
                        }
                        catch (Exception) { }

                    }
                }
            }
            catch (Exception)
            {
                // Error parsing license string, for now do nothing
            }
        }


    }
}
