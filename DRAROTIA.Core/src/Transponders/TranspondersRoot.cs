/*
 * Lists the chip types as stored transponder ids. Numbering starts at 1, and each later member
 * takes the next integer.
 */
namespace DRAROTIA.Core.Transponders
{
    /// <summary>
    /// Chip types; the values are the transponder ids stored with a customer, 0 being none.
    /// </summary>
    public enum TranspondersRoot
    {
        Transponder_LEGIC_PRIME = 1,
        Transponder_LEGIC_ADVANT,
        Transponder_MIFARE_1K,
        Transponder_MIFARE_4K,
        Transponder_MIFARE_UL,
        Transponder_NTAG_21x,
        Transponder_MIFARE_DESFIRE,
        Transponder_MIFARE_PLUS,
        Transponder_HITAG1,
        Transponder_HITAG2,
        Transponder_HITAGS,
        Transponder_HIDPLUS,
        Transponder_Q5,
        Transponder_HID,
        Transponder_EM4450,
        Transponder_ICODE_SLI,
        Transponder_ISO_15693,
        Transponder_SLE4442,
        Transponder_SMARTMX,
        Transponder_GEMALTO_NET,
        Transponder_GEMALTO_4T,
        Transponder_NFC_A_1,
        Transponder_GEN2,
        /// <summary>
        /// The implicit values run on, so Transponder_MIFARE_1K is 3 and Transponder_PRINT_ONLY is
        /// 24. Inserting a member shifts every later stored id.
        /// </summary>
        Transponder_PRINT_ONLY
    }
}
