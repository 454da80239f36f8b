/*
 * Code-behind for the new-visit form: one page whose visible fields, tab highlight and visit
 * values change with the chosen category tab and with the QR-or-link invitation card. Both
 * constructors build the view model, bind it, run Configuration and then one layout method; the
 * second constructor picks that method from an existing model. Tap handlers route to the same
 * layout methods. Each layout method writes TipoVisita and TipoInvitacion onto viewModel.Visita
 * and toggles controls. IsQrTypeVisit and AllowUsoQr are the state shared between them, and
 * Configuration must run before any layout method.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Forms;
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.Visits;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Helpers;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewVisitPage : ContentPage
    {
        /// <summary>
        /// Set by Configuration from the QrsNuevos setting. The normal layouts show the UsoQR
        /// picker only when it is true, and UberVisit hides the picker only in that case.
        /// </summary>
        private bool AllowUsoQr;
        /// <summary>
        /// Hex colours used only by the model constructor, before a layout method repaints the tabs
        /// with the TabSelectColor and TabColor resources.
        /// </summary>
        private string _selectColor = "#2c2645";
        private string _baseColor = "#5b4b9c";
        /// <summary>
        /// Page-side record of the QR-or-link choice, where true means QR. It starts true and is
        /// mirrored into Visita.VisibleQR. NormalVisit reads it to set TipoInvitacion to 0 or 1, so
        /// the choice survives a visit to a tab that does not touch it.
        /// </summary>
        private bool IsQrTypeVisit = true;
        NewVisitPageViewModel viewModel;
        /// <summary>
        /// Queried through GetUserStatus by Configuration and by each layout method that reads
        /// QrsNuevos.
        /// </summary>
        private ConfigService config;
        private bool _isNormalVisitEnabled, _isUberVisitEnabled;
        #region RegisterView Section

        public NewVisitPage()
        {
            InitializeComponent();
            var dialogService = new DialogService();
            config = new ConfigService();
            // The view model must exist before BindingContext is set and before any layout method
            // runs, because every layout method writes to viewModel.Visita.
            viewModel = new NewVisitPageViewModel(Navigation, dialogService, config, this);
            BindingContext = viewModel;
            // VisibleQR is seeded here. Later the QR and link tap handlers, the staff layout and
            // the access-link layouts change it.
            viewModel.Visita.VisibleQR = IsQrTypeVisit;
            // Configuration runs before NormalVisit so that AllowUsoQr and the picker items are
            // ready when the layout decides whether to show the picker.
            Configuration();
            NormalVisit();
        }

        /// <summary>
        /// Opens the form for an existing visit model, which is passed on to the view model. The
        /// layout is chosen from the model's TipoVisita and TipoInvitacion.
        /// </summary>
        public NewVisitPage(VisitModel model)
        {
            InitializeComponent();
            var dialogService = new DialogService();
            config = new ConfigService();
            // These colours and visibility flags remain only when the switch below matches no
            // case. Every layout method it can call resets all four tab backgrounds and these
            // fields.
            VistNormalLabelBackColor.BackgroundColor = Color.FromHex(_selectColor);
            UberLabelBackColor.BackgroundColor = Color.FromHex(_baseColor);
            _isNormalVisitEnabled = true;
            _isUberVisitEnabled = false;
            Favorito.IsVisible = true;
            lblFavorito.IsVisible = true;
            CompanyName.IsVisible = false;
            VisitName.IsVisible = true;
            
            viewModel = new NewVisitPageViewModel(Navigation, dialogService, config, this, model);

            BindingContext = viewModel;
            Configuration();
            // Example: TipoVisita 1 with TipoInvitacion 0 opens NormalVisit, which reads
            // IsQrTypeVisit (still true) and keeps TipoInvitacion 0. Any nonzero TipoInvitacion
            // opens the link layout instead. Values 2 and 4 ignore TipoInvitacion, and a value
            // such as 3 leaves the page as set above.
            switch (model.TipoVisita)
            {
                case 1:
                    if (model.TipoInvitacion == 0)
                        NormalVisit();
                    else
                        NormalVisitAccessLink();
                    break;
                case 2:
                    UberVisit();
                    break;
                case 5:
                    if (model.TipoInvitacion == 0)
                        EmployedVisit();
                    else
                        EmployedVisitAccessLink();
                    break;
                case 4:
                    SupplierVisit();
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Event Section

        /// <summary>
        /// Selects the QR card. The guard makes a tap on the already selected card a no-op.
        /// Otherwise it flips IsQrTypeVisit, copies it to VisibleQR, sets TipoInvitacion to 0 and
        /// swaps the selected and unselected styles of the two cards.
        /// </summary>
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (!IsQrTypeVisit)
            {
                IsQrTypeVisit = true;
                viewModel.Visita.VisibleQR = IsQrTypeVisit;
                viewModel.Visita.TipoInvitacion = 0;
                tpQr.Style = Application.Current.Resources["PrimarySelectCardControl"] as Style;
                bxFondoQr.Style = Application.Current.Resources["PrimarySelectBoxControl"] as Style;
                lblQrIcon.Style = Application.Current.Resources["SelectVisitIconControl"] as Style;
                lblQrDescripcion.Style = Application.Current.Resources["SelectVisitLabelControl"] as Style;
                tpLink.Style = Application.Current.Resources["UnSelectCardControl"] as Style;
                bxFondoLink.Style = Application.Current.Resources["UnSelectBoxControl"] as Style;
                lblLinkIcon.Style = Application.Current.Resources["UnSelectVisitIconControl"] as Style;
                lblLinkDescripcion.Style = Application.Current.Resources["UnSelectVisitLabelControl"] as Style;
            }
            
        }

        /// <summary>
        /// Mirror of the QR handler for the link card. It runs only while QR is selected, then sets
        /// TipoInvitacion to 1 and styles the link card as selected.
        /// </summary>
        private void TapGestureRecognizer_Link_OnTapped(object sender, EventArgs e)
        {
            if (IsQrTypeVisit)
            {
                IsQrTypeVisit = false;
                viewModel.Visita.VisibleQR = IsQrTypeVisit;
                viewModel.Visita.TipoInvitacion = 1;
                tpQr.Style = Application.Current.Resources["UnSelectCardControl"] as Style;
                bxFondoQr.Style = Application.Current.Resources["UnSelectBoxControl"] as Style;
                lblQrIcon.Style = Application.Current.Resources["UnSelectVisitIconControl"] as Style;
                lblQrDescripcion.Style = Application.Current.Resources["UnSelectVisitLabelControl"] as Style;
                tpLink.Style = Application.Current.Resources["PrimarySelectCardControl"] as Style;
                bxFondoLink.Style = Application.Current.Resources["PrimarySelectBoxControl"] as Style;
                lblLinkIcon.Style = Application.Current.Resources["SelectVisitIconControl"] as Style;
                lblLinkDescripcion.Style = Application.Current.Resources["SelectVisitLabelControl"] as Style;
            }
            
        }

        /// <summary>
        /// The tab's background element and its label both route to the same layout method, so a
        /// tap anywhere on the tab switches the form.
        /// </summary>
        private void UberLabelBackColor_Tapped(object sender, EventArgs e)
        {
            UberVisit();
        }

        private void UberLabelColor_Tapped(object sender, EventArgs e)
        {
            UberVisit();
        }

        private void VistNormalLabelBackColor_Tapped(object sender, EventArgs e)
        {
            NormalVisit();
        }

        private void VistNormalLabelColor_Tapped(object sender, EventArgs e)
        {
            NormalVisit();
        }

        /// <summary>
        /// No highlight state is kept in the handlers. Each layout method repaints all four tab
        /// backgrounds itself.
        /// </summary>
        private void VistSupplierLabelColor_Tapped(object sender, EventArgs e)
        { 
            SupplierVisit();
        }

        private void VistEmployedLabelColor_Tapped(object sender, EventArgs e)
        {
            // Tapping the staff tab always goes through EmployedVisit, which resets the invitation
            // to QR even if the link card was chosen before.
            EmployedVisit();
        }

        #endregion

        /// <summary>
        /// When the image loads, its original width and current height are handed to the view
        /// model's GetNewSizedImage.
        /// </summary>
        private void ImgOrigin_Success(object sender, CachedImageEvents.SuccessEventArgs e)
        {
            viewModel.GetNewSizedImage(e.ImageInformation.OriginalWidth, e.ImageInformation.CurrentHeight);
        }

        /// <summary>
        /// Normal-visit layout forced to the link invitation, used when an existing normal visit
        /// has a nonzero TipoInvitacion. Unlike NormalVisit, it sets IsQrTypeVisit to false,
        /// restyles the cards, and shows the QR-or-link selector regardless of LinkAcceso.
        /// </summary>
        public void NormalVisitAccessLink()
        {
            VistNormalLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabSelectColor");
            UberLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VistSupplierLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VisitEmployedLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            // The status is read fresh on each call. Its QrsNuevos flag decides whether
            // grdTimePeriodInitNormal appears.
            var status = config.GetUserStatus();
            Favorito.IsVisible = true;
            lblFavorito.IsVisible = true;

            FechaVisita.IsVisible = true;
            viewModel.Visita.TipoVisita = 1;
            viewModel.Visita.TipoInvitacion = 1;
            IsQrTypeVisit = false;
            viewModel.Visita.VisibleQR = IsQrTypeVisit;
            CompanyName.IsVisible = false;
            VisitName.IsVisible = true;
            ModelColorCar.IsVisible = true;
            Plates.IsVisible = true;
            btnSaveVisit.IsVisible = true;
            btnSaveEmployedVisit.IsVisible = false;
            grdDatePeriod.IsVisible = false;
            grdDayOfWeek.IsVisible = false;
            grdTimePeriod.IsVisible = false;
            grdVisitType.IsVisible = true;
            

            grdTimePeriodInitNormal.IsVisible = status.configsGenerales.QrsNuevos;

            tpQr.Style = Application.Current.Resources["UnSelectCardControl"] as Style;
            bxFondoQr.Style = Application.Current.Resources["UnSelectBoxControl"] as Style;
            lblQrIcon.Style = Application.Current.Resources["UnSelectVisitIconControl"] as Style;
            lblQrDescripcion.Style = Application.Current.Resources["UnSelectVisitLabelControl"] as Style;
            tpLink.Style = Application.Current.Resources["PrimarySelectCardControl"] as Style;
            bxFondoLink.Style = Application.Current.Resources["PrimarySelectBoxControl"] as Style;
            lblLinkIcon.Style = Application.Current.Resources["SelectVisitIconControl"] as Style;
            lblLinkDescripcion.Style = Application.Current.Resources["SelectVisitLabelControl"] as Style;
            
            // When AllowUsoQr is false, no layout method shows the picker, so it stays hidden as
            // Configuration left it.
            if (AllowUsoQr)
            {
                UsoQR.IsVisible = true;
            }
            lblNameFieldTitle.Text = "Nombre de la visita*";
        }

        /// <summary>
        /// Normal-visit layout that keeps the current QR-or-link choice instead of forcing one.
        /// With IsQrTypeVisit false after a link tap, TipoInvitacion becomes 1. Card styles and
        /// VisibleQR are left alone because the tap handlers already set them.
        /// </summary>
        public void NormalVisit()
        {
            VistNormalLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabSelectColor");
            UberLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VistSupplierLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VisitEmployedLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            // The status comes from config, while the selector below reads App.LoginUserStatus
            // instead.
            var status = config.GetUserStatus();
            Favorito.IsVisible = true;
            lblFavorito.IsVisible = true;

            FechaVisita.IsVisible = true;
            viewModel.Visita.TipoVisita = 1;
            viewModel.Visita.TipoInvitacion = IsQrTypeVisit ? 0 : 1;
            CompanyName.IsVisible = false;
            VisitName.IsVisible = true;
            ModelColorCar.IsVisible = true;
            Plates.IsVisible = true;
            stkAvatar.IsVisible = false;
            btnSaveVisit.IsVisible = true;
            btnSaveEmployedVisit.IsVisible = false;
            grdDatePeriod.IsVisible = false;
            grdDayOfWeek.IsVisible = false;
            grdTimePeriod.IsVisible = false;
            // With LinkAcceso off, the selector is hidden and the invitation stays on the
            // TipoInvitacion set above.
            grdVisitType.IsVisible = App.LoginUserStatus.configsGenerales.LinkAcceso;

            grdTimePeriodInitNormal.IsVisible = status.configsGenerales.QrsNuevos;
            if (AllowUsoQr)
            {
                UsoQR.IsVisible = true;
            }
            lblNameFieldTitle.Text = "Nombre de la visita*";

        }

        /// <summary>
        /// Layout for TipoVisita 2, which sets TipoInvitacion to 3 and hides the date, favourite,
        /// visit-type selector and time grid. IsQrTypeVisit is untouched, so returning to
        /// NormalVisit restores the earlier choice: after a link tap, this sets 3, then NormalVisit
        /// sets 1 again.
        /// </summary>
        public void UberVisit()
        {
            VistNormalLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            UberLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabSelectColor");
            VistSupplierLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VisitEmployedLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            viewModel.Visita.TipoVisita = 2;
            viewModel.Visita.TipoInvitacion = 3;
            FechaVisita.IsVisible = false;
            Favorito.IsVisible = false;
            lblFavorito.IsVisible = false;
            CompanyName.IsVisible = false;
            VisitName.IsVisible = true;
            ModelColorCar.IsVisible = true;
            Plates.IsVisible = true;
            stkAvatar.IsVisible = false;
            grdDatePeriod.IsVisible = false;
            grdDayOfWeek.IsVisible = false;
            grdTimePeriod.IsVisible = false;
            grdVisitType.IsVisible = false;
            btnSaveVisit.IsVisible = true;
            btnSaveEmployedVisit.IsVisible = false;

            grdTimePeriodInitNormal.IsVisible = false;

            // The picker only needs hiding when it could have been shown, because with AllowUsoQr
            // false it is never visible.
            if (AllowUsoQr)
            {
                UsoQR.IsVisible = false;
            }

            // The normal and staff layouts set this title back to the visit-name text.
            lblNameFieldTitle.Text = "Nombre del conductor*";
        }

        /// <summary>
        /// Layout for TipoVisita 4 with TipoInvitacion 3. The company name replaces the visit name,
        /// the vehicle fields and the uses picker are hidden regardless of AllowUsoQr, and the name
        /// field title keeps whatever the previous layout set.
        /// </summary>
        public void SupplierVisit()
        {
            VistNormalLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            UberLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VistSupplierLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabSelectColor");
            VisitEmployedLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            var status = config.GetUserStatus();
            viewModel.Visita.TipoVisita = 4;
            viewModel.Visita.TipoInvitacion = 3;
            FechaVisita.IsVisible = true;
            Favorito.IsVisible = true;
            lblFavorito.IsVisible = true;
            CompanyName.IsVisible = true;
            VisitName.IsVisible = false;
            ModelColorCar.IsVisible = false;
            Plates.IsVisible = false;
            stkAvatar.IsVisible = false;
            UsoQR.IsVisible = false;
            grdDatePeriod.IsVisible = false;
            grdDayOfWeek.IsVisible = false;
            grdTimePeriod.IsVisible = false;
            grdVisitType.IsVisible = false;
            btnSaveVisit.IsVisible = true;
            btnSaveEmployedVisit.IsVisible = false;

            grdTimePeriodInitNormal.IsVisible = status.configsGenerales.QrsNuevos;
        }

        /// <summary>
        /// Staff layout forced to the link invitation, used when an existing TipoVisita 5 model has
        /// a nonzero TipoInvitacion. It shows the date, weekday and time-period grids and the staff
        /// save button instead of the normal one.
        /// </summary>
        public void EmployedVisitAccessLink()
        {
            VistNormalLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            UberLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VistSupplierLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VisitEmployedLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabSelectColor");
            viewModel.Visita.TipoVisita = 5;
            viewModel.Visita.TipoInvitacion = 1;
            IsQrTypeVisit = false;
            viewModel.Visita.VisibleQR = IsQrTypeVisit;
            FechaVisita.IsVisible = false;
            lblFavorito.IsVisible = true;
            Favorito.IsVisible = true;
            lblFavorito.IsVisible = true;
            CompanyName.IsVisible = false;
            VisitName.IsVisible = true;
            ModelColorCar.IsVisible = false;
            Plates.IsVisible = false;
            UsoQR.IsVisible = false;
            grdDatePeriod.IsVisible = true;
            grdDayOfWeek.IsVisible = true;
            grdTimePeriod.IsVisible = true;
            // The QR-or-link selector appears only when LinkAcceso is on. Otherwise the link
            // choice set above still applies, with no visible selector.
            grdVisitType.IsVisible = App.LoginUserStatus.configsGenerales.LinkAcceso;
            btnSaveVisit.IsVisible = false;
            btnSaveEmployedVisit.IsVisible = true;

            grdTimePeriodInitNormal.IsVisible = false;

            // The card styles mirror the link branch of the tap handlers so the link card appears
            // selected on open. IsQrTypeVisit is set to match above.
            tpQr.Style = Application.Current.Resources["UnSelectCardControl"] as Style;
            bxFondoQr.Style = Application.Current.Resources["UnSelectBoxControl"] as Style;
            lblQrIcon.Style = Application.Current.Resources["UnSelectVisitIconControl"] as Style;
            lblQrDescripcion.Style = Application.Current.Resources["UnSelectVisitLabelControl"] as Style;
            tpLink.Style = Application.Current.Resources["PrimarySelectCardControl"] as Style;
            bxFondoLink.Style = Application.Current.Resources["PrimarySelectBoxControl"] as Style;
            lblLinkIcon.Style = Application.Current.Resources["SelectVisitIconControl"] as Style;
            lblLinkDescripcion.Style = Application.Current.Resources["SelectVisitLabelControl"] as Style;
            
            lblNameFieldTitle.Text = "Nombre de la visita*";
        }

        /// <summary>
        /// Decides AllowUsoQr: the number of QR uses can be chosen only with the new QR codes. The
        /// choices go up to the community's limit, plus "Ilimitados" when unlimited uses are on.
        /// </summary>
        private void Configuration()
        {
            // The status is read once per call, and the layout methods that need QrsNuevos fetch
            // it again.
            var status = config.GetUserStatus();
            AllowUsoQr = status.configsGenerales.QrsNuevos;
            var usos = new List<string>();
            // Math.Max keeps at least one entry: a NumeroUsosQr of 0 or less gives just "1", and 3
            // with unlimited uses on gives "1", "2", "3", "Ilimitados".
            for (int i = 1; i <= Math.Max(1, status.configsGenerales.NumeroUsosQr); i++)
            {
                usos.Add(i.ToString());
            }
            if (status.configsGenerales.QRsUsosIlimitados)
            {
                usos.Add("Ilimitados");
            }
            UsoQR.ItemsSource = usos;
            // This sets only the initial visibility. The layout methods later show or hide the
            // picker for each tab.
            UsoQR.IsVisible = AllowUsoQr;
        }

        /// <summary>
        /// Staff layout with the QR invitation. It forces IsQrTypeVisit true and styles the QR card
        /// as selected, so a later NormalVisit also starts on QR: link chosen, staff tab tapped,
        /// then normal tab tapped gives TipoInvitacion 0.
        /// </summary>
        public void EmployedVisit()
        {
            VistNormalLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            UberLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VistSupplierLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabColor");
            VisitEmployedLabelBackColor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TabSelectColor");
            viewModel.Visita.TipoVisita = 5;
            viewModel.Visita.TipoInvitacion = 0;
            IsQrTypeVisit = true;
            viewModel.Visita.VisibleQR = IsQrTypeVisit;
            FechaVisita.IsVisible = false;
            Favorito.IsVisible = true;
            lblFavorito.IsVisible = true;
            CompanyName.IsVisible = false;
            VisitName.IsVisible = true;
            ModelColorCar.IsVisible = false;
            Plates.IsVisible = false;
            // The staff photo is taken or picked here; the other layouts hide it.
            stkAvatar.IsVisible = true;
            UsoQR.IsVisible = false;
            // Staff visits use the date-range, weekday and time-period grids instead of the single
            // visit date, and save through btnSaveEmployedVisit.
            grdDatePeriod.IsVisible = true;
            grdDayOfWeek.IsVisible = true;
            grdTimePeriod.IsVisible = true;
            grdVisitType.IsVisible = App.LoginUserStatus.configsGenerales.LinkAcceso;
            btnSaveVisit.IsVisible = false;
            btnSaveEmployedVisit.IsVisible = true;

            grdTimePeriodInitNormal.IsVisible = false;

            tpQr.Style = Application.Current.Resources["PrimarySelectCardControl"] as Style;
            bxFondoQr.Style = Application.Current.Resources["PrimarySelectBoxControl"] as Style;
            lblQrIcon.Style = Application.Current.Resources["SelectVisitIconControl"] as Style;
            lblQrDescripcion.Style = Application.Current.Resources["SelectVisitLabelControl"] as Style;
            tpLink.Style = Application.Current.Resources["UnSelectCardControl"] as Style;
            bxFondoLink.Style = Application.Current.Resources["UnSelectBoxControl"] as Style;
            lblLinkIcon.Style = Application.Current.Resources["UnSelectVisitIconControl"] as Style;
            lblLinkDescripcion.Style = Application.Current.Resources["UnSelectVisitLabelControl"] as Style;

            lblNameFieldTitle.Text = "Nombre de la visita*";
        }
    }
}
