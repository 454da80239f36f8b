// Stand-in for UXDivers.Grial's GrialIconsFont and LineAwesomeFont: glyph strings of the icon fonts.
namespace UXDivers.Grial
{
    public static class GrialIconsFont
    {
        public static string ArrowLeft = "\ue911";
        public static string Home = "\ue97f";
        public static string Inbox = "\ue982";
        public static string User = "\uea22";
        public static string WifiOff = "\uea3b";
    }

    public static class LineAwesomeFont
    {
        public static string AngleRight = "\uf105";
    }
}
