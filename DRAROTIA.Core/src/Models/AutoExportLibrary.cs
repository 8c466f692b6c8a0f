/*
 * Holds the data for automatic exports: a shared table name, per-record export entries with new
 * and old column values, and an ExportStatus that records success per export target. Each
 * ExportEntry owns one ExportStatus, whose file, image and mail lists are indexed by export
 * number, while the database result is a single flag. GetStatus and SetStatus pick the target by
 * ExportType and absorb indexing errors, so callers must size the lists before recording results.
 */
using System;
using System.Collections.Generic;

using System.Numerics;

namespace DRAROTIA.Core.Models
{
    public static class AutoExportLibrary
    {
        public static string autoExportTable = "ID_AutoExport";
    }

    /// <summary>
    /// Success flags per export target. The three lists start empty, and SetStatus only changes
    /// indexes that already exist, so a caller must Add one entry per configured export first.
    /// </summary>
    public class ExportStatus
    {
        public List<bool> FileExports { get; set; }
        public List<bool> ImgExports { get; set; }
        public List<bool> MailExports { get; set; }
        public bool DatabaseExport { get; set; }

        public ExportStatus()
        {
            FileExports = new List<bool>();
            ImgExports = new List<bool>();
            MailExports = new List<bool>();
        }

        /// <summary>
        /// Method for getting the export status of a specific export.
        /// </summary>
        /// <param name="exportNum">Export number</param>
        /// <param name="type">Export type</param>
        /// <returns>True if the export was successful; false otherwise</returns>
        public bool GetStatus(int exportNum, ExportType type)
        {
            // An index outside the list, whether negative or past the end, throws
            // ArgumentOutOfRangeException, and the catch turns that into false. For example, with
            // two file entries, exportNum 2 reads as false.
            try
            {
                switch (type)
                {
                    case ExportType.FILE:
                        return FileExports[exportNum];
                    case ExportType.IMG:
                        return ImgExports[exportNum];
                    case ExportType.MAIL:
                        return MailExports[exportNum];
                    // The database result is one flag, so exportNum is ignored for this type.
                    case ExportType.DATABASE:
                        return DatabaseExport;
                }
            }
            catch (Exception)
            {
                return false;
            }

            // Reached for an ExportType value that has no case above; such a value also reads as
            // not successful.
            return false;
        }

        /// <summary>
        /// Method for setting the export status of a specific export.
        /// </summary>
        /// <param name="exportNum">Export number</param>
        /// <param name="type">Export type</param>
        /// <param name="status">Export status (true if export was successful; false otherwise)</param>
        public void SetStatus(int exportNum, ExportType type, bool status)
        {
            // Writes never grow the lists. An out-of-range exportNum is swallowed by the empty
            // catch and leaves every status unchanged.
            try
            {
                switch (type)
                {
                    case ExportType.FILE:
                        FileExports[exportNum] = status;
                        break;
                    case ExportType.IMG:
                        ImgExports[exportNum] = status;
                        break;
                    case ExportType.MAIL:
                        MailExports[exportNum] = status;
                        break;
                    case ExportType.DATABASE:
                        DatabaseExport = status;
                        break;
                }
            }
            catch (Exception)
            {

            }
        }
    }

    /// <summary>
    /// A column name paired with its value; the name starts empty and the value null.
    /// </summary>
    public class ExportColumn
    {
        public string columnName { get; set; }
        public object value { get; set; }

        public ExportColumn()
        {
            columnName = "";
            value = null;
        }
    }


    /// <summary>
    /// One record to export, identified by a BigInteger id, with its action, card type, mapping,
    /// new and old column values, and a status object created fresh for each entry.
    /// </summary>
    public class ExportEntry
    {
        public BigInteger id { get; set; }
        public ExportAction action { get; set; }
        public int cardtype { get; set; }
        public int mappingID { get; set; }

        public List<ExportColumn> newValues = new List<ExportColumn>();
        public List<ExportColumn> oldValues = new List<ExportColumn>();
        public ExportStatus exportStatus;

        public ExportEntry()
        {
            newValues = new List<ExportColumn>();
            oldValues = new List<ExportColumn>();
            exportStatus = new ExportStatus();
        }
    }
}
