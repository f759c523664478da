/*
 * Enumerates two options, Com with value 0 and CommonValue with value 1.
 */
namespace K.Model.Requests
{
    public enum CheckType
    {
        Com = 0,
        CommonValue = 1
    }
}
