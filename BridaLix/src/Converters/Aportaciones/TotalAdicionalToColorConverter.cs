namespace BridaLix.Converters.Aportaciones
{
    /// <summary>
    /// Colour of the additional balance, as TotalToColorConverter.
    /// </summary>
    public class TotalAdicionalToColorConverter : TotalToColorConverter
    {
    }
}
