namespace DRAROTIA.Core.Models
{
    /// <summary>
    /// Where pictures are kept: in a file named by pictureField, or in the database.
    /// </summary>
    public class PictureConfiguration
    {
        public bool picturesInFile { get; set; }
        public string pictureField { get; set; }
    }
}
