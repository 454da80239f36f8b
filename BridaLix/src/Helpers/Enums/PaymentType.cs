/*
 * Two explicitly numbered payment periods: Month is 1 and Annual is 2.
 */
namespace BridaLix.Helpers.Enums
{
    public enum PaymentType
    {
      Month = 1,
      Annual = 2
    }

     
}
