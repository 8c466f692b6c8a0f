namespace DRAROTIA.Core.Models
{
    public enum CodingFieldSource
    {
        Database,
        FixedValue,
        Salto,
    }

    public enum ExportAction
    {
        INSERT,
        UPDATE,
        DELETE,
        PictureUpdate
    }

    public enum ExportType
    {
        FILE,
        IMG,
        MAIL,
        DATABASE
    }

    public enum UserInputFieldTypeEnum
    {
        CardIDNumber,
        VarData,
        ExtDataSrc,
    }

    /// <summary>
    /// Records how a card number reached the encoder, so automatic and manual input can be told
    /// apart.
    /// </summary>
    public enum UserInputSourceEnum
    {
        Human,              //card number was send directly (software developer or when "Other Number" was encoded)
        ReadFromSelf,       //software client invoked "Read and compare" from MultiAutomatServiceClient class or SKV
        Ocr,                //card number was read by the OCR cameras
        OcrManual,          //card number was read by the OCR cameras and was manually rejected or corrected
    }

    /// <summary>
    /// Format in which a variable data value is entered before coding.
    /// </summary>
    public enum VarDataInputType
    {
        ASCII,
        HEX,
        DEC,
        BCD
    }
}
