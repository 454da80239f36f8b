namespace BridaLix
{
    /// <summary>
    /// Short date without hours in the current culture, e.g. "05/03/2024".
    /// </summary>
    public class DateWithoutHoursCultureConverter : DateCultureFormatConverter
    {
        protected override string Format => "dd/MM/yyyy";
    }
}
