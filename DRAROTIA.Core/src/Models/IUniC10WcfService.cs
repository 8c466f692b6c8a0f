/*
 * Declares a stateless service contract; all behaviour comes from implementers. It covers
 * transponder lookup by name or index, users, customers and commissions, coding batches and their
 * protocol rows, laser layout saving, evaluation data, and production and sheet batches. Several
 * members report results through ref or out parameters instead of return values. A ref argument
 * must be an assigned variable whose contents the implementation may change. An out argument is
 * always assigned by an implementation that returns normally.
 */
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public interface IUniC10WcfService
    {
        List<string> GetTransponderNames();
        int GetTransponderId(string TransponderName);
        string GetTransponderName(int TransponderIndex);

        UniC10User GetUser(string name);

        List<UniC10Customer> GetCustomers(int transponderId);


        UniC10Commission GetCommission(uint commissionID, uint customerID, string customerName);
        //TEST METHOD!
        UniC10Commission GetCommissionWithLatestCommissionVersion(uint commissionID);
        List<UniC10Commission> GetCommissions(UniC10Commission commission);

        List<ProtocolSelection> GetProtocolSelection(uint commissionID);

        /// <summary>
        /// protocolEntry is passed by ref, so the implementation fills or replaces the caller's own
        /// entry instead of returning a new one.
        /// </summary>
        void GetProtocolSelectionDetail(ref ProtocolSelection protocolEntry, List<uint> linkedCommissionIDs);    
        /// <summary>
        /// Because newSelectionRow is ref, not out, the caller must assign it before the call.
        /// </summary>
        void CreateNewProtocol(string batchName, uint selectedCommissionVersionID, List<uint> commissionVersionIDs, ref ProtocolSelection newSelectionRow);   //returns the created batch entry

        List<List<ProtocolRow>> GetProtocolEntries(uint codingBatchID);
        /// <summary>
        /// Both out parameters must be assigned before any normal return, even when the result is
        /// false, so a caller can read errorCode after a failed save.
        /// </summary>
        bool SaveCardToProtocol(List<ProtocolCard> protocolCards, uint codingBatchID, ushort codedByUser, string programVersion, string readerName, string restartReason, out List<ProtocolRow> protocolRow, out int errorCode);
        /// <summary>
        /// counter is ref, so the caller's value goes in and the implementation may change it.
        /// </summary>
        bool GetProtocolExportList(uint codingBatchID, ref int counter, out List<ConflictData> conflictingUidData);

        bool SaveLaserLayoutFront(uint commissionID, string layoutName);
        bool SaveLaserLayoutBack(uint commissionID, string layoutName);

        bool RenameCodingBatch(uint codingBatchID, string newBatchName);
        List<AutomatCards> GetEvaluationData(System.DateTime startDate, System.DateTime endDate);


        //optional methods (database UserConfig)
        List<UniC10Customer> GetCustomersByUser(int transponderId, int userId);
        List<string> GetUserNames();

        void GetProtocolDetailWithoutCounter(ref ProtocolSelection protocolEntry, List<uint> linkedCommissionIDs);

        string GetWebserviceVersion();

        #region BOOM

        //Production_Batch
        List<uint> GetProductionBatchIDs();
        ProductionBatch GetProductionBatch(uint productionBatchId);
        List<ProductionBatch> GetProductionBatches();
        List<List<ProtocolRow>> GetProtocolEntries_ProductionBatch(uint codingBatchID);

        //Production_Batch several customer commission for boom sheets
        List<BoomBatch> GetBoomBatches();
        List<BoomSheet> GetBoomSheets(uint boomBatchId);
        /// <summary>
        /// cardIds is typed List&lt;ulong?&gt;, so individual entries may be null.
        /// </summary>
        void SaveBoomSheet(uint boomBatchId, uint visibleSheetId, List<ulong?> cardIds);
        #endregion
    }
}
