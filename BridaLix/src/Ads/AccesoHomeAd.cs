/*
 * Adds no members; only its type sets it apart from other HomeAd items.
 */
namespace BridaLix.Ads
{
    public class AccesoHomeAd : HomeAd
    {
    }
}
