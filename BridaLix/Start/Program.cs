using System;
using System.IO;
using BridaLix.DependencyServices;
using PhoneHost;
using Xamarin.Forms;

namespace BridaLix.Start
{
    /// <summary>
    /// The app's own head (what MainActivity is on a phone): boots the phone stand-in, registers the
    /// app's platform services, creates the app on its database file and starts it.
    /// </summary>
    public static class Program
    {
        public const string DatabaseFile = "BridaLixSQLite.db3";

        /// <summary>
        /// Boots the phone on dataFolder (default: BRIDALIX_PHONE_DATA, else the user's local app
        /// data), starts the app and returns the phone once the first screen has settled.
        /// </summary>
        public static Phone Setup(string dataFolder = null)
        {
            dataFolder = dataFolder
                ?? Environment.GetEnvironmentVariable("BRIDALIX_PHONE_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "bridalix-phone");
            var phone = Phone.Boot(dataFolder);
            DependencyService.Register<IResizerImage, ResizerImage>();
            DependencyService.Register<ISaveImage, SaveImage>();
            DependencyService.Register<IGuardarImagen, GuardarImagen>();
            DependencyService.Register<IEnviarImagen, EnviarImagen>();
            DependencyService.Register<IShareRender, ShareRender>();
            DependencyService.Register<INotificationPermission, NotificationPermission>();
            phone.Start(() => new App(Path.Combine(phone.DataFolder, DatabaseFile)));
            return phone;
        }

        /// <summary>
        /// Runs a typed command on the phone; `link <code>` is what this head does when the app is
        /// opened from an account's activation link (App.VerificarCodigoActivo on the main thread).
        /// </summary>
        public static string Command(Phone phone, string line)
        {
            var trimmed = line.Trim();
            if (trimmed.StartsWith("link ", StringComparison.OrdinalIgnoreCase))
            {
                phone.Ui.Invoke(() => ((App)Application.Current).VerificarCodigoActivo(trimmed.Substring(5).Trim()));
                return phone.Screen();
            }
            return phone.Command(line);
        }

        public static int Main(string[] args)
        {
            string dataFolder = null;
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--data")
                {
                    dataFolder = args[i + 1];
                }
            }
            var phone = Setup(dataFolder);
            Console.WriteLine(phone.Screen());
            string line;
            while (!phone.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    break;
                }
                try
                {
                    Console.WriteLine(Command(phone, line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.WriteLine("----");
            }
            return 0;
        }
    }
}
