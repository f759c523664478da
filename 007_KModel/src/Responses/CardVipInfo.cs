/*
 * Declares CardVipInfo with no members, so an instance carries no data.
 */
namespace K.Model.Responses
{
    public class CardVipInfo
    {
    }
}
