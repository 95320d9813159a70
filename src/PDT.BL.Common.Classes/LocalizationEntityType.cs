namespace PDT.BL.Common.Classes
{
    /// <summary>
    /// Kinds of entities whose names are stored per language.
    /// </summary>
    public class LocalizationEntityType
    {
        public enum TypesEnum
        {
            DowntimeTypeKey = 1,
            DowntimeTypeGroupKey = 2,
            ChangeOvertimeDTTypeKey = 3
        }
    }
}
