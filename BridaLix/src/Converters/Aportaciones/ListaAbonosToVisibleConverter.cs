namespace BridaLix.Converters.Aportaciones
{
    /// <summary>
    /// The payments block is shown only when the list has items, as ListaCargosToVisibleConverter.
    /// </summary>
    public class ListaAbonosToVisibleConverter : ListaCargosToVisibleConverter
    {
    }
}
