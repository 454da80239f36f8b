namespace BridaLix
{
    /// <summary>
    /// Readable names for the glyphs of the Line Awesome icon font (font family resource
    /// "LineAwesome"), in the pattern of GrialIconsFont. The values are private-use placeholders,
    /// one per name in alphabetical order from U+F100; they draw the intended symbol only once
    /// they are set to the font's own code points.
    /// </summary>
    public class LineAwesomeFont
    {
        public static string AngleRight = "\uf100";

        public static string Bank = "\uf101";

        public static string Bell = "\uf102";

        public static string Book = "\uf103";

        public static string Bullhorn = "\uf104";

        public static string CalendarCheckO = "\uf105";

        public static string Car = "\uf106";

        public static string Check = "\uf107";

        public static string Clipboard = "\uf108";

        public static string Close = "\uf109";

        public static string Comments = "\uf10a";

        public static string CreditCard = "\uf10b";

        public static string Diamond = "\uf10c";

        public static string Dollar = "\uf10d";

        public static string Edit = "\uf10e";

        public static string EllipsisV = "\uf10f";

        public static string Exchange = "\uf110";

        public static string FileO = "\uf111";

        public static string Gear = "\uf112";

        public static string Group = "\uf113";

        public static string Image = "\uf114";

        public static string InfoCircle = "\uf115";

        public static string Link = "\uf116";

        public static string Paperclip = "\uf117";

        public static string Phone = "\uf118";

        public static string Plus = "\uf119";

        public static string Qrcode = "\uf11a";

        public static string Shield = "\uf11b";

        public static string Ticket = "\uf11c";

        public static string Trash = "\uf11d";

        public static string Trophy = "\uf11e";

        public static string Truck = "\uf11f";

        public static string User = "\uf120";

        public static string VideoCamera = "\uf121";

        public static string Warning = "\uf122";
    }
}
