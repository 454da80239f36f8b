/*
 * View model for the home screen's pager of accesses, each with up to four doors shown as two
 * pairs. The access at _selectIndex drives what is shown. Next and Prev move that index, and
 * ConfigDoors copies the access's door data into bound name, visibility, column and span
 * properties while the indicator flags mark the current page. A door command goes through
 * OpenDoor, which posts to the panel service. Depending on the reply and on two flags read at
 * construction, it may fall back to a call request in TryCallOpen and then to an options popup
 * from HandleRemoteOpenFail. Loading flags and "SwipeAccessEnabled" messages report each attempt's
 * progress.
 */
using BridaLix.Controls.Popups;
using BridaLix.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;
using AppResources = BridaLix.Resx.AppResources;

namespace BridaLix.Models
{
    public class AccesosHomeModel : Ads.HomeAd
    {
        /// <summary>
        /// Values written into IndicatorsPage: true marks the slot of the selected access, false
        /// every other slot.
        /// </summary>
        private const bool IndicatorPageSlect = true;
        private const bool IndicatorPageUnSlect = false;
        /// <summary>
        /// Read once in the constructor; when true, a panel open that fails or is rejected falls
        /// back to TryCallOpen instead of showing the UnconectedPanel message.
        /// </summary>
        private bool _callOpen;
        /// <summary>
        /// Also read once in the constructor. After the call request it decides two things: whether
        /// a successful call leaves the loading view up, and whether a failed call goes on to
        /// HandleRemoteOpenFail.
        /// </summary>
        private bool _qrsOffLine;
        private string _nombre;
        private string _puerta1;
        private string _puerta2;
        private string _puerta3;
        private string _puerta4;
        private long _aperturasRestantes;
        private bool _enabled;
        private bool _isLoading;
        private bool _noContent;
        private string _door1Description;
        private string _door2Description;
        private string _door3Description;
        private string _door4Description;
        /// <summary>
        /// Index into Accesos of the access on screen. Next and Prev keep it between 0 and
        /// Accesos.Count - 1, and ConfigDoors, the door commands and TryCallOpen all read Accesos
        /// at this index.
        /// </summary>
        private int _selectIndex;
        private int _door1Column;
        private int _door2Column;
        private int _door3Column;
        private int _door4Column;
        private bool _door1Visble;
        private bool _door2Visble;
        private bool _door3Visble;
        private bool _door4Visble;
        /// <summary>
        /// Span values are 2 when the other door of the same pair is hidden, so the visible door
        /// takes both columns, and 1 otherwise.
        /// </summary>
        private int _door1ColumnSpam;
        private int _door2ColumnSpam;
        private int _door3ColumnSpam;
        private int _door4ColumnSpam;
        private bool _indicatorPage1;
        private bool _indicatorPage2;
        private bool _indicatorPage3;
        private bool _indicatorPage4;
        private bool _indicatorPage5;
        private bool _indicatorPage6;
        private bool _indicatorPage3Visible;
        private bool _indicatorPage4Visible;
        private bool _indicatorPage5Visible;
        private bool _indicatorPage6Visible;
        private bool _showIndicatorPage;
        private bool _isNext;
        private bool _isPrev;
        private string _typeOfRemoteOpenMessage;
        private string _identificador;
        private string _clienteWs;
        private string _descripcionPuerta1;
        private List<AccesosModel> _accesos;
        private ICommand _door1Command;
        private ICommand _door2Command;
        private ICommand _door3Command;
        private ICommand _door4Command;
        private ICommand _nextCommand;
        private ICommand _prevCommand;
        private bool _showRemoteOpenIcon;
        private bool _showRemoteOpenLoadingView;
        private bool _isQrLoading;
        /// <summary>
        /// True only while HandleRemoteOpenFail is fetching the optional access data; its finally
        /// block clears it.
        /// </summary>
        public bool IsQrLoading
        {
            get
            {
                return _isQrLoading;
            }
            set
            {
                ChangePropertyValue(ref _isQrLoading, value);
            }
        }

        /// <summary>
        /// Turned on when OpenDoor sends a panel request. CancelOpen, Ok, HandleRemoteOpenFail and
        /// most end paths of OpenDoor and TryCallOpen turn it off. It stays on after a successful
        /// call while _qrsOffLine is true.
        /// </summary>
        public bool ShowRemoteOpenLoadingView
        {
            get
            {
                return _showRemoteOpenLoadingView;
            }
            set
            {
                ChangePropertyValue(ref _showRemoteOpenLoadingView, value);
            }
        }
        /// <summary>
        /// True during the panel request and switched off when OpenDoor hands over to the call
        /// fallback.
        /// </summary>
        public bool ShowRemoteOpenIcon
        {
            get
            {
                return _showRemoteOpenIcon;
            }
            set
            {
                ChangePropertyValue(ref _showRemoteOpenIcon, value);
            }
        }
        /// <summary>
        /// OpenDoor sets one label before the panel request and replaces it when it moves on to the
        /// call fallback.
        /// </summary>
        public string TypeOfRemoteOpenMessage
        {
            get
            {
                return _typeOfRemoteOpenMessage;
            }
            set
            {
                ChangePropertyValue(ref _typeOfRemoteOpenMessage, value);
            }
        }
        /// <summary>
        /// Set by SetUpIndicators, which makes it true only when there is more than one access.
        /// </summary>
        public bool ShowIndicatorPage
        {
            get
            {
                return _showIndicatorPage;
            }
            set
            {
                ChangePropertyValue(ref _showIndicatorPage, value);
            }
        }
        public bool NoContent
        {
            get
            {
                return _noContent;
            }
            set
            {
                ChangePropertyValue(ref _noContent, value);
            }
        }
        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                ChangePropertyValue(ref _nombre, value);
            }
        }

        /// <summary>
        /// Copied from the selected access by ConfigDoors and sent in the door request. Its setter
        /// does not go through ChangePropertyValue, unlike most properties here.
        /// </summary>
        public string Identificador
        {
            get
            {
                return _identificador;
            }
            set
            {
                _identificador = value;
            }
        }

        public string ClienteWS
        {
            get
            {
                return _clienteWs;
            }
            set
            {
                _clienteWs = value;
            }
        }
              

        /// <summary>
        /// OpenDoor refuses to send a request when this is exactly 0. When the reply's Bandera is
        /// false, it replaces this value with the reply's Aperturas. The constructor does not set
        /// it, so it stays 0 until assigned.
        /// </summary>
        public long AperturasRestantes
        {
            get
            {
                return _aperturasRestantes;
            }
            set
            {
                ChangePropertyValue(ref _aperturasRestantes, value);
            }
        }
        

        /// <summary>
        /// The constructor argument decides between the real door setup and the all-inactive
        /// layout; the open-attempt paths set it back to true when they finish.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                ChangePropertyValue(ref _enabled, value);
            }
        }


        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                ChangePropertyValue(ref _isLoading, value);
            }
        }


        /// <summary>
        /// Starts true and is recomputed on every Next and Prev call; IsPrev is its counterpart for
        /// moving back.
        /// </summary>
        public bool IsNext
        {
            get
            {
                return _isNext;
            }
            set
            {
                ChangePropertyValue(ref _isNext, value);
            }
        }

        public bool IsPrev
        {
            get
            {
                return _isPrev;
            }
            set
            {
                ChangePropertyValue(ref _isPrev, value);
            }
        }


        /// <summary>
        /// Dots 3 to 6 have visibility flags. SetUpIndicators turns on dot n+1 for each index n
        /// from 2 to 5 that exists in Accesos. Dots 1 and 2 have none, because indicators are only
        /// shown at all for two or more accesses.
        /// </summary>
        public bool IndicatorPage3Visible
        {
            get
            {
                return _indicatorPage3Visible;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage3Visible, value);
            }
        }


        public bool IndicatorPage4Visible
        {
            get
            {
                return _indicatorPage4Visible;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage4Visible, value);
            }
        }

        public bool IndicatorPage5Visible
        {
            get
            {
                return _indicatorPage5Visible;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage5Visible, value);
            }
        }

        public bool IndicatorPage6Visible
        {
            get
            {
                return _indicatorPage6Visible;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage6Visible, value);
            }
        }
        
        /// <summary>
        /// IndicatorPage1 to IndicatorPage6 are bound copies of IndicatorsPage[0] to [5], refreshed
        /// by SetUpIndicatorSelect.
        /// </summary>
        public bool IndicatorPage1
        {
            get
            {
                return _indicatorPage1;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage1, value); 
            }
        }

        public bool IndicatorPage2
        {
            get
            {
                return _indicatorPage2;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage2, value);
            }
        }

        public bool IndicatorPage3
        {
            get
            {
                return _indicatorPage3;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage3, value);
            }
        }


        public bool IndicatorPage4
        {
            get
            {
                return _indicatorPage4;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage4, value);
            }
        }


        public bool IndicatorPage5
        {
            get
            {
                return _indicatorPage5;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage5, value);
            }
        }


        public bool IndicatorPage6
        {
            get
            {
                return _indicatorPage6;
            }
            set
            {
                ChangePropertyValue(ref _indicatorPage6, value);
            }
        }

        /// <summary>
        /// Door1Description to Door4Description hold the Descripcion of the matching
        /// ConfiguracionPuertas entry of the selected access.
        /// </summary>
        public string Door1Description
        {
            get
            {
                return _door1Description;
            }
            set
            {
                ChangePropertyValue(ref _door1Description, value);
            }
        }

        public string Door2Description
        {
            get
            {
                return _door2Description;
            }
            set
            {
                ChangePropertyValue(ref _door2Description, value);
            }
        }


        public string Door3Description
        {
            get
            {
                return _door3Description;
            }
            set
            {
                ChangePropertyValue(ref _door3Description, value);
            }
        }


        public string Door4Description
        {
            get
            {
                return _door4Description;
            }
            set
            {
                ChangePropertyValue(ref _door4Description, value);
            }
        }

        /// <summary>
        /// Name of door 1 of the selected access, set by ConfigDoors. The value "D" marks the door
        /// as inactive, both in the layout and in OpenDoor.
        /// </summary>
        public string Puerta1
        {
            get
            {
                return _puerta1;
            }
            set
            {
                ChangePropertyValue(ref _puerta1, value);   
            }
        }


        public string Puerta2
        {
            get
            {
                return _puerta2;
            }
            set
            {
                ChangePropertyValue(ref _puerta2, value);
            }
        }

        public string Puerta3
        {
            get
            {
                return _puerta3;
            }
            set
            {
                ChangePropertyValue(ref _puerta3, value);
            }
        }

        public string Puerta4
        {
            get
            {
                return _puerta4;
            }
            set
            {
                ChangePropertyValue(ref _puerta4, value);
            }
        }
        public string DescripcionPuerta1
        {
            get
            {
                return _descripcionPuerta1;
            }
            set
            {
                _descripcionPuerta1 = value;    
            }
        }
        /// <summary>
        /// ConfigDoors keeps door 1 in column 0 and moves door 2 from column 1 to 0 when door 1 is
        /// hidden; doors 3 and 4 follow the same rule.
        /// </summary>
        public int Door1Column
        {
            get
            {
                return _door1Column;
            }
            set
            {
                ChangePropertyValue(ref _door1Column, value);   
            }
        }

        public int Door2Column
        {
            get
            {
                return _door2Column;
            }
            set
            {
                ChangePropertyValue(ref _door2Column, value);
            }
        }

        public int Door3Column
        {
            get
            {
                return _door3Column;
            }
            set
            {
                ChangePropertyValue(ref _door3Column, value);
            }
        }

        public int Door4Column
        {
            get
            {
                return _door4Column;
            }
            set
            {
                ChangePropertyValue(ref _door4Column, value);
            }
        }

        /// <summary>
        /// True only when the door's name is not "D" and its AperturaRemota flag is set.
        /// </summary>
        public bool Door1Visble
        {
            get
            {
                return _door1Visble;
            }
            set
            {
                ChangePropertyValue(ref _door1Visble, value);
            }
        }

        public bool Door2Visble
        {
            get
            {
                return _door2Visble;
            }
            set
            {
                ChangePropertyValue(ref _door2Visble, value);
            }
        }

        public bool Door3Visble
        {
            get
            {
                return _door3Visble;
            }
            set
            {
                ChangePropertyValue(ref _door3Visble, value);
            }
        }

        public bool Door4Visble
        {
            get
            {
                return _door4Visble;
            }
            set
            {
                ChangePropertyValue(ref _door4Visble, value);
            }
        }


        public int Door1ColumnSpam
        {
            get
            {
                return _door1ColumnSpam;
            }
            set
            {
                ChangePropertyValue(ref _door1ColumnSpam, value);
            }
        }

        public int Door2ColumnSpam
        {
            get
            {
                return _door2ColumnSpam;
            }
            set
            {
                ChangePropertyValue(ref _door2ColumnSpam, value);
            }
        }

        public int Door3ColumnSpam
        {
            get
            {
                return _door3ColumnSpam;
            }
            set
            {
                ChangePropertyValue(ref _door3ColumnSpam, value);
            }
        }

        public int Door4ColumnSpam
        {
            get
            {
                return _door4ColumnSpam;
            }
            set
            {
                ChangePropertyValue(ref _door4ColumnSpam, value);
            }
        }



        /// <summary>
        /// Must hold at least one entry when the model is enabled, and each entry's
        /// ConfiguracionPuertas at least four. ConfigDoors and the door commands index both
        /// directly.
        /// </summary>
        public List<AccesosModel> Accesos { get => _accesos; set => _accesos = value; }
        public ICommand Door1Command { get => _door1Command; set => _door1Command = value; }
        public ICommand Door2Command { get => _door2Command; set => _door2Command = value; }
        public ICommand Door3Command { get => _door3Command; set => _door3Command = value; }
        public ICommand Door4Command { get => _door4Command; set => _door4Command = value; }
        public ICommand NextCommand { get => _nextCommand; set => _nextCommand = value; }
        public ICommand PrevCommand { get => _prevCommand; set => _prevCommand = value; }
        /// <summary>
        /// Commands for the remote-open view: OkCommand only hides it, while ShowQrModelCommand
        /// fetches optional access data and shows the options popup.
        /// </summary>
        public ICommand OkCommand { get; set; }
        public ICommand ShowQrModelCommand { get; set; }

        public Services.IDialogService Dialog { get; set; }


        //Values used to set the indicators page, are 6 because they are limited to 6 accesses for residents       
        bool[] IndicatorsPage = new bool[6];
        /// <summary>
        /// Needs App.LoginUserStatus and its configsGenerales to be set, because both fallback
        /// flags are read from them here. The commands are created before the branch below, so they
        /// exist whether or not the model is enabled.
        /// </summary>
        public AccesosHomeModel(Services.IDialogService dialog, List<AccesosModel> accesos, bool enabled = true)
        {

            Accesos = accesos;
            _selectIndex = 0;
            Enabled = enabled;
            Dialog = dialog;
            _callOpen = App.LoginUserStatus.configsGenerales.ActivarAperturaPorLlamada;
            _qrsOffLine = App.LoginUserStatus.configsGenerales.QrsNuevos;
            IndicatorPage3Visible = false;
            IndicatorPage4Visible = false;
            IndicatorPage5Visible = false;
            IndicatorPage6Visible = false;
            IsPrev = false;
            // IsNext starts true even when there is only one access; the first Next call then
            // finds no further index and sets it false.
            IsNext = true;            

            //Buttons of Home page 
            NextCommand = new Xamarin.Forms.Command(Next);
            PrevCommand = new Xamarin.Forms.Command(Prev);
            Door1Command = new Xamarin.Forms.Command(Door1);
            Door2Command = new Xamarin.Forms.Command(Door2);
            Door3Command = new Xamarin.Forms.Command(Door3);
            Door4Command = new Xamarin.Forms.Command(Door4);
            OkCommand = new Xamarin.Forms.Command(Ok);
            ShowQrModelCommand = new Xamarin.Forms.Command(ShowQrModel);


            // Enabled models show the first access, because _selectIndex was just set to 0.
            if (enabled)
            {
                SetUpIndicators();
                ConfigDoors();
            }
            else
            {
                // A disabled model names every door "D" and hides it, so OpenDoor treats each door
                // as inactive.
                Puerta1 = "D";
                Puerta2 = "D";
                Puerta3 = "D";
                Puerta4 = "D";

                Door1Visble = false;
                Door1ColumnSpam = 1;
                Door1Column = 0;

                Door2Visble = false;
                Door2ColumnSpam = 1;
                Door2Column = 1;

                Door3Visble = false;
                Door3ColumnSpam = 1;
                Door4Column = 0;

                Door4Visble = false;
                Door4ColumnSpam = 1;
                Door4Column = 1;
            }

        }


        /// <summary>
        /// Ends an open attempt from outside: re-enables the model, hides the loading view and
        /// broadcasts SwipeAccessEnabled true.
        /// </summary>
        public void CancelOpen()
        {
            Enabled = true;
            ShowRemoteOpenLoadingView = false;
            MessagingCenter.Send(this, "SwipeAccessEnabled", true);
        }


        /// <summary>
        /// Example: with 4 accesses, size is 4, ShowIndicatorPage becomes true and IndicatorsPage
        /// becomes [true, false, false, false, false, false]. Dots 3 and 4 are made visible, while
        /// dots 5 and 6 keep the false the constructor gave them. With one access only
        /// ShowIndicatorPage changes, to false.
        /// </summary>
        private void SetUpIndicators()
        {

            int size = Accesos.Count;


            if (size > 1)
            {
                ShowIndicatorPage = true;

                for (int i = 0; i < size; i++)
                {
                    if (i == 0)
                    {
                        IndicatorsPage[i] = IndicatorPageSlect;
                    }
                    else
                    {
                        IndicatorsPage[i] = IndicatorPageUnSlect;
                    }
                    switch (i)
                    {
                        case 2:
                            IndicatorPage3Visible = true;
                            break;
                        case 3:
                            IndicatorPage4Visible = true;
                            break;
                        case 4:
                            IndicatorPage5Visible = true;
                            break;
                        case 5:
                            IndicatorPage6Visible = true;
                            break;
                        default:
                            break;
                    }
                }

                SetUpIndicatorSelect();
            }
            else
            {
                ShowIndicatorPage = false;
            }
        }


        /// <summary>
        /// Copies all six slots, so IndicatorsPage must keep its length of six.
        /// </summary>
        private void SetUpIndicatorSelect()
        {
            IndicatorPage1 = IndicatorsPage[0];
            IndicatorPage2 = IndicatorsPage[1];
            IndicatorPage3 = IndicatorsPage[2];
            IndicatorPage4 = IndicatorsPage[3];
            IndicatorPage5 = IndicatorsPage[4];
            IndicatorPage6 = IndicatorsPage[5];
        }



        /// <summary>
        /// Example: with 3 accesses at index 1, the index becomes 2 and the doors are rebuilt.
        /// Because 2 equals Count - 1, IsNext ends false and IsPrev true. At the last index nothing
        /// moves and only the flags are set.
        /// </summary>
        public void Next()
        {

            if (_selectIndex < Accesos.Count - 1)
            {
                _selectIndex++;
                IsPrev = true;
                IsNext = true;
                ConfigDoors();              

                ChangeIndicatorPageSelector();
                if (_selectIndex == Accesos.Count - 1)
                {
                    IsPrev = true;
                    IsNext = false;
                }
               
            }
            else
            {
                IsPrev = true;
                IsNext = false;
            }
        }

        /// <summary>
        /// Mirror of Next: going from index 1 to 0 rebuilds the doors and ends with IsPrev false
        /// and IsNext true.
        /// </summary>
        public void Prev()
        {
            if (_selectIndex > 0)
            {
                _selectIndex--;
                IsPrev = true;
                IsNext = true;
                ConfigDoors();

                ChangeIndicatorPageSelector();
                if (_selectIndex == 0)
                {
                    IsPrev = false;
                    IsNext = true;
                }
              
            }
            else
            {
                IsPrev = false;
                IsNext = true;
            }
        }

        /// <summary>
        /// Marks only the slot at _selectIndex as selected and copies the slots to the bound
        /// properties on each pass. Slots at or beyond Accesos.Count are not touched and stay false
        /// from array creation.
        /// </summary>
        private void ChangeIndicatorPageSelector()
        {
            int size = Accesos.Count;
            for (int i = 0; i < size; i++)
            {
                if (i == _selectIndex)
                {
                    IndicatorsPage[i] = IndicatorPageSlect;
                }
                else
                {
                    IndicatorsPage[i] = IndicatorPageUnSlect;
                }

                SetUpIndicatorSelect();
            }
        }
        /// <summary>
        /// Each door command passes the door's shown name, which is checked for "D", and the
        /// NumeroPuerta of the same ConfiguracionPuertas slot of the selected access.
        /// </summary>
        public void Door1()
        {
            OpenDoor(Puerta1, Accesos[_selectIndex].ConfiguracionPuertas[0].NumeroPuerta);
        }
        public void Door2()
        {
            OpenDoor(Puerta2, Accesos[_selectIndex].ConfiguracionPuertas[1].NumeroPuerta);
        }
        public void Door3()
        {
            OpenDoor(Puerta3, Accesos[_selectIndex].ConfiguracionPuertas[2].NumeroPuerta);
        }
        public void Door4()
        {
            OpenDoor(Puerta4, Accesos[_selectIndex].ConfiguracionPuertas[3].NumeroPuerta);
        }
        /// <summary>
        /// Checks run in a fixed order: an inactive door, then no openings left, then the panel
        /// request. Each of the first two only shows a message and sends nothing.
        /// </summary>
        private async void OpenDoor(string puerta, int Indice)
        {
            if (puerta == "D")
            {
                await Dialog.ShowMessage(AppResources.InactivedDoor, AppResources.MessageDialogTitle);

            }
            else
            {

                if (AperturasRestantes == 0)
                {
                    await Dialog.ShowMessage(AppResources.OpeningLimit, AppResources.MessageDialogTitle);
                }
                else
                {
                    var serviceAccesos = new HttpHelper<AccessDoorModel>();

                  
                    // Puts the view into its busy state and turns swipe off before the request.
                    // Every branch below sends SwipeAccessEnabled true again, except the call
                    // fallback, which leaves that to TryCallOpen.
                    TypeOfRemoteOpenMessage = "Con apertura remota";
                    ShowRemoteOpenIcon = true;
                    IsLoading = true;
                    ShowRemoteOpenLoadingView = true;
                    MessagingCenter.Send(this, "SwipeAccessEnabled", false);
                    // The body carries the selected access's Identificador, the door number as
                    // text and a fixed Rfid string.
                    var chck = await serviceAccesos.PostServiceDataAsync("PanelAccesos/Puerta", new AccessDoorModel
                    {
                        Identificador = Identificador,
                        Puerta = Indice.ToString(),
                        Rfid = "FFFFFF"
                    });

                    if (serviceAccesos.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                          // A true Bandera is handled like a non-OK reply: call fallback when
                          // _callOpen is set, otherwise the UnconectedPanel message.
                          if (chck.Bandera)
                    {
                        if (_callOpen)
                            {

                                TypeOfRemoteOpenMessage = "Con llamada";
                                ShowRemoteOpenIcon = false;
                                // Started without await, so OpenDoor returns while the call
                                // request is still running.
                                TryCallOpen(Indice);
                            }
                            else
                            {
                                await Dialog.ShowMessage(AppResources.UnconectedPanel, AppResources.MessageDialogTitle);
                                Enabled = true;
                                ShowRemoteOpenLoadingView = false;
                                MessagingCenter.Send(this, "SwipeAccessEnabled", true);

                            }
                    }
                    else
                    {
                        // Example: with Aperturas 2 in the reply, AperturasRestantes becomes 2 and
                        // UpdateOpens is broadcast with 2.
                        AperturasRestantes = chck.Aperturas;
                        MessagingCenter.Send(this, "UpdateOpens", AperturasRestantes);
                        Enabled = true;
                        IsLoading = false;
                        ShowRemoteOpenLoadingView = false;
                        MessagingCenter.Send(this, "SwipeAccessEnabled", true);


                    }
                }
                 else if ((int)serviceAccesos.StatusServer.StatusCode == 0)
                    {
                        // A status code of 0 is treated as no connection and gets no call
                        // fallback.
                        await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                        Enabled = true;
                        ShowRemoteOpenLoadingView = false;
                        MessagingCenter.Send(this, "SwipeAccessEnabled", true);
                    }
                else
                {
                    // Any other status takes the same fallback choice as a true Bandera.
                    if (_callOpen)
                    {

                        TypeOfRemoteOpenMessage = "Con llamada";
                        ShowRemoteOpenIcon = false;
                        TryCallOpen(Indice);
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.UnconectedPanel, AppResources.MessageDialogTitle);
                        Enabled = true;
                        ShowRemoteOpenLoadingView = false;
                        MessagingCenter.Send(this, "SwipeAccessEnabled", true);

                    }
                }
               
                }
            }
        }


        /// <summary>
        /// Example: door 1 named "D" and door 2 usable gives Door1Visble false, Door2Column 0 and
        /// Door2ColumnSpam 2, so door 2 fills the pair alone. With both usable the columns are 0
        /// and 1 and both spans are 1.
        /// </summary>
        public void ConfigDoors()
        {
            // Reset on every call so that a column shift made for a previous access does not carry
            // over.
            Door1Column = 0;
            Door2Column = 1;

            Identificador = Accesos[_selectIndex].Identificador;
            Nombre = Accesos[_selectIndex].Nombre;
            Puerta1 = Accesos[_selectIndex].ConfiguracionPuertas[0].Nombre;
            Door1Description = Accesos[_selectIndex].ConfiguracionPuertas[0].Descripcion;
            
            if (Puerta1 != "D" && Accesos[_selectIndex].ConfiguracionPuertas[0].AperturaRemota)
            {
                Door1Visble = true; 
                // Reads door 2 from the access directly, because Puerta2 still holds the previous
                // access's name at this point.
                Door1ColumnSpam = Accesos[_selectIndex].ConfiguracionPuertas[1].Nombre != "D" && Accesos[_selectIndex].ConfiguracionPuertas[1].AperturaRemota ? 1
                    : 2;
            }
            else
            {
                Door1Visble = false;
                Door1ColumnSpam = 1;
                Door2Column = 0;
            }



            Puerta2 = Accesos[_selectIndex].ConfiguracionPuertas[1].Nombre;
            Door2Description = Accesos[_selectIndex].ConfiguracionPuertas[1].Descripcion;
            
            if (Puerta2 != "D" && Accesos[_selectIndex].ConfiguracionPuertas[1].AperturaRemota)
            {
                Door2Visble = true;
                // Puerta1 was already updated above, so this compares against the current access.
                Door2ColumnSpam = Puerta1 != "D" && Accesos[_selectIndex].ConfiguracionPuertas[0].AperturaRemota ? 1
                    : 2;
            }
            else
            {
                Door2Visble = false;
                Door2ColumnSpam = 1;

            }


            // The second pair repeats the first pair's rules for doors 3 and 4.
            Door3Column = 0;
            Door4Column = 1;

            Puerta3 = Accesos[_selectIndex].ConfiguracionPuertas[2].Nombre;
            Door3Description = Accesos[_selectIndex].ConfiguracionPuertas[2].Descripcion;

            if (Puerta3 != "D" && Accesos[_selectIndex].ConfiguracionPuertas[2].AperturaRemota)
            {
                Door3Visble = true;
                Door3ColumnSpam = Accesos[_selectIndex].ConfiguracionPuertas[3].Nombre != "D" && Accesos[_selectIndex].ConfiguracionPuertas[3].AperturaRemota ? 1
                    : 2;
            }
            else
            {
                Door3Visble = false;
                Door3ColumnSpam = 1;
                Door4Column = 0;
            }


            Puerta4 = Accesos[_selectIndex].ConfiguracionPuertas[3].Nombre;
            Door4Description = Accesos[_selectIndex].ConfiguracionPuertas[3].Descripcion;
            
            if (Puerta4 != "D" && Accesos[_selectIndex].ConfiguracionPuertas[3].AperturaRemota)
            {
                Door4Visble = true;
                Door4ColumnSpam = Puerta3 != "D" && Accesos[_selectIndex].ConfiguracionPuertas[2].AperturaRemota ? 1
                    : 2;
            }
            else
            {
                Door4Visble = false;
                Door4ColumnSpam = 1;
                
            }

        }

        /// <summary>
        /// Only hides the loading view; it does not re-enable the model or send SwipeAccessEnabled.
        /// </summary>
        private void Ok()
        {
            IsLoading = false;
            ShowRemoteOpenLoadingView = false;
        }

        private void ShowQrModel()
        {
            HandleRemoteOpenFail();
        }


        /// <summary>
        /// Posts a form-style string with the selected access's ClienteId and Id, the door number
        /// and the login token. Outcomes: an OK reply ends quietly, status 0 shows NoConnection,
        /// and any other status either opens the options popup or shows UnconectedPanel, depending
        /// on _qrsOffLine.
        /// </summary>
        private async void TryCallOpen(int puerta)
        {
            var service = new HttpHelper<CallDataModel>();
            var response = await service.PostPhpServiceDataModelAsync(RutaBase.phpCall, $"clienteId={Accesos[_selectIndex].ClienteId}&IdAcceso={Accesos[_selectIndex].Id}&puerta={puerta}&token={App.LoginUserStatus.TokenString}");
            if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                if (_qrsOffLine)
                {
                    // With _qrsOffLine the loading view stays shown after a successful call, for
                    // OkCommand, ShowQrModelCommand or CancelOpen to close.
                    IsLoading = false;
                }
                else
                {
                    Enabled = true;
                    ShowRemoteOpenLoadingView = false;
                    MessagingCenter.Send(this, "SwipeAccessEnabled", true);
                }
            }
            else if ((int)service.ResponseMessage.StatusCode == 0)
            {
                await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                Enabled = true;
                ShowRemoteOpenLoadingView = false;
                MessagingCenter.Send(this, "SwipeAccessEnabled", true);
            }
            else
            {
                if (_qrsOffLine)
                {
                    // HandleRemoteOpenFail clears the loading flags itself in its finally block.
                    HandleRemoteOpenFail();
                    
                }
                else
                {
                    await Dialog.ShowMessage(AppResources.UnconectedPanel, AppResources.MessageDialogTitle);
                    Enabled = true;
                    ShowRemoteOpenLoadingView = false;
                    MessagingCenter.Send(this, "SwipeAccessEnabled", true);
                }


            }



        }


        /// <summary>
        /// Fetches optional access data and, on an OK reply whose Error is false, pushes a
        /// RemoteOptionsDialog built from Data as text. Any other reply shows nothing.
        /// </summary>
        private async void HandleRemoteOpenFail()
        {
            try
            {
                var service = new HttpHelper<string>();
                IsQrLoading = true;
                var db = await service.GetRestServiceDataModelAsync($"v1/home/optional_access");

                if (service.StatusServer.StatusCode == HttpStatusCode.OK && db.Error == false)
                {
                    var popup = new RemoteOptionsDialog(db.Data.ToString());
                    await PopupNavigation.Instance.PushAsync(popup);
                }
            }
            catch (Exception e)
            {

                Console.WriteLine(e);
                // The exception is logged and thrown again; the finally block below still clears
                // the flags first.
                throw;
            }
            finally
            {
                IsLoading = false;
                IsQrLoading = false;
                ShowRemoteOpenLoadingView = false;
            }
        }

    }


    /// <summary>
    /// Request and reply body for PanelAccesos/Puerta. OpenDoor fills Identificador, Puerta and
    /// Rfid and reads Bandera and Aperturas from the reply.
    /// </summary>
    public class AccessDoorModel
    {
        public string Identificador { get; set; }
        public string Puerta { get; set; }
        public string ClienteWS { get; set; }
        public bool Enabled { get; set; }
        public string Rfid { get; set; }
        public bool Bandera { get; set; }
        public long Aperturas { get; set; }
        public bool AperturaRemota { get; set; }
        public bool Monitoreo { get; set; }
    }
}
