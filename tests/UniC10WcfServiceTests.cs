/*
 * Exercises UniC10WcfService against a MariaDB test database. The constructor points the service
 * at it and empties every table used. Small helpers insert users, customers, commissions and
 * versions with parameterised SQL and return the new auto-increment ids. Each test builds just the
 * rows it needs, calls the service and compares the returned objects with those ids. Protocols
 * follow a fixed order: the versions come first, NewProtocol then creates the coding batch from
 * them, and Save stores coded cards into it. The protocol, export, evaluation, production and boom
 * queries read those saved cards back.
 */
using DRAROTIA.Core.Extensions;
using DRAROTIA.Core.Models;
using DRAROTIA.Core.Transponders;
using DRAROTIA.Core.UniC10_Plugin_CRC;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// UniC10WcfService against the local MariaDB prepared by .ci/mariadb-setup.sh (user unic10/unic10).
    /// Every test starts on empty tables and writes its own rows.
    /// </summary>
    public class UniC10WcfServiceTests
    {
        /// <summary>
        /// The service receives the same host, port, user and password through SetUniC10Connection.
        /// </summary>
        private const string Db = "Server=127.0.0.1;Port=3306;Database=unic10;Uid=unic10;Pwd=unic10;";
        /// <summary>
        /// Looked up by name, so tests need not know the transponder's number; it is the default
        /// for new customers.
        /// </summary>
        private static readonly int Mifare = TranspondersLib.GetTransponderId("Mifare Classic 1k");
        private readonly UniC10WcfService service = new UniC10WcfService();

        public UniC10WcfServiceTests()
        {
            service.SetUniC10Connection("127.0.0.1", "3306", "unic10", "unic10");
            // All tables are emptied in one multi-statement command, so each test starts without
            // rows.
            Insert(string.Concat(new[] { "USER", "COUNTRY", "USERCOUNTRY", "CUSTOMER", "COMMISSION", "COMMISSIONVERSION", "CODINGBATCH", "COMBICARDBATCH", "CARDGROUP", "CARD",
                "CARDLASERLAYOUT", "USERINPUT", "CODINGPROCESS", "PRODUCTIONBATCH", "BOOMBATCH", "BOOMSHEET", "BOOMSHEETCARD" }.Select(t => "DELETE FROM " + t + ";")));
        }

        private static uint Insert(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(Db))
            {
                connection.Open();
                var command = new MySqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                command.ExecuteNonQuery();
                return (uint)command.LastInsertedId;
            }
        }

        /// <summary>
        /// active is an object, so tests can pass 1, 0 or DBNull.
        /// </summary>
        private static uint User(string name, int role, object active) =>
            Insert("INSERT INTO USER (LOGNAME, ROLEID, USERPW, ACTIVE) VALUES (@p0, @p1, 'pw', @p2)", name, role, active);

        /// <summary>
        /// A transponder of 0 picks Mifare, and a missing active becomes 1, so DBNull has to be
        /// passed to store NULL.
        /// </summary>
        private static uint Customer(string name, int transponder = 0, object country = null, object active = null) =>
            Insert("INSERT INTO CUSTOMER (NAME, TRANSPONDERID, COUNTRYID, ACTIVE) VALUES (@p0, @p1, @p2, @p3)", name, transponder == 0 ? Mifare : transponder, country, active ?? 1);

        /// <summary>
        /// STATE is fixed at 2. The link name and sort index let tests put commissions into one
        /// linked group and order them.
        /// </summary>
        private static uint Commission(uint customer, string name, string link = null, int sort = 0, object active = null) =>
            Insert("INSERT INTO COMMISSION (CUSTOMERID, NAME, STATE, COMMISSIONLINKID, LINKSORTINDEX, ACTIVE) VALUES (@p0, @p1, 2, @p2, @p3, @p4)", customer, name, link, sort, active ?? 1);

        /// <summary>
        /// The XML is stored as ISO-8859-1 bytes and the comment as UTF-8 bytes. The default XML
        /// has skipCoding 0 and no transponder type.
        /// </summary>
        private static uint Version(uint commission, int version, string xml = "<commission crc=\"0000\" skipCoding=\"0\"><transponder></transponder></commission>", string comment = "") =>
            Insert("INSERT INTO COMMISSIONVERSION (COMMISSIONID, VERSION, XMLFILE, LASTCHANGEDDATE, CREATEDBYUSER, VERSIONCOMMENT, LASTCHANGEDBYUSER) VALUES (@p0, @p1, @p2, NOW(), 1, @p3, 1)",
                commission, version, Encoding.GetEncoding("iso-8859-1").GetBytes(xml), Encoding.UTF8.GetBytes(comment));

        /// <summary>
        /// Each card carries one CardIDNumber input; a failed card gets the short description
        /// "failed".
        /// </summary>
        private static ProtocolCard Card(uint version, string uid, string number, bool ok = true, string reader = null) =>
            new ProtocolCard { commissionVersionID = version, UID = uid, codingResult = ok, shortDesc = ok ? "" : "failed", readerName = reader,
                userInputs = new List<UserInput> { new UserInput { fieldType = UserInputFieldTypeEnum.CardIDNumber, fieldName = "", value = number } } };

        private ProtocolSelection NewProtocol(string name, params uint[] versions)
        {
            var row = new ProtocolSelection();
            // The first version also serves as the main version; the selection is filled through
            // ref.
            service.CreateNewProtocol(name, versions[0], versions.ToList(), ref row);
            return row;
        }

        private List<ProtocolRow> Save(uint codingBatch, params ProtocolCard[] cards)
        {
            List<ProtocolRow> rows;
            int error;
            // Every save through this helper must succeed with error 0; the returned rows carry
            // the new card ids.
            Assert.True(service.SaveCardToProtocol(cards.ToList(), codingBatch, 1, "1.0", "READER", "", out rows, out error));
            Assert.Equal(0, error);
            return rows;
        }

        [Fact]
        public void GetUserFindsOnlyActiveUsers()
        {
            uint anna = User("anna", 3, 1);
            User("bob", 0, 0);

            UniC10User user = service.GetUser("anna");
            // Ids and the role come back as ushort; an inactive user and an unknown name both give
            // null.
            Assert.Equal(new object[] { (ushort)anna, "anna", (ushort)3, "pw" }, new object[] { user.userID, user.logname, user.roleID, user.storedPw });
            Assert.Null(service.GetUser("bob"));
            Assert.Null(service.GetUser("nobody"));
            Assert.Equal(new[] { "anna" }, service.GetUserNames());
        }

        [Fact]
        public void CustomersComeWithTheirActiveCommissionsAndAsTheUserMaySeeThem()
        {
            uint germany = Insert("INSERT INTO COUNTRY (NAME) VALUES ('Germany')");
            uint alpha = Customer("Alpha", country: germany);
            Customer("Beta");
            Customer("Gamma", transponder: TranspondersLib.GetTransponderId("Legic Prime"));
            // Delta has NULL in ACTIVE and Gamma another transponder, so neither may appear in the
            // Mifare lists.
            Customer("Delta", active: DBNull.Value);
            Commission(alpha, "C1");
            Commission(alpha, "C0", active: DBNull.Value);
            // An admin with role 0, two role-1 users of whom only local is tied to the country,
            // and an inactive role-0 user.
            uint admin = User("admin", 0, 1), local = User("local", 1, 1), other = User("other", 1, 1), gone = User("gone", 0, 0);
            Insert("INSERT INTO USERCOUNTRY (USERID, COUNTRYID) VALUES (@p0, @p1)", local, germany);

            List<UniC10Customer> customers = service.GetCustomers(Mifare);
            // Alpha and Beta come back in insert order, and the inactive C0 is not listed under
            // Alpha.
            Assert.Equal(new[] { "Alpha", "Beta" }, customers.Select(c => c.name));
            UniC10Commission commission = Assert.Single(customers[0].commissions);
            Assert.Equal(new[] { "C1", "Alpha", "Mifare Classic 1k" }, new[] { commission.name, commission.customerName, commission.transType });
            Assert.Empty(customers[1].commissions);

            Func<uint, IEnumerable<string>> visible = user => service.GetCustomersByUser(Mifare, (int)user).Select(c => c.name);
            // In the per-user list, a customer with a country is named with the country in
            // brackets first. Role 0 sees every customer, while local sees only the customers of
            // its country. other, with no country of its own, sees only the customer without one,
            // and the inactive user sees none.
            Assert.Equal(new[] { "[Germany]Alpha", "Beta" }, visible(admin));
            Assert.Equal(new[] { "[Germany]Alpha" }, visible(local));
            Assert.Equal(new[] { "Beta" }, visible(other));
            Assert.Empty(visible(gone));
        }

        [Fact]
        public void CommissionsComeWithTheirLatestVersionAndRecomputedCrc()
        {
            uint customer = Customer("Alpha");
            // second is inserted first but has sort index 1, so the linked list below must be
            // ordered by sort index, not by id.
            uint second = Commission(customer, "Second", "L", 1), first = Commission(customer, "First", "L", 0);
            // The front layout is stored with a backslash prefix and must come back as the bare
            // file name.
            Insert("UPDATE COMMISSION SET LASERLAYOUTFRONT='\\\\front.lay' WHERE COMMISSIONID=@p0", first);
            Version(first, 1);
            Version(second, 1);
            // Version 2 sets skipCoding to 1, a transponder type and a layout reference, and holds
            // a non-ASCII character to check the ISO-8859-1 round trip.
            string xml = "<commission crc=\"0000\" skipCoding=\"1\"><transponder type=\"Mifare Classic 1k\"></transponder><laserLayout layoutFileRef=\"\\legacy.lay\"/>ä</commission>";
            uint latest = Version(second, 2, xml, "Größe");

            // A commission with only commissionLink set asks for every commission in that link.
            List<UniC10Commission> linked = service.GetCommissions(new UniC10Commission { commissionLink = "L" });
            Assert.Equal(new[] { first, second }, linked.Select(c => c.commissionID));
            Assert.Equal("front.lay", linked[0].LaserLayoutFront);
            CommissionVersion version = linked[1].commissionVersion;
            string expected = xml;
            // The expected XML is the stored one passed through ConvertToPluginCRC, which must
            // change it. This shows that the service does not return the stored text as is.
            CRC_Converter.ConvertToPluginCRC(ref expected);
            Assert.NotEqual(xml, expected);
            // Only the latest version, 2, comes back, with its comment decoded from UTF-8.
            // skipCoding can only come from the XML, since the insert has no such column.
            Assert.Equal(new object[] { latest, (ushort)2, expected, "Größe", true }, new object[] { version.commissionVersionID, version.version, version.xmlFile, version.versionComment, version.skipCoding });
            // With no layout column set, the front layout is taken from the XML's layoutFileRef,
            // again without the backslash.
            Assert.Equal(new[] { "legacy.lay", "Alpha", "Mifare Classic 1k" }, new[] { linked[1].LaserLayoutFront, linked[1].customerName, linked[1].transType });

            Assert.Equal(latest, service.GetCommissionWithLatestCommissionVersion(second).commissionVersion.commissionVersionID);
            UniC10Commission single = service.GetCommission(second, customer, "Alpha");
            Assert.Equal(new object[] { "Second", "L", latest, "Mifare Classic 1k" }, new object[] { single.name, single.commissionLink, single.commissionVersion.commissionVersionID, single.transType });
        }

        [Fact]
        public void LaserLayoutsAreSavedToTheCommission()
        {
            uint commission = Commission(Customer("Alpha"), "C1");

            // The back layout contains an apostrophe, which must survive the save. An id one past
            // the only commission matches nothing and returns false.
            Assert.True(service.SaveLaserLayoutFront(commission, "front.lay"));
            Assert.True(service.SaveLaserLayoutBack(commission, "back's.lay"));
            Assert.False(service.SaveLaserLayoutFront(commission + 1, "front.lay"));
            // Customer id 0 and an empty name are passed, since only the layouts are checked.
            UniC10Commission saved = service.GetCommission(commission, 0, "");
            Assert.Equal(new[] { "front.lay", "back's.lay" }, new[] { saved.LaserLayoutFront, saved.LaserLayoutBack });
        }

        [Fact]
        public void SavedCardsComeBackFromTheProtocol()
        {
            uint customer = Customer("Alpha");
            uint v1 = Version(Commission(customer, "A", "L", 0), 1), v2 = Version(Commission(customer, "B", "L", 1), 1);
            ProtocolSelection protocol = NewProtocol("batch", v1, v2);

            ProtocolCard first = Card(v1, "AA", "007");
            first.userInputs.Add(new UserInput { fieldType = UserInputFieldTypeEnum.VarData, fieldName = "name", value = "Anna" });
            List<ProtocolRow> saved = Save(protocol.codingBatchID, first, Card(v2, "BB", "7"));
            List<ProtocolRow> rows;
            int error;
            // Two cards with different numbers fail with error 2. The same number with the
            // versions in reverse order fails with error 1. Neither failed save leaves a group,
            // since the protocol below still holds just one.
            Assert.False(service.SaveCardToProtocol(new List<ProtocolCard> { Card(v1, "CC", "8"), Card(v2, "DD", "9") }, protocol.codingBatchID, 1, "1.0", "R", "", out rows, out error));
            Assert.Equal(2, error);
            Assert.False(service.SaveCardToProtocol(new List<ProtocolCard> { Card(v2, "CC", "8"), Card(v1, "DD", "8") }, protocol.codingBatchID, 1, "1.0", "R", "", out rows, out error));
            Assert.Equal(1, error);

            // The single group keeps the ids and order of the first save, shares one nonzero group
            // id and carries the creation time to the second.
            List<ProtocolRow> group = Assert.Single(service.GetProtocolEntries(protocol.codingBatchID));
            Assert.Equal(saved.Select(r => r.cardId), group.Select(r => r.cardId));
            Assert.Equal(new[] { "AA", "BB" }, group.Select(r => r.UID));
            Assert.True(group.All(r => r.codingResult && r.cardGroupId != 0 && r.cardGroupId == group[0].cardGroupId));
            Assert.Equal(saved[0].createdDate.ToString("s"), group[0].createdDate.ToString("s"));
            // The first card was saved as 007, yet the production batch view gives both numbers as
            // 7, so leading zeros are dropped there.
            Assert.Equal(new[] { "7", "7" }, Assert.Single(service.GetProtocolEntries_ProductionBatch(protocol.codingBatchID)).Select(r => r.cardIDNumber));
        }

        [Fact]
        public void ProtocolSelectionDescribesTheCodingBatches()
        {
            uint customer = Customer("Alpha");
            uint a = Commission(customer, "A", "L", 0), b = Commission(customer, "B", "L", 1);
            uint va = Version(a, 1), vb = Version(b, 1);
            ProtocolSelection single = NewProtocol("single", va), linked = NewProtocol("linked", va, vb);
            // The single-version batch is closed directly in the table.
            Insert("UPDATE CODINGBATCH SET CLOSED=1 WHERE CODINGBATCHID=@p0", single.codingBatchID);
            Save(linked.codingBatchID, Card(va, "AA", "1"), Card(vb, "BB", "1"));
            Assert.True(service.RenameCodingBatch(linked.codingBatchID, "renamed"));

            List<ProtocolSelection> selections = service.GetProtocolSelection(a);
            // Both batches include commission a, so both selections come back, in creation order.
            Assert.Equal(new[] { single.combiCardBatchID, linked.combiCardBatchID }, selections.Select(s => s.combiCardBatchID));
            ProtocolSelection detail = selections[1];
            service.GetProtocolSelectionDetail(ref detail, new List<uint> { a, b });
            // The linked batch shows its new name and counts one card for the two-card group. It
            // is also linked, selectable and open.
            Assert.Equal(new object[] { "renamed", 1u, true, true, false }, new object[] { detail.batchName, detail.numOfCards, detail.IsLinked, detail.IsSelectable, detail.IsClosed });
            Assert.InRange(detail.lastCoding, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
            detail = selections[0];
            // The variant without counter leaves the card count at 0 and shows the closed single
            // batch as not selectable.
            service.GetProtocolDetailWithoutCounter(ref detail, new List<uint> { a, b });
            Assert.Equal(new object[] { "single", 0u, false, false, true }, new object[] { detail.batchName, detail.numOfCards, detail.IsLinked, detail.IsSelectable, detail.IsClosed });
        }

        [Fact]
        public void ExportListReportsAConflictingUid()
        {
            uint version = Version(Commission(Customer("Alpha"), "A"), 1);
            uint batch = NewProtocol("batch", version).codingBatchID;
            Save(batch, Card(version, "AA", "1"));
            Save(batch, Card(version, "AA", "2"));
            Save(batch, Card(version, "CC", "3", false));

            int counter = 0;
            List<ConflictData> conflicts;
            // UID AA was saved on cards 1 and 2, and card CC failed. The counter ends at 2, and
            // the one conflict holds the two AA records in save order, each with a single input.
            Assert.True(service.GetProtocolExportList(batch, ref counter, out conflicts));
            Assert.Equal(2, counter);
            ConflictData conflict = Assert.Single(conflicts);
            Assert.Equal(new[] { "1", "2" }, conflict.conflictingRecords.Select(r => Assert.Single(r).inputValue));
            Assert.All(conflict.conflictingRecords, r => Assert.Equal("AA", r[0].cardUID));
        }

        [Fact]
        public void EvaluationDataListsTheCampusReadersCards()
        {
            uint version = Version(Commission(Customer("Alpha"), "A"), 1);
            uint batch = NewProtocol("batch", version).codingBatchID;
            ulong campus = Save(batch, Card(version, "AA", "1", false, "CAMPUS_2"))[0].cardId;
            Save(batch, Card(version, "BB", "2", true, "OFFICE"));

            // Only the card read by CAMPUS_2 is listed, even though it failed. The OFFICE card is
            // left out, and the lone card's group id comes back as 0.
            AutomatCards card = Assert.Single(service.GetEvaluationData(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1)));
            Assert.Equal(new object[] { campus, 0ul, false, "CAMPUS_2" }, new object[] { card.cardId, card.cardGroupID, card.result, card.readerName });
            // A window that starts after the save lists nothing.
            Assert.Empty(service.GetEvaluationData(DateTime.Now.AddHours(1), DateTime.Now.AddHours(2)));
        }

        [Fact]
        public void ProductionBatchesOfOpenCodingBatches()
        {
            uint customer = Customer("Alpha");
            uint commission = Commission(customer, "A");
            uint batch = NewProtocol("batch", Version(commission, 1)).codingBatchID;
            // CARDIDRANGE uses ';' between parts and '-' for spans. 1;3-5 expands to the list
            // 1,3,4,5, while a single span gives RANGE mode with its two ends.
            uint listed = Insert("INSERT INTO PRODUCTIONBATCH (CODINGBATCHID, CARDIDRANGE) VALUES (@p0, '1;3-5')", batch);
            uint ranged = Insert("INSERT INTO PRODUCTIONBATCH (CODINGBATCHID, CARDIDRANGE) VALUES (@p0, '100-200')", batch);
            uint closed = Insert("INSERT INTO PRODUCTIONBATCH (CODINGBATCHID, CARDIDRANGE, CLOSED) VALUES (@p0, '#10', 1)", batch);

            // Only the open production batches are listed, in id order; the closed one also gives
            // null when asked for directly.
            Assert.Equal(new[] { listed, ranged }, service.GetProductionBatchIDs());
            ProductionBatch production = service.GetProductionBatch(listed);
            Assert.Equal(new object[] { batch, "batch", ProductionMode.LIST, "1,3,4,5" }, new object[] { production.codingBatchId, production.codingBatchName, production.config.mode, string.Join(",", production.config.cardIdList) });
            UniC10Commission c = Assert.Single(production.commissions);
            Assert.Equal(new object[] { commission, "A", "Alpha", "Mifare Classic 1k" }, new object[] { c.commissionID, c.name, c.customerName, c.transType });
            Assert.Null(service.GetProductionBatch(closed));

            List<ProductionBatch> all = service.GetProductionBatches();
            Assert.Equal(new[] { listed, ranged }, all.Select(p => p.productionBatchId));
            Assert.Equal(new object[] { ProductionMode.RANGE, "100", "200", (uint)Mifare }, new object[] { all[1].config.mode, all[1].config.numFrom.ToString(), all[1].config.numTo.ToString(), all[1].commissions[0].transponderID });

            // Deactivating the batch's only commission makes the production batch come back null.
            Insert("UPDATE COMMISSION SET ACTIVE=NULL WHERE COMMISSIONID=@p0", commission);
            Assert.Null(service.GetProductionBatch(listed));
        }

        [Fact]
        public void BoomSheetsHoldTheirCardsByPosition()
        {
            uint customer = Customer("Alpha");
            uint a = Commission(customer, "A", "L", 0), b = Commission(customer, "B", "L", 1);
            uint va = Version(a, 1), vb = Version(b, 1);
            uint batch = NewProtocol("batch", va, vb).codingBatchID;
            List<ProtocolRow> cards = Save(batch, Card(va, "AA", "5"), Card(vb, "BB", "5"));
            uint boom = Insert("INSERT INTO BOOMBATCH (CODINGBATCHID, CARDIDRANGE) VALUES (@p0, '1-10')", batch);
            // The second boom batch on the same coding batch is closed, so only the first is
            // listed.
            Insert("INSERT INTO BOOMBATCH (CODINGBATCHID, CARDIDRANGE, CLOSED) VALUES (@p0, '1-10', 1)", batch);

            BoomBatch boomBatch = Assert.Single(service.GetBoomBatches());
            Assert.Equal(new object[] { boom, batch, "batch", "1-10", "Alpha" }, new object[] { boomBatch.boomBatchId, boomBatch.codingBatchId, boomBatch.codingBatchName, boomBatch.cardIDRange, boomBatch.firstCustomerName });
            // Commission ids are sorted before comparing, so their order in the result is not
            // checked.
            Assert.Equal(new[] { a, b }, boomBatch.commissionIds.OrderBy(id => id));
            Assert.Equal(new[] { (ushort)Mifare, (ushort)Mifare }, boomBatch.transponderIds);

            // Positions follow the list index: the first card goes to 0, the null leaves position
            // 1 empty and the second card goes to 2. The 7 comes back as visibleSheetId.
            service.SaveBoomSheet(boom, 7, new List<ulong?> { cards[0].cardId, null, cards[1].cardId });
            BoomSheet sheet = Assert.Single(service.GetBoomSheets(boom));
            Assert.Equal(7u, sheet.visibleSheetId);
            // Sorted by position, the sheet holds only the two cards, at 0 and 2, with their UIDs,
            // number 5 and success.
            Assert.Equal(new[] { "0 AA 5 True", "2 BB 5 True" }, sheet.boomSheetCards.OrderBy(c => c.pos).Select(c => $"{c.pos} {c.cardUID} {c.cardIDNumber} {c.cardResult}"));
        }
    }
}
