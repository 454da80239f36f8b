/*
 * Shows a remote file inside an embedded document viewer page. SetUpUrl puts the file address into
 * the viewer URL in Ruta, turns the loading indicator on, and starts a one-shot 15-second check.
 * If the page has not set IsPageLoaded by then, the no-connection state is shown and Ruta is
 * cleared. Reconectar repeats the whole setup.
 */
using BridaLix.Helpers;
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace BridaLix.ViewModels.Notifications
{
    public class FileViewerPageViewModel : ObservableObject

    {
        #region [FIELDS]


        private string _ruta;
        private bool _indicador;
        private bool _noconexion;
        private string _fileUrl;

        #endregion [FIELDS]
        #region[VARIABLES]

        public string Ruta
        {
            get { return _ruta; }
            set
            {
         
                SetProperty(ref _ruta, value);
            }
        }

        public bool Indicador
        {
            get { return _indicador; }
            set
            {
                SetProperty(ref _indicador, value);
            }
        }

        public bool Noconexion
        {
            get { return _noconexion; }
            set
            {
                SetProperty(ref _noconexion, value);
            }
        }

        /// <summary>
        /// Not set anywhere in this class and raises no change notification. The page has to set it
        /// before the 15-second check runs.
        /// </summary>
        public bool IsPageLoaded { get; set; }

        public ICommand ReconectarCommand { get; set; }

        #endregion[VARIABLES]
        #region[CONSTRUCTOR]

        public FileViewerPageViewModel(string fileUrl) : base(false)
        {
            _fileUrl = fileUrl;
            ReconectarCommand = new Command(Reconectar);
            SetUpUrl();
        }

        #endregion[CONSTRUCTOR]
        #region[COMMANDS]

        public void Reconectar()
        {
            SetUpUrl();
        }

        #endregion[COMMANDS]
        #region[METHODS]



        public void SetUpUrl()
        {
            Indicador = true;
            Noconexion = false;
            // The file address is appended as the value of the viewer's url query parameter.
            Ruta = "https://drive.google.com/viewerng/viewer?embedded=true&chrome=false&url=" + _fileUrl ;
           
            InitErrorCount();
        }

        private void InitErrorCount()
        {
            // Returning false stops the timer after one run. Each SetUpUrl call, including each
            // Reconectar, starts its own timer.
            Device.StartTimer(new TimeSpan(0, 0, 15), () =>
            {
                if (!IsPageLoaded)
                {
                    Noconexion = true;
                    Indicador = false;
                    Ruta = null;
                }
                else
                {
                    Noconexion = false;
                }

                return false;
            });
        }

        #endregion[METHODS]
    }
}
