/*
 * Defines error enums for coding, the encoder and card reading, a production mode enum, and
 * mutable value structs for cards, commission versions, UIDs, evaluation counts, production
 * settings, protocol rows and user input. Each error enum has its success member first at 0, so a
 * default or zero-initialized result reads as success until it is assigned. The structs are copied
 * on assignment, but their string and List fields still refer to the same objects after a copy.
 */
using System;
using System.Numerics;

namespace DRAROTIA.Core.Models
{
    /// <summary>
    /// OK is 0, so default(CODING_ERR) and a cast from 0 both give OK.
    /// </summary>
    public enum CODING_ERR
    {
        OK, 
        CARD_ID_INVALID,
        INVALID_VARDATA,
        INVALID_CODINGSTATE,
        LICENCE_INVALID,
        COMBICODING_NOT_SUPPORTED,
        NO_CARD_IN_FIELD,
        CODING_ERROR,
        LASER_PARAMS,
    }

    public enum ERR_ENCODER
    {
        SUCCESSFUL,
        FILE_NOT_FOUND,
        READER_NOT_CONNECTED,
        READER_CANNOT_CODE_COMMISSION,
        LICENCE_NOT_VALID,
        CRC_FAILED,
        FILE_DEPRECATED,
        TRANS_TYPE_UNKNOWN,
        FILE_INVALID,
        EXT_DATA_FIELDS,
        DUPL_TRANSTYPES_IN_COMBI,
        NO_READER_TO_CODE_ALL_COMMISSIONS
    }

    public enum READ_CARD_ERR
    {
        OK,
        WRONG_CODING_STATE,
        NO_FILE_LOADED,
        NO_READER_CONNECTED,
        CANNOT_READ_TRANSPONDER,
        ZERO_OR_MORE_TRANSPONDER_IN_FIELD,
        DATA_CANNOT_BE_FOUND
    }

    public enum ProductionMode
    {
        TOTAL_COUNT,
        RANGE,
        LIST,
    }

    /// <summary>
    /// Created with new or as an array element, the struct has result false, both ids 0 and
    /// readerName null.
    /// </summary>
    public struct AutomatCards
    {
        public ulong cardId;
        public ulong cardGroupID;
        public bool result;
        public string readerName;       //for MultiAutomatClient
    }

    /// <summary>
    /// version, createdByUser and lastChangedByUser are UInt16, so they cannot exceed 65535; the
    /// two ids are UInt32.
    /// </summary>
    public struct CommissionVersion
    {
        public UInt32 commissionVersionID;
        public UInt32 commissionID;
        public UInt16 version;
        public string xmlFile;
        public bool skipCoding;
        public DateTime lastChangedDate;
        public UInt16 createdByUser;
        public string versionComment;
        public UInt16 lastChangedByUser;
    }

    public struct ConvertedUID
    {
        public string ID;
        public string name;
        public string value;
    }

    public struct EvaluationData
    {
        public string automatName;
        public int numTotal;
        public int numWeld;
        public int numLaserFront;
        public int numLaserBack;
        public int numOK;
        public int numFAIL;
    }

    public struct IAMPlusData    //not used anymore!
    {
        public int readerIndex;
        public string stamp;
        public int credits;
    }

    /// <summary>
    /// In a default instance mode is TOTAL_COUNT, numOfCards is 0 and cardIdList is null. Copying
    /// the struct copies only the list reference, so both copies share one list.
    /// </summary>
    public struct ProductionConfig
    {
        public ProductionMode mode;
        public int numOfCards;          //for production mode: TOTAL_COUNT
        public System.Collections.Generic.List<BigInteger> cardIdList;   //for production mode: list of card ids (split from string argument, delimited by ";")
        public BigInteger numFrom;        //for production mode: range, range card ids from
        public BigInteger numTo;          //for production mode: range, range card ids to
    }

    public struct ProtocolRow
    {
        public UInt64 cardId;
        public UInt64 cardGroupId;
        public string UID;
        public DateTime createdDate;
        public bool codingResult;
        public string codingError;
        public string cardIDNumber;     //Kortennummer zur Anzeige auf dem Proto-Tab
        public string chipType;
        public string chipVersion;
    }

    /// <summary>
    /// A default instance has fieldType CardIDNumber and source Human, the first members of those
    /// enums.
    /// </summary>
    public struct UserInput
    {
        public UserInputFieldTypeEnum fieldType;
        public UserInputSourceEnum source;

        public string fieldName;     //only used for customFieldType ExtDataSrc
        public string value;        //value to be coded as ID(number) or VarDatas Card ID number   
    }

}
