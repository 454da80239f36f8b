// Stand-in for UXDivers.Grial's BorderStyle: the border kinds the themes name.
namespace UXDivers.Grial
{
    public enum BorderStyle
    {
        None,
        Rect,
        RoundRect
    }
}
