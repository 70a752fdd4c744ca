/*
 * Three sort keys, date, name and type, numbered 0 to 2.
 */
namespace Intel.Widi.MediaShare.Client.Model
{
    public enum SortTypes
    {
        ByDate,
        ByName,
        ByType
    }
}
