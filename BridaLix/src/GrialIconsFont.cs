namespace BridaLix
{
    /// <summary>
    /// The class is not static but has no instance members, so an instance would carry nothing and
    /// every use goes through the type name. The fields are neither const nor readonly, so they are
    /// not compile-time constants and cannot serve as case labels or attribute arguments. An
    /// assignment to one of them anywhere changes the glyph that every later reader gets.
    /// </summary>
    public class GrialIconsFont
    {
        public static string AccountCircle = "\ue900";

        public static string Activity = "\ue901";

        public static string Airplay = "\ue902";

        public static string AlertCircle = "\ue903";

        public static string AlertInfo = "\ue904";

        public static string AlertOctagon = "\ue905";

        public static string AlertTriangle = "\ue906";

        public static string Anchor = "\ue907";

        public static string Aperture = "\ue908";

        public static string Archive = "\ue909";

        /// <summary>
        /// Entries are grouped by name prefix, and within a group a bare name follows its suffixed
        /// forms: ArrowDownLeft and ArrowDownRight come before ArrowDown. Position in the list
        /// therefore does not match a plain sort of the C# names.
        /// </summary>
        public static string ArrowCircleDown = "\ue90a";

        public static string ArrowCircleLeft = "\ue90b";

        public static string ArrowCircleRight = "\ue90c";

        public static string ArrowCircleUp = "\ue90d";

        public static string ArrowDownLeft = "\ue90e";

        public static string ArrowDownRight = "\ue90f";

        public static string ArrowDown = "\ue910";

        public static string ArrowLeft = "\ue911";

        public static string ArrowRight = "\ue912";

        public static string ArrowUpLeft = "\ue913";

        public static string ArrowUpRight = "\ue914";

        public static string ArrowUp = "\ue915";

        public static string AtSign = "\ue916";

        public static string AudioFastForward = "\ue917";

        public static string AudioPauseCircle = "\ue918";

        public static string AudioPause = "\ue919";

        public static string AudioPlayCircle = "\ue91a";

        public static string AudioPlay = "\ue91b";

        public static string AudioRepeat = "\ue91c";

        public static string AudioRewind = "\ue91d";

        public static string AudioSkipBack = "\ue91e";

        public static string AudioSkipForward = "\ue91f";

        public static string Award = "\ue920";

        public static string BarChart = "\ue921";

        public static string BarChart2 = "\ue922";

        public static string BatteryCharging = "\ue923";

        public static string Battery = "\ue924";

        public static string BellOff = "\ue925";

        public static string Bell = "\ue926";

        public static string Bluetooth = "\ue927";

        public static string BookOpen = "\ue928";

        public static string Book = "\ue929";

        public static string Bookmark = "\ue92a";

        public static string Box = "\ue92b";

        public static string Briefcase = "\ue92c";

        public static string Calendar = "\ue92d";

        public static string CameraOff = "\ue92e";

        public static string Camera = "\ue92f";

        public static string CardAmazonPay = "\ue930";

        public static string CardAmerican = "\ue931";

        public static string CardApplePay = "\ue932";

        public static string CardMaster = "\ue933";

        public static string CardPaypal = "\ue934";

        public static string CardVisa = "\ue935";

        public static string Carousel = "\ue936";

        public static string Cast = "\ue937";

        public static string CheckCircle = "\ue938";

        public static string CheckSquare = "\ue939";

        public static string Check = "\ue93a";

        public static string ChevronDown = "\ue93b";

        public static string ChevronLeft = "\ue93c";

        public static string ChevronRight = "\ue93d";

        public static string ChevronUp = "\ue93e";

        public static string ChevronsDown = "\ue93f";

        public static string ChevronsLeft = "\ue940";

        public static string ChevronsRight = "\ue941";

        public static string ChevronsUp = "\ue942";

        public static string Clipboard = "\ue943";

        public static string Clock = "\ue944";

        public static string CloseCircle = "\ue945";

        public static string CloseSquare = "\ue946";

        public static string Close = "\ue947";

        public static string Code = "\ue948";

        public static string ColorPalette = "\ue949";

        public static string Compass = "\ue94a";

        public static string Copy = "\ue94b";

        public static string CornerDownLeft = "\ue94c";

        public static string CornerDownRight = "\ue94d";

        public static string CornerLeftDown = "\ue94e";

        public static string CornerLeftUp = "\ue94f";

        public static string CornerRightDown = "\ue950";

        public static string CornerRightUp = "\ue951";

        public static string CornerUpLeft = "\ue952";

        public static string CornerUpRight = "\ue953";

        public static string Cpu = "\ue954";

        public static string CreditCard = "\ue955";

        public static string Crop = "\ue956";

        public static string Crosshair = "\ue957";

        public static string Dashboard = "\ue958";

        public static string Database = "\ue959";

        public static string Diamond = "\ue95a";

        public static string Disc = "\ue95b";

        public static string DollarSign = "\ue95c";

        public static string DownloadCloud = "\ue95d";

        public static string Download = "\ue95e";

        public static string Droplet = "\ue95f";

        public static string Edit = "\ue960";

        public static string Edit2 = "\ue961";

        public static string Edit3 = "\ue962";

        public static string ExternalLink = "\ue963";

        public static string EyeOff = "\ue964";

        public static string Eye = "\ue965";

        public static string Feather = "\ue966";

        public static string FileMinus = "\ue967";

        public static string FilePlus = "\ue968";

        public static string FileText = "\ue969";

        public static string File = "\ue96a";

        public static string Film = "\ue96b";

        public static string Filter = "\ue96c";

        public static string Fire = "\ue96d";

        public static string Flag = "\ue96e";

        public static string FolderMinus = "\ue96f";

        public static string FolderPlus = "\ue970";

        public static string Folder = "\ue971";

        public static string Gamepad = "\ue972";

        public static string GasPump = "\ue973";

        public static string Gift = "\ue974";

        public static string GlassMartini = "\ue975";

        public static string GlassWine = "\ue976";

        public static string Glasses = "\ue977";

        public static string Globe = "\ue978";

        public static string Grid = "\ue979";

        public static string HardDrive = "\ue97a";

        public static string Hashtag = "\ue97b";

        public static string Headphones = "\ue97c";

        public static string Heart = "\ue97d";

        public static string HelpCircle = "\ue97e";

        public static string Home = "\ue97f";

        public static string Hourglass = "\ue980";

        public static string Image = "\ue981";

        public static string Inbox = "\ue982";

        public static string Landscape = "\ue983";

        public static string Layers = "\ue984";

        public static string Layout = "\ue985";

        public static string LifeBuoy = "\ue986";

        public static string LightingOff = "\ue987";

        public static string Lightning = "\ue988";

        public static string Link = "\ue989";

        public static string Link2 = "\ue98a";

        public static string List = "\ue98b";

        public static string Loader = "\ue98c";

        public static string Lock = "\ue98d";

        public static string LogIn = "\ue98e";

        public static string LogOut = "\ue98f";

        public static string LogoAndroid = "\ue990";

        public static string LogoApple = "\ue991";

        public static string LogoChrome = "\ue992";

        public static string LogoCodepen = "\ue993";

        public static string LogoFacebookSquare = "\ue994";

        public static string LogoFacebook = "\ue995";

        public static string LogoGithub2 = "\ue996";

        public static string LogoGitlab = "\ue997";

        public static string LogoGoogle = "\ue998";

        public static string LogoGrialSquare = "\ue999";

        public static string LogoGrial = "\ue99a";

        public static string LogoInstagram = "\ue99b";

        public static string LogoLinkedin = "\ue99c";

        public static string LogoPinterestCircle = "\ue99d";

        public static string LogoPinterest = "\ue99e";

        public static string LogoSlack = "\ue99f";

        public static string LogoTwitter = "\ue9a0";

        public static string LogoUxdivers = "\ue9a1";

        public static string LogoUxdivers2 = "\ue9a2";

        public static string LogoVimeo = "\ue9a3";

        public static string LogoVisualstudio = "\ue9a4";

        public static string LogoWhatsapp = "\ue9a5";

        public static string LogoWindows = "\ue9a6";

        public static string LogoXamarin = "\ue9a7";

        public static string LogoYoutubeText = "\ue9a8";

        public static string LogoYoutube = "\ue9a9";

        public static string Mail = "\ue9aa";

        public static string MapPin = "\ue9ab";

        public static string Map = "\ue9ac";

        public static string Maximize = "\ue9ad";

        public static string Maximize2 = "\ue9ae";

        public static string Menu = "\ue9af";

        public static string MessageCircle = "\ue9b0";

        public static string MessageSquare = "\ue9b1";

        public static string MessagesCircle = "\ue9b2";

        public static string MessagesSquare = "\ue9b3";

        public static string MicOff = "\ue9b4";

        public static string Mic = "\ue9b5";

        public static string Minimize = "\ue9b6";

        public static string Minimize2 = "\ue9b7";

        public static string MinusCircle = "\ue9b8";

        public static string MinusSquare = "\ue9b9";

        public static string Minus = "\ue9ba";

        public static string Module = "\ue9bb";

        public static string Monitor = "\ue9bc";

        public static string Moon = "\ue9bd";

        public static string MoreHorizontal = "\ue9be";

        public static string MoreVertical = "\ue9bf";

        public static string Move = "\ue9c0";

        public static string Music = "\ue9c1";

        public static string Navigation = "\ue9c2";

        public static string Navigation2 = "\ue9c3";

        public static string Package = "\ue9c4";

        public static string Paperclip = "\ue9c5";

        public static string Percent = "\ue9c6";

        public static string PhoneCall = "\ue9c7";

        public static string PhoneForwarded = "\ue9c8";

        public static string PhoneIncoming = "\ue9c9";

        public static string PhoneMissed = "\ue9ca";

        public static string PhoneOff = "\ue9cb";

        public static string PhoneOutgoing = "\ue9cc";

        public static string Phone = "\ue9cd";

        public static string PieChart = "\ue9ce";

        public static string PlusCircle = "\ue9cf";

        public static string PlusSquare = "\ue9d0";

        public static string Plus = "\ue9d1";

        public static string Pocket = "\ue9d2";

        public static string Portrait = "\ue9d3";

        public static string Power = "\ue9d4";

        public static string Printer = "\ue9d5";

        public static string Radio = "\ue9d6";

        public static string RefreshCcw = "\ue9d7";

        public static string RefreshCw = "\ue9d8";

        public static string RotateCcw = "\ue9d9";

        public static string RotateCw = "\ue9da";

        public static string Rss = "\ue9db";

        public static string Save = "\ue9dc";

        public static string School = "\ue9dd";

        public static string Scissors = "\ue9de";

        public static string Search = "\ue9df";

        public static string Send = "\ue9e0";

        public static string Server = "\ue9e1";

        public static string SettingsApplication = "\ue9e2";

        public static string SettingsRestore = "\ue9e3";

        public static string Settings = "\ue9e4";

        public static string ShapeArrowDown = "\ue9e5";

        public static string ShapeArrowLeft = "\ue9e6";

        public static string ShapeArrowRight = "\ue9e7";

        public static string ShapeArrowUp = "\ue9e8";

        public static string ShapeCertificate = "\ue9e9";

        public static string ShapeCircle = "\ue9ea";

        public static string ShapeHexagon = "\ue9eb";

        public static string ShapeOctagon2 = "\ue9ec";

        public static string ShapeOutlineCircles = "\ue9ed";

        public static string ShapeRoundRectangle = "\ue9ee";

        public static string ShapeTriangleLine2 = "\ue9ef";

        public static string ShapeTriangle = "\ue9f0";

        public static string Share = "\ue9f1";

        public static string Share2 = "\ue9f2";

        public static string ShieldOff = "\ue9f3";

        public static string Shield = "\ue9f4";

        public static string ShoppingBag = "\ue9f5";

        public static string ShoppingCart = "\ue9f6";

        public static string Shuffle = "\ue9f7";

        public static string Sidebar = "\ue9f8";

        public static string Slash = "\ue9f9";

        public static string Sliders = "\ue9fa";

        public static string Smartphone = "\ue9fb";

        public static string Speaker = "\ue9fC";

        public static string StarFill = "\ue9fD";

        public static string StarHalf = "\ue9fE";

        public static string Star = "\ue9ff";

        public static string StopCircle = "\uea00";

        public static string Tab = "\uea01";

        public static string Tablet = "\uea02";

        public static string TagDelete = "\uea03";

        public static string Tag = "\uea04";

        public static string Target = "\uea05";

        public static string Terminal = "\uea06";

        public static string TextAlignCenter = "\uea07";

        public static string TextAlignJustify = "\uea08";

        public static string TextAlignLeft = "\uea09";

        public static string TextAlignRight = "\uea0a";

        public static string TextBold = "\uea0b";

        public static string TextItalic = "\uea0c";

        public static string TextType = "\uea0d";

        public static string TextUnderline = "\uea0e";

        public static string Thermometer = "\uea0f";

        public static string ThumbsDown = "\uea10";

        public static string ThumbsUp = "\uea11";

        public static string ToggleLeft = "\uea12";

        public static string ToggleRight = "\uea13";

        public static string Trash = "\uea14";

        public static string Trash2 = "\uea15";

        public static string TrendingDown = "\uea16";

        public static string TrendingUp = "\uea17";

        public static string Truck = "\uea18";

        public static string Tv = "\uea19";

        public static string Umbrella = "\uea1a";

        public static string Unlock = "\uea1b";

        public static string UploadCloud = "\uea1c";

        public static string Upload = "\uea1d";

        public static string UserCheck = "\uea1e";

        public static string UserMinus = "\uea1f";

        public static string UserPlus = "\uea20";

        public static string UserX = "\uea21";

        public static string User = "\uea22";

        public static string Users = "\uea23";

        public static string VideoOff = "\uea24";

        public static string Video = "\uea25";

        public static string Voicemail = "\uea26";

        public static string Volume = "\uea27";

        public static string Volume1 = "\uea28";

        public static string Volume2 = "\uea29";

        public static string Volumex = "\uea2a";

        public static string WalkthroughAndroidPhone = "\uea2b";

        public static string WalkthroughAndroidTablet = "\uea2c";

        public static string WalkthroughIpad = "\uea2d";

        public static string WalkthroughIphone = "\uea2e";

        public static string Watch = "\uea2f";
        public static string WeatherCloudDrizzle = "\uea30";
        public static string WeatherCloudLightning = "\uea31";
        public static string WeatherCloudOff = "\uea32";
        public static string WeatherCloudRain = "\uea33";
        public static string WeatherCloudSnow = "\uea34";
        public static string WeatherCloud = "\uea35";
        public static string WeatherSun = "\uea36";
        public static string WeatherSunrise = "\uea37";
        public static string WeatherSunset = "\uea38";
        public static string WeatherWind = "\uea39";
        public static string Web = "\uea3a";
        public static string WifiOff = "\uea3b";
        public static string Wifi = "\uea3c";
        public static string Wrench = "\uea3d";
        public static string ZoomIn = "\uea3e";
        public static string ZoomOut = "\uea3f";
    }
}
