// Stand-in for the ZXing.Mobile namespace, which the app imports without using a member of it.
namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
    }
}
