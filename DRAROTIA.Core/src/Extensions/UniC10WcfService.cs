/*
 * Reads and writes a MySQL database for a card coding program: user logins, customers and their
 * commissions with the latest commission version, coding batches with their combi card batches and
 * coded cards, production batches and boom sheets. Each database method opens its own connection
 * from the static connection string, runs all its statements through one command inside one
 * transaction, then commits or rolls back and closes. No state is shared between calls apart from
 * that string, which SetUniC10Connection replaces for every later call. SaveCardToProtocol writes
 * cards against a coding batch made by CreateNewProtocol, and the protocol and export readers read
 * them back. Text values pass through EscStr, and card dates are kept as OLE Automation numbers.
 */
using DRAROTIA.Core.Models;

using DRAROTIA.Core.UniC10_Plugin_CRC;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Linq;
using System.Globalization;
using DRAROTIA.Core.Transponders;


namespace DRAROTIA.Core.Extensions
{
    /// <summary>
    /// Implements IUniC10WcfService directly on the database and holds no instance state, only the
    /// static connection string. Any number of instances therefore all use the same target
    /// database.
    /// </summary>
    public class UniC10WcfService : IUniC10WcfService
    {
        /// <summary>
        /// the connection string used in the other methods: the appSetting UniC10Connection
        /// of the program's .config file until SetUniC10Connection sets it
        /// </summary>
        private static string UniC10ConnectionString = ConfigurationManager.AppSettings["UniC10Connection"];

        /// <summary>
        /// Transponder lookups are passed straight to TranspondersLib. The commission readers below
        /// call the same library to turn a customer's TRANSPONDERID into the transType name they
        /// set on commissions.
        /// </summary>
        public int GetTransponderId (string TransponderName)
        {
            return TranspondersLib.GetTransponderId (TransponderName);
        }

        public string GetTransponderName (int TransponderIndex)
        {
            return TranspondersLib.GetTransponderName (TransponderIndex);
        }

        /// <summary>
        /// Returns whatever list TranspondersLib gives; nothing is read from the database here.
        /// </summary>
        public List<string> GetTransponderNames ()
        {
            return TranspondersLib.GetTransponderNames ();
        }

        /// <summary>
        /// sets the server address, port, username and password for the database connection
        /// used in the other methods of this class
        /// </summary>
        public void SetUniC10Connection(string server, string port, string user, string password)
        {
            // The builder joins the parts into one connection string. The database name is fixed,
            // so only host, port and credentials can change, and the port is passed on as the
            // string given.
            var builder = new MySqlConnectionStringBuilder();
            builder.Server = server;
            builder["Port"] = port;
            builder.Database = "unic10";
            builder.UserID = user;
            builder.Password = password;
            // Assigning the static field changes the target for every instance and for every later
            // call on any of them.
            UniC10ConnectionString = builder.ConnectionString;
        }

        /// <summary>
        /// checks if the given user exists and returns the user
        /// </summary>
        /// <param name="name">user name as string</param>
        /// <returns>null if the user is not part of the database or the user is not active</returns>
        public UniC10User GetUser(string name)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            // The name is cut to 50 characters and escaped by EscStr before it goes between the
            // quotes. Only rows with ACTIVE = 1 match, so a deactivated login is reported the same
            // way as an unknown one.
            command.CommandText = "SELECT USERID, LOGNAME, ROLEID, USERPW FROM USER WHERE " + "LOGNAME ='" + EscStr(name, 50) + "' AND ACTIVE = 1";
            MySqlDataReader read = command.ExecuteReader();
            UniC10User user = new UniC10User();
            // Only the first row is used; the break leaves any further rows with the same LOGNAME
            // unread, and Close discards them.
            while (read.Read())
            {
                user.userID = read.GetUInt16("userid");
                user.logname = read.GetString("logname");
                user.roleID = read.GetUInt16("roleid");
                // storedPw is the USERPW column as stored; no comparison against any password is
                // made here.
                user.storedPw = read.GetString("userpw");
                    break;
            }
            read.Close();
            transaction.Commit();
            connection.Close();
            // Null is returned whenever userID is still 0 after the loop, so an account stored
            // with USERID 0 is reported as missing as well.
            if (user.userID == 0)
            {
                return null;
            }
            return user;
        }

        /// <summary>
        /// gets a list of the active user logins to use for identifying the user in other parts of the code
        /// </summary>
        /// <returns>The list of user logins</returns>
        public List<string> GetUserNames()
        {
            List<string> userNames = new List<string>();
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            // Returns the login names of all active users in the server's order, since the query
            // has no ORDER BY. The list is empty when no user is active.
            command.CommandText = "SELECT LOGNAME FROM USER WHERE ACTIVE = 1";
            MySqlDataReader read = command.ExecuteReader();

            while (read.Read())
            {
                userNames.Add(read.GetString("logname"));
            }

            read.Close();
            transaction.Commit();
            connection.Close();

            return userNames;
        }

        /// <summary>
        /// gets the commission from the database based on the commission ID
        /// it also gets the id of the latest commission version and the transponder type of the customer
        /// </summary>
        /// <param name="commissionID">the commission identifier</param>
        /// <param name="customerID">the customerID the commission is assigned to</param>
        /// <param name="customerName">the customername the commission is assigned to</param>
        /// <returns>a commission with the latest commission version id</returns>
        public UniC10Commission GetCommission(uint commissionID, uint customerID, string customerName)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //return the commission information
            command.CommandText = "SELECT COMMISSIONID, NAME, STATE, COMMISSIONLINKID, LASERLAYOUTFRONT, LASERLAYOUTBACK" + " FROM COMMISSION" + " WHERE COMMISSIONID=" + (int)commissionID + " AND ACTIVE IS NOT NULL";
            UniC10Commission commission = new UniC10Commission();
            MySqlDataReader read = command.ExecuteReader();
            if (read.Read())
            {
                commission.commissionID = read.GetUInt32("commissionid");
                commission.name = read.GetString("name");
                commission.commissionState = read.GetUInt32("state");
                // COMMISSIONLINKID is read through GetValue(3).ToString(), so a NULL link becomes
                // the empty string (DBNull converts to ""). GetCommissions treats that empty
                // string as "not linked".
                commission.commissionLink = read.GetValue(3).ToString();
                // customerID and customerName are not read from the row but copied from the
                // arguments, so the caller must pass the customer the commission really belongs
                // to.
                commission.customerID = customerID;
                commission.customerName = customerName;
                // Layout columns are optional; when they are NULL, the layout fields keep their
                // defaults.
                if (!read.IsDBNull(4))
                {
                    commission.LaserLayoutFront = read.GetString("LASERLAYOUTFRONT");
                }
                if (!read.IsDBNull(5))
                {
                    commission.LaserLayoutBack = read.GetString("LASERLAYOUTBACK");
                }
            }
            read.Close();
            //return the latest commissionversion information
            command.CommandText = "SELECT COMMISSIONVERSIONID" + " FROM COMMISSIONVERSION" +
                                  " WHERE COMMISSIONID =" + commission.commissionID +
                                  " ORDER BY VERSION DESC";
            // Rows come newest first by VERSION, so reading one row gives the latest version. Only
            // its id is filled in, unlike GetCommissions, which also loads the XML, and a
            // commission without any version row gets no commissionVersion.
            read = command.ExecuteReader();
            if (read.Read())
            {
                CommissionVersion commissionVersion = new CommissionVersion();
                commissionVersion.commissionVersionID = read.GetUInt32("commissionversionid");
                commission.commissionVersion = commissionVersion;
            }
            read.Close();

            command.CommandText = string.Format("SELECT TRANSPONDERID FROM CUSTOMER WHERE CUSTOMERID={0}",
                customerID);
            // transponderId stays 0 when the customer row is missing, and that 0 is passed to
            // GetTransponderName as it is.
            int transponderId = 0;
            read = command.ExecuteReader();
            if (read.Read())
            {
                transponderId = read.GetInt32(0);
            }
            read.Close();
            // transType comes from the customer given as an argument, not from the commission's
            // own CUSTOMERID column.
            commission.transType = DRAROTIA.Core.Transponders.TranspondersLib.GetTransponderName(transponderId);

            transaction.Commit();
            connection.Close();
            return commission;
        }

        /// <summary>
        /// gets a commission by id and also gets the latest associated commission version
        /// </summary>
        /// <param name="commissionID">the commission id</param>
        /// <returns>a commission object with latest commission version</returns>
        public UniC10Commission GetCommissionWithLatestCommissionVersion(uint commissionID)
        {
            // The request has an empty link, so GetCommissions takes its single-id branch. That
            // query has no ACTIVE filter, so inactive commissions are found too.
            UniC10Commission commissionReq = new UniC10Commission();
            commissionReq.commissionLink = "";
            commissionReq.commissionID = commissionID;
            // Only the first entry is taken. When no COMMISSION row has this id, the list is empty
            // and the indexer throws ArgumentOutOfRangeException.
            return GetCommissions(commissionReq)[0];
        }

        /// <summary>
        /// gets customers from the database based on the transponder ID
        /// </summary>
        /// <param name="transponderID">the transponder ID</param>
        /// <returns>a list of customers</returns>
        public List<UniC10Customer> GetCustomers(int transponderID)
        {
            // The name is looked up once and set on every commission of every returned customer,
            // because all of them share this TRANSPONDERID.
            string transponderName = DRAROTIA.Core.Transponders.TranspondersLib.GetTransponderName(transponderID);
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //get the customers for this transponder based on transpondertype
            command.CommandText = string.Format("SELECT CUSTOMERID, NAME, ACTIVE FROM CUSTOMER WHERE TRANSPONDERID={0}", transponderID) +
                                  " AND ACTIVE IS NOT NULL ORDER BY NAME ASC";
            // Only customers whose ACTIVE is not NULL are returned, sorted by name.
            MySqlDataReader read = command.ExecuteReader();


            List<UniC10Customer> customers = new List<UniC10Customer>();

            while (read.Read())
            {
                UniC10Customer customer = new UniC10Customer();
                customer.customerID = read.GetUInt32("customerid");
                customer.name = read.GetString("name");
                customer.commissions = new List<UniC10Commission>();
                customers.Add(customer);
            }
            read.Close();

            // Commissions are loaded in a second pass, one query per customer. The first reader
            // must be closed before the command can run another statement on the same connection,
            // because a MySQL connection allows only one open reader at a time.
            foreach (UniC10Customer c in customers)
            {
                //get the commissions assigned to this customer
                command.CommandText = "SELECT COMMISSIONID, NAME, STATE, COMMISSIONLINKID, LASERLAYOUTFRONT, LASERLAYOUTBACK"
                                      + " FROM COMMISSION"
                                      + " WHERE CUSTOMERID=" +
                                      (int)c.customerID + " AND ACTIVE IS NOT NULL ORDER BY NAME ASC";
                read = command.ExecuteReader();
                while (read.Read())
                {
                    UniC10Commission commission = new UniC10Commission();
                    commission.commissionID = read.GetUInt32("commissionid");
                    commission.name = read.GetString("name");
                    commission.commissionState = read.GetUInt32("state");
                    // As in GetCommission, a NULL link id becomes an empty string here.
                    commission.commissionLink = read.GetValue(3).ToString();
                    commission.customerID = c.customerID;
                    commission.customerName = c.name;
                    if (!read.IsDBNull(4))
                    {
                        commission.LaserLayoutFront = read.GetString("LASERLAYOUTFRONT");
                    }
                    if (!read.IsDBNull(5))
                    {
                        commission.LaserLayoutBack = read.GetString("LASERLAYOUTBACK");
                    }

                    commission.transType = transponderName;

                    c.commissions.Add(commission);
                }
                read.Close();
            }

            transaction.Commit();
            connection.Close();

            return customers;
        }

        /// <summary>
        /// saves the cards to the protocol
        /// </summary>
        /// <param name="protocolCards">the coded cards - including the used commissionversionid, uid etc</param>
        /// <param name="codingBatchID">the codingbatch the cards were written for</param>
        /// <param name="codedByUser">the logged in userid</param>
        /// <param name="programVersion">the version of the coding program</param>
        /// <param name="readerName">the reader name used when a card has none</param>
        /// <param name="restartReason">the restart reason</param>
        /// <param name="protocolRow">the stored protocol rows are returned in this argument</param>
        /// <param name="errorCode">0 on success, 1 if the commissions do not match the coding batch, 2 if the card id numbers differ</param>
        /// <returns></returns>
        public bool SaveCardToProtocol(List<ProtocolCard> protocolCards, uint codingBatchID, ushort codedByUser, string programVersion, string readerName, string restartReason, out List<ProtocolRow> protocolRow, out int errorCode)
        {
             // protocolRow is assigned first, so it is an empty list on every early return. It
             // only receives rows when the whole save reaches the commit.
             protocolRow = new List<ProtocolRow>();
            //remove leading zeros from the card id numbers
            for (int i = 0; i < protocolCards.Count; i++)
            {
                for (int j = 0; j < protocolCards[i].userInputs.Count; j++)
                {
                    // Only CardIDNumber inputs are normalised: "000123" becomes "123" and "0000"
                    // becomes the empty string. The trimmed value is both compared below and
                    // stored in USERINPUT.
                    if (protocolCards[i].userInputs[j].fieldType == UserInputFieldTypeEnum.CardIDNumber)
                    {
                        string oldValue = protocolCards[i].userInputs[j].value;
                        oldValue = oldValue.TrimStart('0');
                        // The entry is copied to a local, changed and written back into the list.
                        // This keeps the change even when UserInput is a value type, whose copy
                        // would otherwise be lost.
                        UserInput userInput = protocolCards[i].userInputs[j];
                        userInput.value = oldValue;
                        protocolCards[i].userInputs[j] = userInput;
                    }
                }
            }
            //if the card id numbers are not the same in the commissions, return an error (2)
            string userInputNum = null;
            // All CardIDNumber inputs of all cards must carry one and the same value: "123" and
            // "123" pass, while "123" and "124" return error 2. This check runs before any
            // connection is opened, so nothing is written, and cards without such an input are not
            // checked.
            foreach (ProtocolCard tempProtocolCard in protocolCards)
            {
                foreach (UserInput ui in tempProtocolCard.userInputs.Where(ui =>
                    ui.fieldType == UserInputFieldTypeEnum.CardIDNumber))
                {
                    if (userInputNum != null)
                    {
                        if (userInputNum != ui.value)
                        {
                            errorCode = 2;
                            return false;
                        }
                    }

                    userInputNum = ui.value;
                }
            }

            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //the id of the combicardbatch in the same order as the given commissionversions
            command.CommandText = string.Format(
                                      "select combicardbatchid, commissionid from combicardbatch, commissionversion where codingbatchid={0} and ",
                                      codingBatchID) +
                                  "commissionversion.commissionversionid=combicardbatch.commissionversionid order by combicardbatchid asc";
            // The combi card batches of the coding batch come in ascending id order, each with its
            // commission id. Index i of both lists is paired with protocolCards[i], so the caller
            // must pass the cards in that same order.
            MySqlDataReader read = command.ExecuteReader();
            List<uint> combiCardBatchIDs = new List<uint>();
            List<uint> commissionIDs = new List<uint>();
            while (read.Read())
            {
                combiCardBatchIDs.Add(read.GetUInt32("combicardbatchid"));
                commissionIDs.Add(read.GetUInt32("commissionid"));
            }
            read.Close();

            // A card count that differs from the number of combi card batches gives error 1. The
            // transaction is rolled back and the connection closed before anything has been
            // inserted.
            if (commissionIDs.Count != protocolCards.Count)
            {
                transaction.Rollback();
                connection.Close();
                errorCode = 1;
                return false;
            }

            // Each card's commission version must belong to the commission at the same position.
            // With batches for commissions [4, 9], a first card whose version belongs to 9 fails
            // with error 1, and so does a version id with no row.
            for (int i = 0; i < protocolCards.Count; i++)
            {
                command.CommandText = string.Format("select commissionid from commissionversion where commissionversionid={0}",
                    protocolCards[i].commissionVersionID);
                read = command.ExecuteReader();
                if (!read.Read() || read.GetUInt32("commissionid") != commissionIDs[i])
                {
                    read.Close();
                    transaction.Rollback();
                    connection.Close();
                    errorCode = 1;
                    return false;
                }
                read.Close();
            }

            //create a card group if needed
            bool hasCardGroup;
            long cardGroup;
            // A single card is stored without a group (CARDGROUPID NULL). Two or more cards share
            // one new CARDGROUP id, which the protocol readers and the export later use to line up
            // cards across combi card batches.
            if (protocolCards.Count == 1)
            {
                hasCardGroup = false;
                cardGroup = 0;
            }
            else
            {
                hasCardGroup = true;
                // The CARDGROUP insert has no columns of its own; it only creates a new
                // auto-increment id, read back through LastInsertedId.
                command.CommandText = "INSERT INTO CARDGROUP () VALUES ()";
                command.ExecuteNonQuery();
                cardGroup = command.LastInsertedId;
            }

            //get date
            command.CommandText = "SELECT Now()";
            // The time comes from the database server, so the same value goes into CREATEDDATE of
            // every card in this call and into ProtocolRow.createdDate. The local clock is used
            // only if the query returns no row.
            read = command.ExecuteReader();
            DateTime now;
            if (read.Read())
            {
                now = read.GetDateTime(0);
            }
            else
            {
                now = DateTime.Now;
            }
            read.Close();
            //insert into protocol
            for (int i = 0; i < protocolCards.Count; i++)
            {
                string chipType;
                //check if value is between 0 and 255
                if (protocolCards[i].chipTypeID >=0 && protocolCards[i].chipTypeID <=255)
                {
                    chipType = Convert.ToString(protocolCards[i].chipTypeID);
                }
                else{
                    chipType = "NULL";
                }
                string chipVersion;
                if (protocolCards[i].chipVersionID >=0 && protocolCards[i].chipVersionID <=255)
                {
                    chipVersion = Convert.ToString(protocolCards[i].chipVersionID);
                }
                else{
                    chipVersion = "NULL";
                }
                string LinkedCardGroup;
                if (hasCardGroup)
                {
                    // All cards of this call get the same group id; LinkedCardGroup stays the
                    // literal NULL for a lone card.
                    LinkedCardGroup = Convert.ToString(cardGroup);
                }
                else{
                    LinkedCardGroup = "NULL";
                }

                string uid = protocolCards[i].UID;
                string readerNameString = "";
                // The card's own reader name wins; the readerName argument is used only when the
                // card's name is null or empty.
                if (string.IsNullOrEmpty(protocolCards[i].readerName))
                {
                    readerNameString = readerName;
                }
                else
                {
                    readerNameString = protocolCards[i].readerName;
                }

                // CREATEDDATE is stored as an OLE Automation number formatted with the invariant
                // culture, so the decimal separator is a point whatever the machine's locale, and
                // the readers turn it back with DateTime.FromOADate. EscStr cuts the text columns
                // to 120 characters for SHORTDESC, 20 for the program version, 50 for the reader
                // name and 100 for the restart reason. The UID is escaped but not cut.
                command.CommandText = "INSERT INTO CARD (COMBICARDBATCHID, CARDGROUPID, CREATEDDATE, CODEDBYUSER, CARDUID, RESULT, SHORTDESC, PROGVERSION, READERNAME, RESTARTREASON, COMMISSIONVERSIONID, CHIPTYPE, CHIPVERSION) VALUES (" + string.Format("{0}, {1} , {2}, {3}, ", combiCardBatchIDs[i], LinkedCardGroup, now.ToOADate().ToString(CultureInfo.InvariantCulture), codedByUser) + string.Format("'{0}', {1}, '{2}', '{3}', ", MySqlHelper.EscapeString(uid ?? ""), protocolCards[i].codingResult, EscStr(protocolCards[i].shortDesc, 120),
                                          EscStr(programVersion, 20)) + string.Format("'{0}', '{1}', {2}, {3}, {4})", EscStr(readerNameString, 50), EscStr(restartReason, 100), protocolCards[i].commissionVersionID, chipType, chipVersion);
                command.ExecuteNonQuery();
                // The new CARD id keys the layout, user input and coding process rows that follow,
                // and it is returned as cardId.
                long cardID = command.LastInsertedId;

                // A CARDLASERLAYOUT row is written only when at least one side has a layout. A
                // missing side is stored as an empty string, because EscStr turns null into "".
                if (!string.IsNullOrEmpty(protocolCards[i].layoutFront) || !string.IsNullOrEmpty(protocolCards[i].layoutBack))
                {
                    command.CommandText = "INSERT INTO CARDLASERLAYOUT (CARDID, LASERLAYOUTFRONT, LASERLAYOUTBACK) VALUES (" + $"{cardID}, " + $"'{EscStr(protocolCards[i].layoutFront, 260)}', " + $"'{EscStr(protocolCards[i].layoutBack, 260)}'" + ")";
                    command.ExecuteNonQuery();
                }

                // Every user input of the card is stored, including the trimmed card id number.
                // Field type and source are written as their integer enum values.
                foreach (var ui in protocolCards[i].userInputs)
                {
                    command.CommandText = "INSERT INTO USERINPUT " +
                                          "(CARDID, INPUTFIELDTYPE, INPUTSOURCE, INPUTFIELDNAME, " +
                                          string.Format("INPUTVALUE) VALUES ({0}, {1}, {2}, '{3}', ", cardID,
                                              (int)ui.fieldType, (int)ui.source, EscStr(ui.fieldName, 100)) +
                                          "'" + EscStr(ui.value, 100) + "')";
                    command.ExecuteNonQuery();
                }

                DateTime startTime;
                DateTime endTime;
                DateTime invalidTime = new DateTime();
                // A start or end time whose date is 1 January of year 1, the date of
                // default(DateTime), counts as not set and is replaced by the server time. Only
                // the date part is compared, so any time on that day also counts as unset.
                if (protocolCards[i].startTime.Date == invalidTime.Date)
                {
                    startTime = now;
                }
                else
                {
                    startTime = protocolCards[i].startTime;
                }

                if (protocolCards[i].endTime.Date == invalidTime.Date)
                {
                    endTime = now;
                }
                else
                {
                    endTime = protocolCards[i].endTime;
                }

                // Each card gets one coding process row with the fixed name LIGHT_PROTOCOL. Here
                // SHORTDESC may be 200 characters long, not 120 as in CARD.
                command.CommandText = "INSERT INTO CODINGPROCESS " +
                                      "(CARDID, NAME, RESULT, STARTTIME, ENDTIME, " +
                                      string.Format(
                                          "ERRORMESSAGE) VALUES ({0}, 'LIGHT_PROTOCOL', {1}, ", cardID,
                                          protocolCards[i].codingResult) +
                                          startTime.ToOADate().ToString(CultureInfo.InvariantCulture) + ", " + endTime.ToOADate().ToString(CultureInfo.InvariantCulture) + ", '" + EscStr(protocolCards[i].shortDesc, 200)
                                      + "')";
                command.ExecuteNonQuery();

                // The returned row carries the values that were written, together with the new
                // card id.
                ProtocolRow temp = new ProtocolRow();
                temp.UID = uid;
                temp.createdDate = now;
                temp.codingResult = protocolCards[i].codingResult;
                temp.codingError = protocolCards[i].shortDesc;
                temp.chipType = chipType ?? "";
                temp.chipVersion = chipVersion ?? "";
                temp.cardId = (ulong)cardID;
                protocolRow.Add(temp);
            }

            // Nothing from this call is committed unless every insert above succeeded.
            transaction.Commit();
            connection.Close();
            errorCode = 0;
            return true;
        }

      /// <summary>
      /// Cuts the value to maxLength characters before escaping, so the limit counts the original
      /// text and not the backslashes escaping adds: ("ab'cd", 3) gives "ab'", escaped to ab\'. A
      /// null value becomes the empty string, so callers always get a string to put between quotes.
      /// </summary>
      private string EscStr(string value, int maxLength)
      {
         if (value == null)
         {
            return "";
         }
         return MySqlHelper.EscapeString(value.Substring(0, Math.Min(value.Length, maxLength)));
      }

      /// <summary>
      /// gets the commissions that match the given link ID or if no link ID is set the commission belonging to this ID
      /// assigns all fields for the commission including the xml - if available
      /// </summary>
      /// <param name="commission"></param>
      /// <returns></returns>
      public List<UniC10Commission> GetCommissions(UniC10Commission commission)
        {
            List<UniC10Commission> commissions = new List<UniC10Commission>();

            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //get the commissions
            string commissionCommand;
            // An empty link selects exactly one commission by id, with no ACTIVE filter. Otherwise
            // the query returns all active commissions that share the link id, in LINKSORTINDEX
            // order, and the request's own id is ignored.
            if (string.IsNullOrEmpty(commission.commissionLink))
            {
                commissionCommand = "SELECT COMMISSIONID, CUSTOMERID, NAME, STATE, COMMISSIONLINKID, LASERLAYOUTFRONT, LASERLAYOUTBACK" +
                                    " FROM COMMISSION" +
                                    " WHERE COMMISSIONID=" + commission.commissionID;
            }
            else
            {
                commissionCommand =
                    "SELECT COMMISSIONID, CUSTOMERID, NAME, STATE, COMMISSIONLINKID, LASERLAYOUTFRONT, LASERLAYOUTBACK" +
                    " FROM COMMISSION" +
                    " WHERE COMMISSIONLINKID='" + EscStr(commission.commissionLink, 50) +
                    "' AND ACTIVE IS NOT NULL ORDER BY LINKSORTINDEX ASC";
            }

            command.CommandText = commissionCommand;

            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                UniC10Commission tempCommission = new UniC10Commission();
                tempCommission.commissionID = read.GetUInt32("commissionid");
                tempCommission.customerID = read.GetUInt32("customerid");
                tempCommission.name = read.GetString("name");
                tempCommission.commissionState = read.GetUInt32("state");
                // The link id sits at position 4 here because CUSTOMERID is an extra column, and a
                // NULL link again becomes "".
                tempCommission.commissionLink = read.GetValue(4).ToString();
                if (!read.IsDBNull(5))
                {

                    tempCommission.LaserLayoutFront = read.GetString("LASERLAYOUTFRONT");

                    // One leading backslash is removed from a stored layout name, so \front
                    // becomes front; a name without it is kept as it is.
                    if (tempCommission.LaserLayoutFront.StartsWith(@"\"))
                        tempCommission.LaserLayoutFront = tempCommission.LaserLayoutFront.Remove(0, 1);
                }
                if (!read.IsDBNull(6))
                {
                    tempCommission.LaserLayoutBack = read.GetString("LASERLAYOUTBACK");

                    if (tempCommission.LaserLayoutBack.StartsWith(@"\"))
                        tempCommission.LaserLayoutBack = tempCommission.LaserLayoutBack.Remove(0, 1);
                }
                commissions.Add(tempCommission);
            }
            read.Close();

            //get the transponders
            foreach (UniC10Commission c in commissions)
            {
                // Customer name and transponder are filled per commission, one query each. A
                // missing customer leaves customerName unset and looks up transponder id 0.
                int transponderID = 0;
                command.CommandText = string.Format("SELECT NAME, TRANSPONDERID FROM CUSTOMER WHERE CUSTOMERID={0}",
                    c.customerID);
                read = command.ExecuteReader();
                if (read.Read())
                {
                    c.customerName = read.GetString("name");
                    transponderID = read.GetInt32("transponderid");
                }
                c.transType = DRAROTIA.Core.Transponders.TranspondersLib.GetTransponderName(transponderID);
                read.Close();
            }

            //get the commission versions
            foreach (UniC10Commission c in commissions)
            {
                // Versions come newest first, as in GetCommission, and only the first row is used.
                // A commission without any version gets no commissionVersion.
                command.CommandText = "SELECT COMMISSIONVERSIONID, COMMISSIONID, VERSION, XMLFILE, LASTCHANGEDDATE, CREATEDBYUSER, VERSIONCOMMENT, LASTCHANGEDBYUSER" +
                                      " FROM COMMISSIONVERSION" +
                                      " WHERE COMMISSIONID =" + c.commissionID + " ORDER BY VERSION DESC";
                read = command.ExecuteReader();
                if (read.Read())
                {
                    CommissionVersion commissionVersion = new CommissionVersion();
                    commissionVersion.commissionVersionID = read.GetUInt32("commissionversionid");
                    commissionVersion.commissionID = read.GetUInt32("commissionid");
                    commissionVersion.version = read.GetUInt16("version");
                    var xmlValue = read.GetValue(3);
                    // XMLFILE comes back as a byte array and is decoded as ISO-8859-1, which maps
                    // each byte to exactly one character; VERSIONCOMMENT is decoded as UTF-8. Both
                    // casts to byte[] need the column to be non-NULL.
                    commissionVersion.xmlFile = System.Text.Encoding.GetEncoding("iso-8859-1").GetString((byte[])xmlValue);
                    commissionVersion.lastChangedDate = read.GetDateTime("lastchangeddate");
                    commissionVersion.createdByUser = read.GetUInt16("createdbyuser");
                    var versionCommentValue = read.GetValue(6);
                    commissionVersion.versionComment = System.Text.Encoding.UTF8.GetString((byte[])versionCommentValue);
                    commissionVersion.lastChangedByUser = read.GetUInt16("lastchangedbyuser");
                    // The XML is passed by ref, so CRC_Converter can replace it. The skipCoding
                    // flag and the layout search below both read the converted text.
                    CRC_Converter.ConvertToPluginCRC(ref commissionVersion.xmlFile);

                    commissionVersion.skipCoding = GetSkipCodingParam(commissionVersion.xmlFile);

                    //if no layoutName is assigned to commission attempt to read from the commissionversion as legacy support
                    if (string.IsNullOrEmpty(c.LaserLayoutFront))
                    {
                        // The XML is searched only when the commission has no front layout of its
                        // own, and the first layoutFileRef attribute then supplies it. IndexOf
                        // searches for the text without the opening quote while the added length
                        // includes it, so firstIndex lands just after the quote.
                        if (commissionVersion.xmlFile.Contains("<laserLayout layoutFileRef"))
                        {

                            int firstIndex = commissionVersion.xmlFile.IndexOf(
                                "<laserLayout layoutFileRef=") +
                                            "<laserLayout layoutFileRef=\""
                                                .Length;

                            string layoutName = "";
                            // Characters are copied until the closing quote or the end of the XML.
                            // From layoutFileRef="\cards\front.lay" the loop collects
                            // \cards\front.lay, and the next step drops the first backslash,
                            // giving cards\front.lay. The back layout is never taken from the XML.
                            for (int i = firstIndex; i < commissionVersion.xmlFile.Length; i++)
                            {
                                if (commissionVersion.xmlFile.ElementAt(i) == '"')
                                {
                                    break;
                                }
                                layoutName += commissionVersion.xmlFile.ElementAt(i);

                            }
                            if (layoutName.StartsWith(@"\"))
                                layoutName = layoutName.Remove(0, 1);
                            c.LaserLayoutFront = layoutName;
                        }
                    }
                    // The version is attached only when a version row was read.
                    c.commissionVersion = commissionVersion;
                }
                read.Close();
            }

            transaction.Commit();
            connection.Close();

            return commissions;
        }

        /// <summary>
        /// Looks only at the first skipCoding= in the XML and at the single character after its
        /// opening quote: "1", "true" or "True" give true, while "0", "false", "yes" or a missing
        /// attribute give false. A double quote must follow the equals sign directly, because that
        /// character's position is counted but not checked.
        /// </summary>
        private bool GetSkipCodingParam(string xml)
        {
            if (!xml.Contains("skipCoding="))
            {
                return false;
            }

            int firstIndex = xml.IndexOf(
                "skipCoding=") +
                            "skipCoding=\"".Length;

            if (xml.ElementAt(firstIndex).Equals('1') || xml.ElementAt(firstIndex).Equals('t') || xml.ElementAt(firstIndex).Equals('T'))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lists every combi card batch built on any version of the commission. Versions come in
        /// ascending id and, within each version, batches in ascending id, so older versions come
        /// first. numOfCards starts at 0; GetProtocolSelectionDetail or
        /// GetProtocolDetailWithoutCounter fill in the rest of each entry.
        /// </summary>
        public List<ProtocolSelection> GetProtocolSelection(uint commissionID)
        {
            List<ProtocolSelection> protocols = new List<ProtocolSelection>();

            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //get the commission versions
            command.CommandText = "SELECT COMMISSIONVERSIONID FROM COMMISSIONVERSION " +
                                    string.Format("WHERE COMMISSIONID={0} ORDER BY COMMISSIONVERSIONID ASC",
                                        commissionID);
            List<uint> commissionVersionIDs = new List<uint>();
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                commissionVersionIDs.Add(read.GetUInt32("commissionversionID"));
            }
            read.Close();

            // There is one query per version, so entries are grouped by version before batch id.
            foreach(uint commissionVersionID in commissionVersionIDs)
            {
                command.CommandText = "SELECT COMBICARDBATCHID, CODINGBATCHID FROM COMBICARDBATCH " +
                                    string.Format("WHERE COMMISSIONVERSIONID={0} ORDER BY COMBICARDBATCHID ASC",
                                        commissionVersionID);
                read = command.ExecuteReader();
                while (read.Read())
                {
                    ProtocolSelection temp = new ProtocolSelection();
                    temp.combiCardBatchID = read.GetUInt32("combicardbatchid");
                    temp.codingBatchID = read.GetUInt32("codingbatchid");
                    temp.numOfCards = 0;
                    protocols.Add(temp);
                }
                read.Close();
            }
            transaction.Commit();
            connection.Close();
            return protocols;
        }

        /// <summary>
        /// Completes one entry from GetProtocolSelection in place through ref. It sets the linked
        /// and selectable flags from the coding batch's commissions, the card count with the first
        /// and last coding time, and the batch name with its closed state.
        /// </summary>
        public void GetProtocolSelectionDetail(ref ProtocolSelection protocolEntry, List<uint> linkedCommissionIDs)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            List<uint> combiVersions = new List<uint>();

            //determine if this protocol entry can only be shown with certain commissions
            command.CommandText = "SELECT COMMISSIONVERSIONID FROM COMBICARDBATCH " +
                                  string.Format("WHERE CODINGBATCHID={0} ORDER BY COMBICARDBATCHID ASC", protocolEntry.codingBatchID);
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                combiVersions.Add(read.GetUInt32("COMMISSIONVERSIONID"));
            }
            read.Close();

            List<uint> combiCommissions = new List<uint>();
            foreach (uint combiVersion in combiVersions)
            {
                command.CommandText = "SELECT COMMISSIONID FROM COMMISSIONVERSION " +
                                      string.Format("WHERE COMMISSIONVERSIONID={0}",
                                          combiVersion);
                read = command.ExecuteReader();
                if (read.Read())
                {
                    combiCommissions.Add(read.GetUInt32("COMMISSIONID"));
                }
                read.Close();
            }
            // IsLinked is set when the coding batch spans more than one commission. It is only
            // ever set to true, so an entry that comes in already linked stays linked.
            if (combiCommissions.Count > 1)
            {
                protocolEntry.IsLinked = true;
            }
            // The entry is selectable only when linkedCommissionIDs equals the coding batch's
            // commissions in the same order. With batches for commissions 5 then 7, [5, 7] is
            // selectable and [7, 5] is not.
            if (linkedCommissionIDs.Count == combiCommissions.Count)
            {
                protocolEntry.IsSelectable = true;
                for (int i = 0; i < linkedCommissionIDs.Count; i++)
                {
                    if (linkedCommissionIDs[i] != combiCommissions[i])
                    {
                        protocolEntry.IsSelectable = false;
                        break;
                    }
                }
            }
            else
            {
                protocolEntry.IsSelectable = false;
            }

            //code to get the cardCount and the lastWritten
            command.CommandText = "SELECT COUNT(CARDID), MIN(CREATEDDATE), MAX(CREATEDDATE) FROM CARD " +
                                  string.Format("WHERE COMBICARDBATCHID={0} GROUP BY COMBICARDBATCHID", protocolEntry.combiCardBatchID);
            // With GROUP BY, COUNT returns no row when the combi batch has no cards, so
            // numOfCards, firstCoding and lastCoding then keep their incoming values. Otherwise
            // the minimum and maximum CREATEDDATE are turned back from OLE Automation numbers into
            // dates.
            read = command.ExecuteReader();
            while (read.Read())
            {
                protocolEntry.numOfCards = read.GetUInt32("COUNT(CARDID)");
                protocolEntry.firstCoding = DateTime.FromOADate(read.GetDouble("MIN(CREATEDDATE)"));
                protocolEntry.lastCoding = DateTime.FromOADate(read.GetDouble("MAX(CREATEDDATE)"));
            }
            read.Close();
            //code to get the batch name and closed state
            command.CommandText = "SELECT BATCHNAME, CLOSED FROM CODINGBATCH " +
                                  string.Format("WHERE CODINGBATCHID={0}", protocolEntry.codingBatchID);
            read = command.ExecuteReader();
            if (read.Read())
            {
                protocolEntry.batchName = read.GetString("BATCHNAME");
                // CLOSED = 1 marks the batch as closed. IsClosed is only ever set to true here and
                // never reset.
                if (read.GetUInt16("CLOSED") == 1)
                {
                    protocolEntry.IsClosed = true;
                }
            }
            read.Close();

            transaction.Commit();
            connection.Close();
        }

        /// <summary>
        /// Creates an open coding batch named batchName, cut to 100 characters, and one combi card
        /// batch per commission version in the given order, all in one transaction. newSelectionRow
        /// receives the new coding batch id and the combi card batch id made for
        /// selectedCommissionVersionID. If that version is not in the list, combiCardBatchID keeps
        /// its incoming value; if it appears twice, the later row wins.
        /// </summary>
        public void CreateNewProtocol(string batchName, uint selectedCommissionVersionID, List<uint> commissionVersionIDs, ref ProtocolSelection newSelectionRow)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            command.CommandText = "INSERT INTO CODINGBATCH (BATCHNAME, CLOSED) VALUES ('"
                + EscStr(batchName, 100) + "', 0)";
            command.ExecuteNonQuery();
            long codingBatchId = command.LastInsertedId;
            newSelectionRow.codingBatchID = (uint)codingBatchId;
            // The insert order matters. SaveCardToProtocol and the protocol readers pair combi
            // card batches with commissions by ascending COMBICARDBATCHID, which follows the order
            // of this loop.
            foreach (uint commissionVersionID in commissionVersionIDs)
            {
                command.CommandText = "INSERT INTO COMBICARDBATCH (CODINGBATCHID, COMMISSIONVERSIONID) " +
                    $"VALUES ({codingBatchId}, {commissionVersionID})";
                command.ExecuteNonQuery();
                long combiCardBatchID = command.LastInsertedId;
                if (commissionVersionID == selectedCommissionVersionID)
                {
                    newSelectionRow.combiCardBatchID = (uint)combiCardBatchID;
                }
            }
            transaction.Commit();
            connection.Close();
        }

        /// <summary>
        /// Returns the cards of a coding batch as rows of linked cards. Each inner list starts with
        /// a card of the first combi card batch, followed by the cards of the other batches that
        /// share its card group.
        /// </summary>
        public List<List<ProtocolRow>> GetProtocolEntries(uint codingBatchID)
        {
            List<List<ProtocolRow>> returnList = new List<List<ProtocolRow>>();

              var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            List<uint> combiBatchIDs = new List<uint>();
            //get the commission versions
            command.CommandText = "SELECT COMBICARDBATCHID FROM COMBICARDBATCH " +
                                    string.Format("WHERE CODINGBATCHID={0} ORDER BY COMBICARDBATCHID ASC",
                                        codingBatchID);
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                combiBatchIDs.Add(read.GetUInt32("COMBICARDBATCHID"));
            }
            read.Close();

            List<List<ProtocolRow>> rowsPerBatch = new List<List<ProtocolRow>>();
            string cardSelect = "SELECT CARDID, CARDUID, CREATEDDATE, RESULT, SHORTDESC, CHIPTYPE, CHIPVERSION, CARDGROUPID FROM CARD WHERE";
            foreach (uint combiBatchID in combiBatchIDs)
            {
                List<ProtocolRow> batchRows = new List<ProtocolRow>();
                // Cards are read newest first, so the limit below keeps the 1000 most recent cards
                // of each combi card batch.
                command.CommandText = $"{cardSelect} COMBICARDBATCHID={combiBatchID} ORDER BY CARDID DESC";
                read = command.ExecuteReader();
                int limit = 1000;
                int counter = 0;
                while (read.Read())
                {
                    counter++;
                    ProtocolRow r = new ProtocolRow();
                    r.cardId = read.GetUInt64(0);
                    // CARDGROUPID is NULL for cards saved alone; cardGroupId then keeps its
                    // default value.
                    if (!read.IsDBNull(7)){
                        r.cardGroupId = read.GetUInt64("CARDGROUPID");
                    }
                    
                    r.UID = read.GetString("CARDUID");
                    r.createdDate = DateTime.FromOADate(read.GetDouble("CREATEDDATE"));
                    // Any RESULT other than 0 counts as a successful coding.
                    if (read.GetUInt16("RESULT") == 0)
                    {
                        r.codingResult = false;
                    }
                    else
                    {
                        r.codingResult = true;
                    }

                    r.codingError = read.GetString("SHORTDESC");
                    // A NULL chip type is shown as the text NULL, the same text SaveCardToProtocol
                    // returns for out-of-range values.
                    if (!read.IsDBNull(5))
                    {
                        r.chipType = read.GetString("CHIPTYPE")??"";
                    }
                    else
                    {
                        r.chipType = "NULL";
                    }
                    if (!read.IsDBNull(6))
                    {
                        r.chipVersion = read.GetString("CHIPVERSION")??"";
                    }
                    else
                    {
                        r.chipVersion += "NULL";
                    }

                    batchRows.Add(r);
                    if (counter == limit)
                    {
                        break;
                    }
                }
                read.Close();
                rowsPerBatch.Add(batchRows);
            }

            // The first batch's rows are put back into ascending card id order, and each becomes
            // the head of one output row. Example: batch A holds cards 10 (group 3) and 12 (group
            // 4) and batch B holds 11 (group 3) and 13 (group 4), so the result is [10, 11] and
            // [12, 13]. With a single combi batch, every card stands alone.
            if (rowsPerBatch.Count > 0 && rowsPerBatch[0].Count > 0)
            {
                rowsPerBatch[0] = rowsPerBatch[0].OrderBy(x => x.cardId).ToList();
                for (int i = 0; i < rowsPerBatch[0].Count; i++)
                {
                    List<ProtocolRow> conjoinedRow = new List<ProtocolRow>();
                    conjoinedRow.Add(rowsPerBatch[0][i]);
                    for (int j = 1; j < rowsPerBatch.Count; j++)
                    {
                        // Every first-batch card scans all the other batches. All cards there with
                        // the same group id are added, in each batch's descending card id order.
                        foreach (ProtocolRow row in rowsPerBatch[j].Where(x => x.cardGroupId == rowsPerBatch[0][i].cardGroupId))
                        {
                            conjoinedRow.Add(row);
                        }
                    }
                    returnList.Add(conjoinedRow);
                }
            }

            transaction.Commit();
            connection.Close();

            return returnList;
        }

        /// <summary>
        /// Works like GetProtocolEntries but reads every card without the 1000 limit. It also
        /// returns each card's card id number, taken by a left join from its user input with
        /// INPUTFIELDTYPE 0.
        /// </summary>
        public List<List<ProtocolRow>> GetProtocolEntries_ProductionBatch(uint codingBatchID)
        {
            List<List<ProtocolRow>> returnList = new List<List<ProtocolRow>>();

              var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            List<uint> combiBatchIDs = new List<uint>();
            //get the commission versions
            command.CommandText = "SELECT COMBICARDBATCHID FROM COMBICARDBATCH " +
                                    string.Format("WHERE CODINGBATCHID={0} ORDER BY COMBICARDBATCHID ASC",
                                        codingBatchID);
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                combiBatchIDs.Add(read.GetUInt32("COMBICARDBATCHID"));
            }
            read.Close();

            List<List<ProtocolRow>> rowsPerBatch = new List<List<ProtocolRow>>();
            string cardSelect = "SELECT C.CARDID, C.CARDUID, C.CREATEDDATE, C.RESULT, C.SHORTDESC, C.CHIPTYPE, C.CHIPVERSION, C.CARDGROUPID, U.INPUTVALUE FROM CARD C LEFT JOIN USERINPUT U ON C.CARDID=U.CARDID AND U.INPUTFIELDTYPE=0 WHERE";
            foreach (uint combiBatchID in combiBatchIDs)
            {
                List<ProtocolRow> batchRows = new List<ProtocolRow>();
                command.CommandText = $"{cardSelect} COMBICARDBATCHID={combiBatchID} ORDER BY CARDID DESC";
                read = command.ExecuteReader();
                while (read.Read())
                {
                    ProtocolRow r = new ProtocolRow();
                    r.cardId = read.GetUInt64(0);
                    // Cards without such an input get an empty string.
                    r.cardIDNumber = read.IsDBNull(8) ? "" : read.GetString(8);
                    if (!read.IsDBNull(7))
                    {
                        r.cardGroupId = read.GetUInt64("CARDGROUPID");
                    }

                    r.UID = read.GetString("CARDUID");
                    r.createdDate = DateTime.FromOADate(read.GetDouble("CREATEDDATE"));
                    if (read.GetUInt16("RESULT") == 0)
                    {
                        r.codingResult = false;
                    }
                    else
                    {
                        r.codingResult = true;
                    }

                    r.codingError = read.GetString("SHORTDESC");
                    if (!read.IsDBNull(5))
                    {
                        r.chipType = read.GetString("CHIPTYPE") ?? "";
                    }
                    else
                    {
                        r.chipType = "NULL";
                    }
                    if (!read.IsDBNull(6))
                    {
                        r.chipVersion = read.GetString("CHIPVERSION") ?? "";
                    }
                    else
                    {
                        r.chipVersion += "NULL";
                    }

                    batchRows.Add(r);
                }
                read.Close();
                rowsPerBatch.Add(batchRows);
            }

            // Cards are grouped into output rows exactly as in GetProtocolEntries.
            if (rowsPerBatch.Count > 0 && rowsPerBatch[0].Count > 0)
            {
                rowsPerBatch[0] = rowsPerBatch[0].OrderBy(x => x.cardId).ToList();
                for (int i = 0; i < rowsPerBatch[0].Count; i++)
                {
                    List<ProtocolRow> conjoinedRow = new List<ProtocolRow>();
                    conjoinedRow.Add(rowsPerBatch[0][i]);
                    for (int j = 1; j < rowsPerBatch.Count; j++)
                    {
                        foreach (ProtocolRow row in rowsPerBatch[j].Where(x => x.cardGroupId == rowsPerBatch[0][i].cardGroupId))
                        {
                            conjoinedRow.Add(row);
                        }
                    }
                    returnList.Add(conjoinedRow);
                }
            }

            transaction.Commit();
            connection.Close();

            return returnList;
        }
        /// <summary>
        /// Decides which coded cards of a coding batch belong in an export and reports duplicate
        /// UIDs among them. counter grows by one for each exported row position, and
        /// conflictingUidData receives the UID conflicts. When the combi card batches cannot be
        /// lined up row by row, the method returns false with counter untouched and no conflicts.
        /// The export list is built only for counting and checking and is not returned.
        /// </summary>
        public bool GetProtocolExportList(uint codingBatchID, ref int counter, out List<ConflictData> conflictingUidData)
        {
            bool isunambiguous = true;
            conflictingUidData = new List<ConflictData>();

            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //get the commission versions
            List<uint> combiBatchIDs = new List<uint>();
            // This query has no ORDER BY, unlike the other readers, so the batches come in the
            // server's order and batch 0 below is whichever comes first.
            command.CommandText = $"SELECT COMBICARDBATCHID FROM COMBICARDBATCH WHERE CODINGBATCHID={codingBatchID}";
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                combiBatchIDs.Add(read.GetUInt32("COMBICARDBATCHID"));
            }
            read.Close();

            List<List<ProtocolExport>> allCodingBatchIDData = new List<List<ProtocolExport>>();
            foreach (uint combiBatchID in combiBatchIDs)
            {
                List<ProtocolExport> codingBatchIDData = new List<ProtocolExport>();
                // GROUP BY C.CARDID keeps one row per card even if the left join finds several
                // matching inputs. Rows are sorted by card id number as a number (INPUTVALUE +0),
                // then by group, then by card id, all descending, and the Reverse below makes this
                // ascending. Inputs "9", "10" and "100" thus end up as 9, 10, 100 rather than in
                // text order. Cards without an input are sorted last when descending by MySQL and
                // so end up first.
                command.CommandText = "SELECT C.CARDUID, U.INPUTVALUE, C.CREATEDDATE, C.RESULT, C.SHORTDESC, C.RESTARTREASON, C.CARDGROUPID, C.CHIPTYPE, C.CHIPVERSION, C.COMMISSIONVERSIONID FROM CARD C LEFT JOIN USERINPUT U ON C.CARDID=U.CARDID AND U.INPUTFIELDTYPE=0 " +
                                      $"WHERE C.COMBICARDBATCHID={combiBatchID} " +
                                            $"GROUP BY C.CARDID ORDER BY U.INPUTVALUE +0 DESC, C.CARDGROUPID DESC, C.CARDID DESC";
                read = command.ExecuteReader();
                while (read.Read())
                {
                    ProtocolExport d = new ProtocolExport();
                    // hasCardGroupID records whether CARDGROUPID was set at all. The alignment
                    // check below needs it, because cardGroupID alone cannot show a missing group.
                    if (!read.IsDBNull(6))
                    {
                        d.hasCardGroupID = true;
                        d.cardGroupID = read.GetUInt64("CARDGROUPID");
                    }
                    if (!read.IsDBNull(1))
                    {
                        d.inputValue = read.GetString("INPUTVALUE");
                    }
                    else
                    {
                        d.inputValue = "";
                    }
                    if (!read.IsDBNull(0))
                    {
                        d.cardUID = read.GetString("CARDUID");
                    }
                    // RESULT is kept as a number: the checks below treat 0 as a failed coding and
                    // 1 as a successful one.
                    d.codingResult = read.GetUInt16("RESULT");
                    d.createdDate = DateTime.FromOADate(read.GetDouble("CREATEDDATE"));
                    if (!read.IsDBNull(7))
                    {
                        d.chipType = read.GetString("CHIPTYPE");
                    }
                    else
                    {
                        d.chipType = "NULL";
                    }
                    if (!read.IsDBNull(8))
                    {
                        d.chipVersion = read.GetString("CHIPVERSION");
                    }
                    else
                    {
                        d.chipVersion = "NULL";
                    }
                    codingBatchIDData.Add(d);
                }
                read.Close();
                codingBatchIDData.Reverse();
                allCodingBatchIDData.Add(codingBatchIDData);
            }

            transaction.Commit();
            connection.Close();
            
            /* check if matching sets append cardGroupID in the rows of allCodingBatchIDData and switch order to start from bottom with last written card*/
            if (allCodingBatchIDData.Count > 1)
            {
                // With several combi batches, position j of every batch must hold the same set of
                // cards. That needs equal row counts, a card group on every first-batch row, and
                // the same group id and card id number at each position; any mismatch returns
                // false at once.
                for (int i = 1; i < allCodingBatchIDData.Count; i++)
                {
                    if (allCodingBatchIDData[0].Count != allCodingBatchIDData[i].Count) //not unambiguous if not equal count of rows
                    {
                        return false;
                    }
                }
                for (int j = 0; j < allCodingBatchIDData[0].Count; j++)
                {
                    if (!allCodingBatchIDData[0][j].hasCardGroupID)
                    {
                        return false;
                    }
                    for (int i = 1; i < allCodingBatchIDData.Count; i++)
                    {
                        if (allCodingBatchIDData[0][j].cardGroupID != allCodingBatchIDData[i][j].cardGroupID) //not unambiguous if cardGroupID's are not the same
                        {
                            return false;
                        }
                        if (!allCodingBatchIDData[0][j].inputValue.Equals(allCodingBatchIDData[i][j].inputValue))//not unambiguous if input values are not the same
                        {
                            return false;
                        }
                    }
                }
            }

            /* exportList is either allCodingBatchIDData if it is unambiguous otherwise it starts with just the first commission and adds new
               entries if additional security numbers are written. Known uids can be removed from the export list.
             */
            List<List<ProtocolExport>> exportList = new List<List<ProtocolExport>>();
            // One export list per combi batch is created, but only when the first batch has rows.
            if (allCodingBatchIDData.Count > 0 && allCodingBatchIDData[0].Count > 0)
            {
                for (int i = 0; i < allCodingBatchIDData.Count; i++)
                {

                    exportList.Add(new List<ProtocolExport>());
                }
            }
            // The rows are walked by position. A position is a candidate only when the card at
            // that position was coded successfully in every batch.
            for (int i = 0; i < allCodingBatchIDData[0].Count; i++)
            {
                bool canBeExported = false;
                bool allCodingResultsAreSuccess = true;
                for (int j = 0; j < allCodingBatchIDData.Count; j++)
                {
                    if (allCodingBatchIDData[j][i].codingResult == 0)
                    {
                        allCodingResultsAreSuccess = false;
                        break;
                    }
                }
                if (allCodingResultsAreSuccess)
                {
                    // Without a card id number, cards are matched by UID instead.
                    if (string.IsNullOrEmpty(allCodingBatchIDData[0][i].inputValue))
                    {
                        bool uidHasCodingError = false;
                        for (int j = 0; j < allCodingBatchIDData.Count; j++)
                        {
                            string uid = allCodingBatchIDData[j][i].cardUID;
                            // If the same UID appears in a later row of the same batch with a
                            // failed coding, the earlier success is not exported, because the
                            // later attempt on that card failed. The UID "00" is never compared.
                            for (int k = i + 1; k < allCodingBatchIDData[0].Count; k++)
                            {
                                if (uid.Equals("00"))
                                {
                                    break;
                                }

                                if (allCodingBatchIDData[j][k].cardUID.Equals(uid) &&
                                    allCodingBatchIDData[j][k].codingResult == 0)
                                {
                                    uidHasCodingError = true;
                                    break;
                                }
                            }

                            if (uidHasCodingError)
                            {
                                break;
                            }
                        }

                        bool uidAlreadyCoded = false;
                        if (!uidHasCodingError)
                        {
                            // A later successful row in the first batch with the same UID, whose
                            // partner cards in all other batches also carry matching UIDs, means
                            // the card set was coded again, and the earlier row is dropped.
                            // Example: if rows 2 and 5 both hold UID U1 with success in all
                            // batches, row 2 is skipped and row 5 is exported.
                            for (int j = i + 1; j < allCodingBatchIDData[0].Count; j++)
                            {
                                if (allCodingBatchIDData[0][i].cardUID.Equals("00"))
                                {
                                    break;
                                }

                                if (allCodingBatchIDData[0][j].cardUID
                                        .Equals(allCodingBatchIDData[0][i].cardUID) &&
                                    allCodingBatchIDData[0][j].codingResult == 1)
                                {
                                    uidAlreadyCoded = true;
                                    for (int k = 1; k < allCodingBatchIDData.Count; k++)
                                    {
                                        if (!allCodingBatchIDData[k][j].cardUID
                                                .Equals(allCodingBatchIDData[k][i].cardUID))
                                        {
                                            uidAlreadyCoded = false;
                                            break;
                                        }
                                    }

                                    if (uidAlreadyCoded)
                                    {
                                        break;
                                    }
                                }
                            }

                            canBeExported = !uidAlreadyCoded;
                        }

                        if (canBeExported)
                        {
                            for (int j = 0; j < allCodingBatchIDData.Count; j++)
                            {
                                exportList[j].Add(allCodingBatchIDData[j][i]);
                            }
                        }


                    }
                    else
                    {
                        // With a card id number, a row is exported unless a later row of the first
                        // batch has the same number and succeeded. Example: number 17 coded
                        // successfully at rows 3 and 8 exports only row 8; if row 8 failed
                        // instead, row 3 is exported.
                        canBeExported = true;
                        for (int j = i + 1; j < allCodingBatchIDData[0].Count; j++)
                        {
                            if (allCodingBatchIDData[0][i].inputValue.Equals(allCodingBatchIDData[0][j].inputValue) && allCodingBatchIDData[0][j].codingResult == 1)
                            {
                                canBeExported = false;
                                break;
                            }
                        }

                        if (canBeExported)
                        {
                            for (int k = 0; k < allCodingBatchIDData.Count; k++)
                            {
                                exportList[k].Add(allCodingBatchIDData[k][i]);
                            }
                        }
                    }
                }

                // counter is passed by ref and only ever increased, so it adds this call's
                // exported positions to whatever the caller passed in.
                if (canBeExported)
                {
                    counter++;
                }
            }

            List<string> alreadyDetectedConflictsUid = new List<string>();

            //handling of possible UID conflicts within the export list
            if (exportList.Count > 0)    //if export list has a result/exists.. commission versin has been used atleast once
            {
                for (int i = 0; i < exportList.Count; i++)   //iterate through all commission versions in generated export list
                {
                    for (int j = 0; j < exportList[i].Count; j++)     //iterate through all the entries with input value within export list
                    {
                        // Rows with UID "00" are skipped as conflict sources, in line with the
                        // "00" exceptions above.
                        if (exportList[i][j].cardUID.Equals("00"))
                            continue;

                        bool insertActualRecordToConflictList = false;
                        ConflictData conflictData = new ConflictData();
                        conflictData.conflictingRecords = new List<List<ProtocolExport>>();

                        // Later rows with the same UID are collected. The first match adds the
                        // current row from every batch at position j, together with the batch
                        // index i, and each match then adds its own position k from every batch.
                        // Example: UID U1 at positions 2, 6 and 9 gives one ConflictData holding
                        // positions 2, 6 and 9.
                        for (int k = j + 1; k < exportList[i].Count; k++)
                        {
                            if (exportList[i][j].cardUID.Equals(exportList[i][k].cardUID))
                            {
                                if (!insertActualRecordToConflictList)
                                {
                                    // A UID already reported, in this batch or in another one, is
                                    // not reported again. Later positions of the same UID, and the
                                    // same UID in another batch's list, therefore add nothing.
                                    if (alreadyDetectedConflictsUid.Where(x => x.Equals(exportList[i][j].cardUID)).ToList().Count == 0)   //only add at first conflict
                                    {
                                        alreadyDetectedConflictsUid.Add(exportList[i][j].cardUID);
                                        List<ProtocolExport> currentEntries = new List<ProtocolExport>();
                                        foreach (List<ProtocolExport> tmpExportList in exportList)
                                        {
                                            currentEntries.Add(tmpExportList[j]);
                                        }
                                        conflictData.conflictingRecords.Add(currentEntries);

                                        conflictData.conflictingIndex = i;

                                        insertActualRecordToConflictList = true;
                                    }

                                }

                                //at first match add also all entries in other srXX with same uid
                                if (conflictData.conflictingRecords.Count > 0)
                                {
                                    List<ProtocolExport> currentEntries = new List<ProtocolExport>();
                                    foreach (List<ProtocolExport> tmpExportList in exportList)
                                    {
                                        currentEntries.Add(tmpExportList[k]);
                                    }
                                    conflictData.conflictingRecords.Add(currentEntries);
                                }
                            }


                        }
                        if (conflictData.conflictingRecords.Count > 0)
                        {
                            conflictingUidData.Add(conflictData);
                        }
                    }
                }
            }

            // Reaching this point returns true; false comes only from the alignment checks above.
            return isunambiguous;
        }

        /// <summary>
        /// Stores the front layout name of a commission, cut to 260 characters. It returns true
        /// only when the server reports exactly one affected row, so an unknown id gives false. The
        /// name is stored as given, while GetCommissions drops one leading backslash when reading
        /// it.
        /// </summary>
        public bool SaveLaserLayoutFront(uint commissionID, string layoutName)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            command.CommandText = "UPDATE COMMISSION SET LASERLAYOUTFRONT='" + EscStr(layoutName, 260) + "' " +
                                  string.Format("WHERE COMMISSIONID={0}", commissionID);
            int result = command.ExecuteNonQuery();
            transaction.Commit();
            connection.Close();
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Works like SaveLaserLayoutFront for the back side: it writes LASERLAYOUTBACK with the
        /// same 260-character limit and the same result rule.
        /// </summary>
        public bool SaveLaserLayoutBack(uint commissionID, string layoutName)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            command.CommandText = "UPDATE COMMISSION SET LASERLAYOUTBACK='" + EscStr(layoutName, 260) + "' " +
                                  string.Format("WHERE COMMISSIONID={0}", commissionID);
            int result = command.ExecuteNonQuery();

            transaction.Commit();
            connection.Close();
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Renames a coding batch. The new name may be 260 characters long, more than the 100
        /// allowed when CreateNewProtocol inserts a name, and true means exactly one row was
        /// reported as affected.
        /// </summary>
        public bool RenameCodingBatch(uint codingBatchID, string newBatchName)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            command.CommandText = "UPDATE CODINGBATCH SET BATCHNAME='" + EscStr(newBatchName, 260) + "' " +
                                  string.Format("WHERE CODINGBATCHID={0}", codingBatchID);
            int result = command.ExecuteNonQuery();
            transaction.Commit();
            connection.Close();
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the cards coded between startDate and endDate on readers whose name contains one
        /// of four fixed text patterns, with card group (0 when none), success flag and reader
        /// name. BETWEEN includes both bounds, which are compared as OLE Automation numbers like
        /// the stored CREATEDDATE.
        /// </summary>
        public List<AutomatCards> GetEvaluationData(DateTime startDate, DateTime endDate)
        {
            List<AutomatCards> returnList = new List<AutomatCards>();

              var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;
            command.CommandText = "SELECT cardid, cardgroupid, result, readername FROM card WHERE (readername LIKE '%CAMPUS_1%' or readername LIKE '%CAMPUS_2%' or readername LIKE '%CAMPUS_3%' or readername LIKE '%CAMPUS_4%') AND createddate BETWEEN " + 
                startDate.ToOADate().ToString(CultureInfo.InvariantCulture) + " AND "+ endDate.ToOADate().ToString(CultureInfo.InvariantCulture);
            // The 600-second timeout replaces the 180 seconds set above, because it is assigned
            // before ExecuteReader runs.
            command.CommandTimeout = 600;
            MySqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                AutomatCards tempItem = new AutomatCards();
                tempItem.cardId = reader.GetUInt64(0);
                tempItem.cardGroupID = 0;
                if (!reader.IsDBNull(1))
                {
                    tempItem.cardGroupID = reader.GetUInt64(1);
                }
                // Only RESULT 1 counts as success here, while the protocol readers accept any
                // non-zero value.
                tempItem.result = (reader.GetUInt16(2)==1);
                tempItem.readerName = reader.GetString(3);
                returnList.Add(tempItem);
            }
            reader.Close();
            transaction.Commit();
            connection.Close();
            return returnList;
        }

        /// <summary>
        /// Works like GetCustomers, but returns only the customers this user may see, and each
        /// customer's name gets its country name as a prefix.
        /// </summary>
        public List<UniC10Customer> GetCustomersByUser(int transponderId, int userId)
        {
            string transponderName = DRAROTIA.Core.Transponders.TranspondersLib.GetTransponderName(transponderId);
            List<UniC10Customer> customers = new List<UniC10Customer>();

            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            bool hasUserCountry = false;

            //is the user assigned to countries?
            command.CommandText = string.Format("SELECT USERCOUNTRYID FROM USERCOUNTRY WHERE USERID={0};", userId);
            // One row is enough to show that the user has country assignments; the USERCOUNTRYID
            // value itself is not used.
            MySqlDataReader read = command.ExecuteReader();
            if (read.Read())
            {
                hasUserCountry = true;
            }
            read.Close();

            //GET role for user
            ushort roleNum = 0;
            command.CommandText = string.Format("SELECT ROLEID FROM USER WHERE USERID={0} AND ACTIVE = 1;", userId);
            read = command.ExecuteReader();
            if (read.Read())
            {
                roleNum = read.GetUInt16("roleid");
            }
            else
            {
                // An unknown or inactive user gets an empty list; the transaction is still
                // committed and the connection closed before returning.
                read.Close();
                transaction.Commit();
                connection.Close();
                return customers;
            }

            read.Close();

            // GET customers for this transponder based on transpondertype
            if (roleNum == 0)
            {
                // Role 0 sees every active customer of the transponder, as in GetCustomers.
                command.CommandText = string.Format("SELECT CUSTOMERID, NAME, ACTIVE FROM CUSTOMER WHERE TRANSPONDERID={0}", transponderId) +
                                      " AND ACTIVE IS NOT NULL ORDER BY NAME ASC";
            }
            else if (hasUserCountry)
            {
                // Other roles with countries see only the customers in one of their countries.
                command.CommandText = "SELECT CUSTOMER.CUSTOMERID, CUSTOMER.NAME, CUSTOMER.ACTIVE FROM CUSTOMER JOIN USERCOUNTRY ON CUSTOMER.COUNTRYID=USERCOUNTRY.COUNTRYID " +
                                    $"WHERE CUSTOMER.TRANSPONDERID={transponderId} " +
                                    $"AND CUSTOMER.ACTIVE IS NOT NULL " +
                                    $"AND USERCOUNTRY.USERID={userId} " +
                                    $"ORDER BY CUSTOMER.NAME ASC";
            }
            else
            {
                // Other roles without any country see only customers that have no country.
                command.CommandText = "SELECT CUSTOMER.CUSTOMERID, CUSTOMER.NAME, CUSTOMER.ACTIVE FROM CUSTOMER " +
                                    $"WHERE CUSTOMER.TRANSPONDERID={transponderId} " +
                                    $"AND CUSTOMER.ACTIVE IS NOT NULL AND CUSTOMER.COUNTRYID IS NULL ORDER BY CUSTOMER.NAME ASC";
            }

            read = command.ExecuteReader();


            while (read.Read())
            {
                UniC10Customer customer = new UniC10Customer();
                customer.customerID = read.GetUInt32("customerid");
                customer.name = read.GetString("name");
                customer.commissions = new List<UniC10Commission>();
                customers.Add(customer);
            }
            read.Close();

            foreach (UniC10Customer c in customers)
            {
                // A customer with a country gets its country name in brackets in front of its
                // name, so country X and name Foo give [X]Foo. This happens before the commissions
                // are read, so commission.customerName carries the prefix too.
                command.CommandText = $"SELECT COUNTRY.NAME FROM COUNTRY JOIN CUSTOMER ON COUNTRY.COUNTRYID=CUSTOMER.COUNTRYID WHERE CUSTOMER.CUSTOMERID={c.customerID};";
                read = command.ExecuteReader();
                if (read.Read())
                {
                    string countryName = read.GetString(0);
                    c.name = $"[{countryName}]" + c.name;
                }
                read.Close();

                //get the commissions assigned to this customer
                command.CommandText = "SELECT COMMISSIONID, NAME, STATE, COMMISSIONLINKID, LASERLAYOUTFRONT, LASERLAYOUTBACK"
                                      + " FROM COMMISSION"
                                      + " WHERE CUSTOMERID=" +
                                      (int)c.customerID + " AND ACTIVE IS NOT NULL ORDER BY NAME ASC";
                read = command.ExecuteReader();
                while (read.Read())
                {
                    UniC10Commission commission = new UniC10Commission();
                    commission.commissionID = read.GetUInt32("commissionid");
                    commission.name = read.GetString("name");
                    commission.commissionState = read.GetUInt32("state");
                    commission.commissionLink = read.GetValue(3).ToString();
                    commission.customerID = c.customerID;
                    commission.customerName = c.name;
                    if (!read.IsDBNull(4))
                    {
                        commission.LaserLayoutFront = read.GetString("LASERLAYOUTFRONT");
                    }
                    if (!read.IsDBNull(5))
                    {
                        commission.LaserLayoutBack = read.GetString("LASERLAYOUTBACK");
                    }

                    commission.transType = transponderName;

                    c.commissions.Add(commission);
                }
                read.Close();
            }

            transaction.Commit();
            connection.Close();

            return customers;
        }

        /// <summary>
        /// Works like GetProtocolSelectionDetail without the card query. The linked, selectable and
        /// closed states and the batch name are set the same way, while numOfCards is set to 0 and
        /// both coding times to the current local time.
        /// </summary>
        public void GetProtocolDetailWithoutCounter(ref ProtocolSelection protocolEntry, List<uint> linkedCommissionIDs)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            List<uint> combiVersions = new List<uint>();

            //determine if this protocol entry can only be shown with certain commissions
            command.CommandText = "SELECT COMMISSIONVERSIONID FROM COMBICARDBATCH " +
                                  string.Format("WHERE CODINGBATCHID={0} ORDER BY COMBICARDBATCHID ASC", protocolEntry.codingBatchID);
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                combiVersions.Add(read.GetUInt32("COMMISSIONVERSIONID"));
            }
            read.Close();

            List<uint> combiCommissions = new List<uint>();
            foreach (uint combiVersion in combiVersions)
            {
                command.CommandText = "SELECT COMMISSIONID FROM COMMISSIONVERSION " +
                                      string.Format("WHERE COMMISSIONVERSIONID={0}",
                                          combiVersion);
                read = command.ExecuteReader();
                if (read.Read())
                {
                    combiCommissions.Add(read.GetUInt32("COMMISSIONID"));
                }
                read.Close();
            }
            if (combiCommissions.Count > 1)
            {
                protocolEntry.IsLinked = true;
            }
            if (linkedCommissionIDs.Count == combiCommissions.Count)
            {
                protocolEntry.IsSelectable = true;
                for (int i = 0; i < linkedCommissionIDs.Count; i++)
                {
                    if (linkedCommissionIDs[i] != combiCommissions[i])
                    {
                        protocolEntry.IsSelectable = false;
                        break;
                    }
                }
            }
            else
            {
                protocolEntry.IsSelectable = false;
            }

            //the cardCount and the lastWritten are not determined here
            protocolEntry.numOfCards = 0;
            protocolEntry.firstCoding = DateTime.Now;
            protocolEntry.lastCoding = DateTime.Now;

            //code to get the batch name and closed state
            command.CommandText = "SELECT BATCHNAME, CLOSED FROM CODINGBATCH " +
                                  string.Format("WHERE CODINGBATCHID={0}", protocolEntry.codingBatchID);
            read = command.ExecuteReader();
            if (read.Read())
            {
                protocolEntry.batchName = read.GetString("BATCHNAME");
                if (read.GetUInt16("CLOSED") == 1)
                {
                    protocolEntry.IsClosed = true;
                }
            }
            read.Close();

            transaction.Commit();
            connection.Close();
        }

        public string GetWebserviceVersion()
        {
            return "";
        }

        /// <summary>
        /// Returns the ids of production batches that are open (CLOSED = 0) and whose coding batch
        /// is open as well. They come in the server's order, as the query has no ORDER BY.
        /// </summary>
        public List<uint> GetProductionBatchIDs()
        {
            List<uint> productionBatchIDs = new List<uint>();

              var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //get all the productionbatchIDs which are flagged as not closed in both the table productionbatch and the table codingbatch
            command.CommandText = "SELECT P.PRODUCTIONBATCHID FROM PRODUCTIONBATCH P " +
                          "JOIN CODINGBATCH C " +
                          "ON P.CODINGBATCHID = C.CODINGBATCHID " +
                          "WHERE P.CLOSED=0 AND C.CLOSED=0;";
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                productionBatchIDs.Add(read.GetUInt32(0));
            }
            read.Close();

            transaction.Commit();
            connection.Close();
            return productionBatchIDs;
        }

        /// <summary>
        /// Loads one open production batch with its card id selection and the commissions of its
        /// coding batch. It returns null when the batch is closed or missing, when none of its
        /// commissions is active, or when those commissions do not form exactly one complete link
        /// group.
        /// </summary>
        public ProductionBatch GetProductionBatch(uint productionBatchId)
        {
            ProductionBatch productionBatch = new ProductionBatch();
            productionBatch.commissions = new List<UniC10Commission>();

            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //get the productionbatch if it is flagged as not closed in both the table productionbatch and the table codingbatch
            command.CommandText = "SELECT P.PRODUCTIONBATCHID, P.CODINGBATCHID, P.CARDIDRANGE, C.BATCHNAME FROM PRODUCTIONBATCH P " +
                          "JOIN CODINGBATCH C " +
                          "ON P.CODINGBATCHID=C.CODINGBATCHID " +
                          $"WHERE P.PRODUCTIONBATCHID={productionBatchId} AND P.CLOSED=0 AND C.CLOSED=0;";
            MySqlDataReader read = command.ExecuteReader();
            if (read.Read())
            {
                productionBatch.config = new ProductionConfig();
                productionBatch.config.cardIdList = new List<System.Numerics.BigInteger>();
                productionBatch.productionBatchId = read.GetUInt32(0);
                productionBatch.codingBatchId = read.GetUInt32(1);
                // CARDIDRANGE has three forms, checked in this order. A leading # gives a total
                // count, so "#500" means TOTAL_COUNT with 500 cards. A dash without semicolons
                // gives RANGE, so "100-199" sets numFrom 100 and numTo 199. Everything else is
                // read as a semicolon list.
                string cardIdRangeString = read.GetString(2);
                if (cardIdRangeString.StartsWith("#"))
                {
                    // Replace removes every #, not just the first, before Convert.ToInt32 reads
                    // the count; a non-numeric remainder throws.
                    cardIdRangeString = cardIdRangeString.Replace("#", "");
                    productionBatch.config.mode = ProductionMode.TOTAL_COUNT;
                    productionBatch.config.numOfCards = Convert.ToInt32(cardIdRangeString);
                }
                else if (cardIdRangeString.Contains("-") && !cardIdRangeString.Contains(";"))
                {
                    string[] splittedRange = cardIdRangeString.Split('-');
                    productionBatch.config.mode = ProductionMode.RANGE;
                    // A half that cannot be parsed becomes 0, and only the first two parts of the
                    // split are read.
                    if (!System.Numerics.BigInteger.TryParse(splittedRange[0], out productionBatch.config.numFrom))
                    {
                        productionBatch.config.numFrom = 0;
                    }

                    if (!System.Numerics.BigInteger.TryParse(splittedRange[1], out productionBatch.config.numTo))
                    {
                        productionBatch.config.numTo = 0;
                    }
                }
                else
                {
                    // List entries are single numbers or from-to ranges, expanded one by one, so
                    // "5;10-12;;20" gives 5, 10, 11, 12, 20 with the empty entry skipped. A range
                    // with an unparsable or zero end is skipped entirely, a range whose start is
                    // above its end adds nothing, and a single non-numeric entry throws from
                    // BigInteger.Parse. A lone number without # or dash also lands here, as a
                    // one-entry list.
                    productionBatch.config.mode = ProductionMode.LIST;
                    string[] cardIdEntries = cardIdRangeString.Split(';');
                    foreach (string s in cardIdEntries)
                    {
                        if (string.IsNullOrEmpty(s))
                        {
                            continue;
                        }
                        if (s.Contains("-"))
                        {
                            string[] splittedRange = s.Split('-');
                            System.Numerics.BigInteger tempFrom;
                            System.Numerics.BigInteger tempTo;
                            if (!System.Numerics.BigInteger.TryParse(splittedRange[0], out tempFrom))
                            {
                                tempFrom = 0;
                            }

                            if (!System.Numerics.BigInteger.TryParse(splittedRange[1], out tempTo))
                            {
                                tempTo = 0;
                            }

                            if (tempFrom == 0 || tempTo == 0)
                            {
                                continue;
                            }
                            for (System.Numerics.BigInteger i = tempFrom; i <= tempTo; i++)
                            {
                                productionBatch.config.cardIdList.Add(i);
                            }

                        }
                        else
                        {
                            productionBatch.config.cardIdList.Add(System.Numerics.BigInteger.Parse(s));
                        }
                    }
                }
                productionBatch.codingBatchName = read.GetString(3);
            }
            else
            {
                productionBatch = null;
            }
            read.Close();

            if (productionBatch != null)
            {
                //Step 1: get the associated commission versions
                List<uint> combiVersions = new List<uint>();
                // Step 1 keeps the combi card batch order, so productionBatch.commissions ends up
                // in ascending COMBICARDBATCHID order.
                command.CommandText = "SELECT COMMISSIONVERSIONID, COMBICARDBATCHID FROM COMBICARDBATCH " +
                              $"WHERE CODINGBATCHID={productionBatch.codingBatchId} ORDER BY COMBICARDBATCHID ASC;";
                read = command.ExecuteReader();
                while (read.Read())
                {
                    combiVersions.Add(read.GetUInt32(0));
                }
                read.Close();

                //Step 2: from the commission versions get the corresponding commission
                List<uint> combiCommissions = new List<uint>();
                foreach (uint combiVersion in combiVersions)
                {
                    command.CommandText = "SELECT COMMISSIONID FROM COMMISSIONVERSION " +
                                          $"WHERE COMMISSIONVERSIONID={combiVersion}";
                    read = command.ExecuteReader();
                    if (read.Read())
                    {
                        combiCommissions.Add(read.GetUInt32(0));
                    }
                    read.Close();
                }
                List<UniC10Commission> commissions = new List<UniC10Commission>();
                foreach (uint combiCommission in combiCommissions)
                {
                    // Only commissions with ACTIVE = 1 are kept for the checks below.
                    command.CommandText = "SELECT COMMISSIONID, COMMISSIONLINKID " +
                                          $"FROM COMMISSION WHERE COMMISSIONID={combiCommission} AND ACTIVE=1;";
                    read = command.ExecuteReader();
                    if (read.Read())
                    {
                        UniC10Commission temp = new UniC10Commission();
                        temp.commissionID = read.GetUInt32("commissionid");

                        temp.commissionLink = read.GetValue(1).ToString();

                        commissions.Add(temp);
                    }

                    read.Close();
                }

                List<uint> allCommissionIDsFromProductionBatch = new List<uint>();

                //no active commission: error
                if (commissions.Count == 0)
                {
                    // With no active commission, the transaction is committed and null is returned
                    // before any further query.
                    transaction.Commit();
                    connection.Close();
                    return null;
                }

                // The link group of the first active commission is read back. Without a link id,
                // the group is just that commission; otherwise it holds every commission with the
                // same link id whose ACTIVE is not NULL.
                if (string.IsNullOrEmpty(commissions[0].commissionLink))
                {
                    command.CommandText = "SELECT COMMISSIONID " + $"FROM COMMISSION WHERE COMMISSIONID={commissions[0].commissionID}";
                }
                else
                {
                    command.CommandText =
                        "SELECT COMMISSIONID FROM COMMISSION WHERE COMMISSIONLINKID='" + EscStr(commissions[0].commissionLink, 50) + "' AND ACTIVE IS NOT NULL ORDER BY LINKSORTINDEX ASC";
                }
                read = command.ExecuteReader();
                while (read.Read())
                {
                    allCommissionIDsFromProductionBatch.Add(read.GetUInt32("commissionid"));
                }

                read.Close();

                //if there are not the same amount of commissions: error
                if (commissions.Count != allCommissionIDsFromProductionBatch.Count)
                {
                    // The batch must cover the whole group. For a group of commissions 4 and 9, a
                    // coding batch over 4 alone, or over 4, 9 and 12, gives null because the
                    // counts differ.
                    productionBatch = null;
                }
                else
                {
                    //verify that all commissions can be found
                    foreach (UniC10Commission c in commissions)
                    {
                        // Each active commission of the coding batch must also be a member of the
                        // group.
                        bool foundCommission = false;
                        foreach (uint id in allCommissionIDsFromProductionBatch)
                        {
                            if (c.commissionID == id)
                            {
                                foundCommission = true;
                                break;
                            }
                        }

                        if (!foundCommission)
                        {
                            productionBatch = null;
                            break;
                        }
                    }

                    //get all the commissions from the productionbatch
                    if (productionBatch != null)
                    {
                        // The commissions are read again, this time with customer, name and state.
                        // This happens only when every check passed.
                        foreach (uint combiCommission in combiCommissions)
                        {
                            command.CommandText = "SELECT COMMISSIONID, CUSTOMERID, NAME, STATE, COMMISSIONLINKID " +
                                              $"FROM COMMISSION WHERE COMMISSIONID={combiCommission} AND ACTIVE=1;";
                            read = command.ExecuteReader();
                            if (read.Read())
                            {
                                UniC10Commission temp = new UniC10Commission();
                                temp.commissionID = read.GetUInt32("commissionid");
                                temp.customerID = read.GetUInt32("customerid");
                                temp.name = read.GetString("name");
                                temp.commissionState = read.GetUInt32("state");
                                temp.commissionLink = read.GetValue(4).ToString();
                                productionBatch.commissions.Add(temp);
                            }

                            read.Close();
                        }

                        //now get the transponders
                        foreach (UniC10Commission c in productionBatch.commissions)
                        {
                            int transponderID = 0;
                            command.CommandText = string.Format("SELECT NAME, TRANSPONDERID FROM CUSTOMER WHERE CUSTOMERID={0}",
                                c.customerID);
                            read = command.ExecuteReader();
                            if (read.Read())
                            {
                                c.customerName = read.GetString("name");
                                transponderID = read.GetInt32("transponderid");
                            }
                            // As in GetCommissions, a missing customer leads to a lookup of
                            // transponder id 0.
                            c.transType = DRAROTIA.Core.Transponders.TranspondersLib.GetTransponderName(transponderID);
                            read.Close();
                        }
                    }
                }
            }

            transaction.Commit();
            connection.Close();
            if (productionBatch != null)
                return productionBatch;
            else
                return null;
        }

        /// <summary>
        /// Lists every open production batch with its parsed card id selection and one commission,
        /// with customer name and transponder id taken from the joined rows. Unlike
        /// GetProductionBatchIDs, the coding batch's CLOSED flag is not checked here.
        /// </summary>
        public List<ProductionBatch> GetProductionBatches()
        {
            List<ProductionBatch> productionBatches = new List<ProductionBatch>();

            string extraWhereClause = "";

            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;


            // The joins expand each production batch into one row per commission of its coding
            // batch, and GROUP BY folds those into one row per batch. The commission, customer and
            // transponder columns therefore come from one of the joined rows. Batches whose coding
            // batch has no commission do not appear at all.
            command.CommandText = "SELECT pb.PRODUCTIONBATCHID, cus.NAME, com.COMMISSIONID, com.COMMISSIONLINKID, com.NAME, cb.BATCHNAME, cb.CODINGBATCHID, cus.TRANSPONDERID, pb.CARDIDRANGE, pb.CLOSED, pb.CSVINPUTFILE, pb.CSVFILENAME, pb.REQUIREUIDLIST, pb.GROUPID, pb.SPLITID, pb.CSVEXPORTDATE " +
                                  "FROM productionbatch pb, codingbatch cb, combicardbatch ccb, commissionversion cv, commission com, customer cus " +
                                  "WHERE pb.CLOSED=0 " +
                                  "AND pb.CODINGBATCHID = cb.CODINGBATCHID " +

                                  "AND ccb.CODINGBATCHID = cb.CODINGBATCHID " +
                                  "AND cv.COMMISSIONVERSIONID = ccb.COMMISSIONVERSIONID " +
                                  "AND com.COMMISSIONID = cv.COMMISSIONID " +

                                  "AND cus.CUSTOMERID = com.CUSTOMERID " +
                                  extraWhereClause +
                                  "GROUP BY pb.PRODUCTIONBATCHID;";
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                ProductionBatch productionBatch = new ProductionBatch();
                productionBatch.commissions = new List<UniC10Commission>();
                productionBatch.config = new ProductionConfig();
                productionBatch.config.cardIdList = new List<System.Numerics.BigInteger>();
                productionBatch.productionBatchId = read.GetUInt32(0);
                productionBatch.codingBatchId = read.GetUInt32(6);
                // CARDIDRANGE is parsed exactly as in GetProductionBatch, with the same three
                // forms and the same handling of bad entries.
                string cardIdRangeString = read.GetString(8);
                if (cardIdRangeString.StartsWith("#"))
                {
                    cardIdRangeString = cardIdRangeString.Replace("#", "");
                    productionBatch.config.mode = ProductionMode.TOTAL_COUNT;
                    productionBatch.config.numOfCards = Convert.ToInt32(cardIdRangeString);
                }
                else if (cardIdRangeString.Contains("-") && !cardIdRangeString.Contains(";"))
                {
                    string[] splittedRange = cardIdRangeString.Split('-');
                    productionBatch.config.mode = ProductionMode.RANGE;
                    if (!System.Numerics.BigInteger.TryParse(splittedRange[0], out productionBatch.config.numFrom))
                    {
                        productionBatch.config.numFrom = 0;
                    }

                    if (!System.Numerics.BigInteger.TryParse(splittedRange[1], out productionBatch.config.numTo))
                    {
                        productionBatch.config.numTo = 0;
                    }
                }
                else
                {
                    productionBatch.config.mode = ProductionMode.LIST;
                    string[] cardIdEntries = cardIdRangeString.Split(';');
                    foreach (string s in cardIdEntries)
                    {
                        if (string.IsNullOrEmpty(s))
                        {
                            continue;
                        }
                        if (s.Contains("-"))
                        {
                            string[] splittedRange = s.Split('-');
                            System.Numerics.BigInteger tempFrom;
                            System.Numerics.BigInteger tempTo;
                            if (!System.Numerics.BigInteger.TryParse(splittedRange[0], out tempFrom))
                            {
                                tempFrom = 0;
                            }

                            if (!System.Numerics.BigInteger.TryParse(splittedRange[1], out tempTo))
                            {
                                tempTo = 0;
                            }

                            if (tempFrom == 0 || tempTo == 0)
                            {
                                continue;
                            }
                            for (System.Numerics.BigInteger i = tempFrom; i <= tempTo; i++)
                            {
                                productionBatch.config.cardIdList.Add(i);
                            }

                        }
                        else
                        {
                            productionBatch.config.cardIdList.Add(System.Numerics.BigInteger.Parse(s));
                        }
                    }
                }
                productionBatch.codingBatchName = read.GetString(5);
                UniC10Commission commission = new UniC10Commission();
                commission.commissionID = read.GetUInt32(2);

                commission.commissionLink = read.GetValue(3).ToString();

                commission.customerName = read.GetString(1);
                commission.name = read.GetString(4);
                // Only this reader fills transponderID on the commission; GetProductionBatch sets
                // the transType name instead.
                commission.transponderID= read.GetUInt32(7);
                productionBatch.commissions.Add(commission);
                productionBatches.Add(productionBatch);
            }
            read.Close();


            transaction.Commit();
            connection.Close();
            return productionBatches;
        }

        /// <summary>
        /// Lists the open boom batches with their coding batch, the stored card id range text, and
        /// the commission and transponder ids of all commissions in the coding batch.
        /// </summary>
        public List<BoomBatch> GetBoomBatches()
        {
            List<BoomBatch> boomBatches = new List<BoomBatch>();

              var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //get all the unclosed boombatches with the corresponding commission, codingbatch name and customer name
            //as well as the range of cards to be included.
            command.CommandText =
                "SELECT BB.boomBatchId, CB.codingBatchId, CB.batchName, BB.cardIdRange, " +
                  "GROUP_CONCAT(COM.commissionid), GROUP_CONCAT(CUST.transponderId), CUST.name, COM.name " +
                  "FROM BoomBatch BB JOIN (CodingBatch CB, CombiCardBatch CCB, CommissionVersion CV, Commission COM, Customer CUST) " +
                  "ON BB.codingBatchId = CB.codingBatchId AND CCB.codingBatchId = CB.codingBatchId AND CCB.commissionVersionId = CV.commissionVersionId AND CV.commissionId = COM.commissionId AND COM.customerId = CUST.customerId " +
                  "WHERE BB.closed = 0 " +
                  "GROUP BY BB.boomBatchId;";

            // GROUP_CONCAT returns the ids of all joined rows as one comma-separated string per
            // boom batch. The customer and commission names come from one of those rows.
            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                BoomBatch boomBatch = new BoomBatch();

                boomBatch.boomBatchId = read.GetUInt32(0);
                boomBatch.codingBatchId = read.GetUInt32(1);
                boomBatch.codingBatchName = read.GetString(2);

                //the card id range is kept as string
                boomBatch.cardIDRange = read.GetString(3);

                //convert commissionIds CSV string to uint List
                boomBatch.commissionIds = Array.ConvertAll(read.GetString(4).Split(','), uint.Parse).ToList();

                //convert transponderIds CSV string to ushort List
                boomBatch.transponderIds = Array.ConvertAll(read.GetString(5).Split(','), ushort.Parse).ToList();


                // These names belong to one of the grouped rows. The id lists above were parsed
                // from strings such as "12,15" into [12, 15], and a non-numeric part would throw.
                boomBatch.firstCustomerName = read.GetString(6);
                boomBatch.firstCommissionName = read.GetString(7);

                boomBatches.Add(boomBatch);
            }
            read.Close();
            transaction.Commit();
            connection.Close();

            return boomBatches;
        }

        /// <summary>
        /// Returns the sheets of a boom batch, each with its cards: position, card id, coding
        /// result, UID and card id number. The card id number comes from the user input with
        /// INPUTFIELDTYPE 0 and is empty when there is none.
        /// </summary>
        public List<BoomSheet> GetBoomSheets(uint boomBatchId)
        {
            List<BoomSheet> boomSheets = new List<BoomSheet>();

              var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //get all boomsheet records of given boombatchId
            command.CommandText =
                  "SELECT boomSheetId, visibleSheetId FROM BoomSheet " +
                  $"WHERE boomBatchId={boomBatchId};";

            MySqlDataReader read = command.ExecuteReader();
            while (read.Read())
            {
                BoomSheet boomSheet = new BoomSheet();

                boomSheet.boomSheetId = read.GetUInt32(0);
                boomSheet.boomBatchId = boomBatchId;
                boomSheet.visibleSheetId = read.GetUInt32(1);
                boomSheet.boomSheetCards = new List<BoomSheetCard>();

                boomSheets.Add(boomSheet);
            }
            read.Close();

            //go through all boomsheets and get their cards
            //also get the userinput for the cardid
            foreach (BoomSheet bs in boomSheets)
            {
                // Cards are read without ORDER BY, so boomSheetCards follows the server's order,
                // and pos, not the list index, tells where a card sits on the sheet.
                command.CommandText =
                              "SELECT BSC.boomSheetCardId, BSC.pos, C.cardId, C.result, UI.inputValue, C.cardUid FROM BoomSheetCard BSC JOIN (Card C) " +
                              "ON BSC.cardId = C.cardId LEFT JOIN (UserInput UI) ON C.cardId = UI.cardId AND UI.inputFieldType = 0 " +
                              $"WHERE BSC.boomSheetId = {bs.boomSheetId};";

                read = command.ExecuteReader();

                while (read.Read())
                {
                    BoomSheetCard temp = new BoomSheetCard();

                    temp.boomSheetCardId = read.GetUInt32(0);
                    temp.pos = read.GetUInt32(1);
                    temp.cardID = read.GetUInt64(2);
                    // RESULT is read as a boolean, so any non-zero value counts as success.
                    temp.cardResult = read.GetBoolean(3);
                    temp.cardIDNumber = read.IsDBNull(4) ? "" : read.GetString(4);
                    temp.cardUID = read.GetString(5);

                    bs.boomSheetCards.Add(temp);
                }
                read.Close();
            }

            transaction.Commit();
            connection.Close();
            return boomSheets;
        }

        /// <summary>
        /// Creates one boom sheet for the batch and links the given cards to it in one transaction.
        /// pos is the card's index in cardIds, and null entries still use up their index, so [7,
        /// null, 9] stores card 7 at pos 0 and card 9 at pos 2.
        /// </summary>
        public void SaveBoomSheet(uint boomBatchId, uint visibleSheetId, List<ulong?> cardIds)
        {
            var connection = new MySqlConnection(UniC10ConnectionString);
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 180;
            MySqlTransaction transaction = connection.BeginTransaction();
            command.Connection = connection;
            command.Transaction = transaction;

            //store record to boomsheet
            command.CommandText =
                "INSERT INTO BoomSheet (boomBatchId, visibleSheetId) " +
                $"VALUES ({boomBatchId}, {visibleSheetId})";
            command.ExecuteNonQuery();
            // The new sheet id keys every BoomSheetCard row inserted below.
            long boomSheetId = command.LastInsertedId;

            //go through all cards of given list and add them in the boomsheet
            //note that for "null" in the list, we only skip the insertion into the boomsheet without increasing the position tag.
            for (int i = 0; i < cardIds.Count; i++)
            {
                if (cardIds[i] != null)
                {
                    command.CommandText =
                        "INSERT INTO BoomSheetCard (boomSheetId, cardId, pos) " +
                        $"VALUES ({boomSheetId}, {cardIds[i]} , {i})";
                    command.ExecuteNonQuery();
                }

            }

            transaction.Commit();
            connection.Close();
        }
    }
}
