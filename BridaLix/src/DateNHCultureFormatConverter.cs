namespace BridaLix
{
    /// <summary>
    /// Date without hours in the current culture, e.g. "05 marzo 2024".
    /// </summary>
    public class DateNHCultureFormatConverter : DateCultureFormatConverter
    {
        protected override string Format => "dd MMMM yyyy";
    }
}
