/*
 * Builds the reservation page's whole view tree in code: InitializeComponent assembles an hourly
 * booking form and a whole-day booking form, each in its own ScrollView, plus an offline panel and
 * a busy indicator, and stacks all four in one cell of a root Grid. The static Create helpers
 * return a freshly built, fully bound control on each call, so the two forms get separate
 * instances of shared pieces such as the title grid and the proof image. Every value and command
 * comes from a string binding path against the inherited binding context, so renaming a view-model
 * property breaks only the matching path, without a compile error. EsDiaCompleto picks which form
 * is shown, and Noconexion swaps the form content for the offline panel.
 */
using FFImageLoading.Forms;
using BridaLix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
	public partial class ReservationsDetailPage : ContentPage
	{
		/// <summary>
		/// Because the tree is built in the constructor, every field it assigns, such as ImgBill
		/// and the four pickers, is set before any caller can reach the page instance.
		/// </summary>
		public ReservationsDetailPage ()
		{
			InitializeComponent ();
		}

		private void InitializeComponent ()
		{
			// One converter instance serves every converted binding on the page. It is also
			// registered under the key InvertBool, so resource lookups by that key find the same
			// object.
			var invertBool = new InvertBoolConverter ();

			// SetDynamicResource keeps the background tied to the resource key, so a later change
			// to MainWrapperBackgroundColor repaints the page without rebuilding it.
			SetDynamicResource (VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
			Title = "Reservar";
			Resources.Add ("InvertBool", invertBool);

			// Booking by hours
			var hourlyContent = CreateContentLayout (invertBool);
			// Only the hourly form's proof image is kept in ImgBill; the whole-day form builds its
			// own separate image that no field holds.
			ImgBill = CreateProofImage ();
			hourlyContent.Children.Add (ImgBill);
			hourlyContent.Children.Add (CreateTitleGrid ());
			hourlyContent.Children.Add (CreateDescriptionLabel ());
			hourlyContent.Children.Add (CreateAvailabilityRow ());
			// This accent line and the one after the reserved list share the EsVisible flag with
			// the reserved-time label and list, so all four appear and hide together.
			hourlyContent.Children.Add (CreateAccentLine (true));

			var scheduleLabel = new Label {
				Text = AppResources.Schedule,
				Style = GetStyle ("LabelBoldStyle"),
				Margin = new Thickness (0, 15, 0, 0)
			};
			hourlyContent.Children.Add (scheduleLabel);

			// Rows may differ in height, and HeightRequest comes from AlturaHorario, so the view
			// model decides how tall this list is inside the outer ScrollView.
			var availableList = new ListView {
				SeparatorVisibility = SeparatorVisibility.None,
				HasUnevenRows = true,
				ItemTemplate = CreateScheduleItemTemplate ()
			};
			availableList.SetBinding (ListView.ItemsSourceProperty, "HorarioDisponible");
			availableList.SetBinding (VisualElement.HeightRequestProperty, "AlturaHorario");
			availableList.SetDynamicResource (VisualElement.BackgroundColorProperty, "BasePageColor");
			hourlyContent.Children.Add (availableList);

			var reservedLabel = new Label {
				Text = AppResources.ReservedTime,
				Style = GetStyle ("LabelBoldStyle"),
				Margin = new Thickness (0, 15, 0, 0)
			};
			reservedLabel.SetBinding (VisualElement.IsVisibleProperty, "EsVisible");
			hourlyContent.Children.Add (reservedLabel);

			// Reserved rows have a fixed height of 50, so Altura has to follow the row count. For
			// example, three occupied slots need an Altura of at least 150 to show every row.
			var reservedList = new ListView {
				SeparatorVisibility = SeparatorVisibility.None,
				HasUnevenRows = false,
				RowHeight = 50,
				ItemTemplate = CreateDetailItemTemplate ()
			};
			reservedList.SetBinding (ListView.ItemsSourceProperty, "HorariosOcupados");
			reservedList.SetBinding (VisualElement.HeightRequestProperty, "Altura");
			reservedList.SetDynamicResource (VisualElement.BackgroundColorProperty, "BasePageColor");
			reservedList.SetBinding (VisualElement.IsVisibleProperty, "EsVisible");
			hourlyContent.Children.Add (reservedList);

			hourlyContent.Children.Add (CreateAccentLine (true));
			hourlyContent.Children.Add (CreateBookLabel ());

			// Children.Add with two numbers takes the column first and then the row. Here (0, 1)
			// puts the date picker under the date caption in the left half, and (1, 1) puts the
			// time picker under the time caption in the right half.
			var startGrid = CreateDateTimeGrid ();
			startGrid.Children.Add (CreateFieldLabel (AppResources.StartDate));
			DatePikerFechaInicio = CreateDatePicker ("Reservacion.FechaHoraInicio");
			// The handlers run when a picker loses focus, not on each value change while it is
			// open.
			DatePikerFechaInicio.Unfocused += DatePicker_Unfocused_Inicio;
			startGrid.Children.Add (DatePikerFechaInicio, 0, 1);
			startGrid.Children.Add (CreateFieldLabel (AppResources.StartTime), 1, 0);
			TimePikerInicio = CreateTimePicker ("Reservacion.HoraInicio");
			TimePikerInicio.Unfocused += TimePicker_Unfocused_Inicio;
			startGrid.Children.Add (TimePikerInicio, 1, 1);
			hourlyContent.Children.Add (startGrid);

			var endGrid = CreateDateTimeGrid ();
			endGrid.Children.Add (CreateFieldLabel (AppResources.EndingDate));
			DatePikerFechaFin = CreateDatePicker ("Reservacion.FechaHoraFin");
			DatePikerFechaFin.Unfocused += DatePicker_Unfocused_Fin;
			endGrid.Children.Add (DatePikerFechaFin, 0, 1);
			endGrid.Children.Add (CreateFieldLabel (AppResources.EndTime), 1, 0);
			TimePikerFin = CreateTimePicker ("Reservacion.HoraFin");
			TimePikerFin.Unfocused += TimePicker_Unfocused_Fin;
			endGrid.Children.Add (TimePikerFin, 1, 1);
			hourlyContent.Children.Add (endGrid);

			hourlyContent.Children.Add (CreateAccentLine (false));

			// The time total is always shown, while its caption, the pay total and the pay caption
			// all hide together on TiempoTotalRenta.EsVisibleTotal.
			var timeStack = new StackLayout ();
			timeStack.Children.Add (CreateTotalLabel ("TiempoTotalRenta.TiempoRenta", LayoutOptions.Start));
			var timeCaption = new Label {
				Text = AppResources.ReservTime,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start
			};
			timeCaption.SetBinding (VisualElement.IsVisibleProperty, "TiempoTotalRenta.EsVisibleTotal");
			timeStack.Children.Add (timeCaption);

			var payStack = new StackLayout ();
			var totalPay = CreateTotalLabel ("TiempoTotalRenta.TotalPagar", LayoutOptions.End);
			totalPay.SetBinding (VisualElement.IsVisibleProperty, "TiempoTotalRenta.EsVisibleTotal");
			payStack.Children.Add (totalPay);
			var payCaption = new Label {
				Text = AppResources.ReservTotalPay,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start
			};
			payCaption.SetBinding (VisualElement.IsVisibleProperty, "TiempoTotalRenta.EsVisibleTotal");
			payStack.Children.Add (payCaption);

			// No column definitions are given, so the grid grows to two columns when payStack is
			// added at column 1, putting time on the left and pay on the right.
			var totalGrid = new Grid ();
			totalGrid.Children.Add (timeStack);
			totalGrid.Children.Add (payStack, 1, 0);
			hourlyContent.Children.Add (totalGrid);

			// Both forms use the same button builder, and only the command path differs: this form
			// sends through EnviarReservacionCommand and the day form through
			// EnviarReservacionDiaCompletoCommand.
			hourlyContent.Children.Add (CreateReserveButton ("EnviarReservacionCommand"));

			var hourlyScroll = new ScrollView { Content = hourlyContent };
			// This view binds to EsDiaCompleto through the shared converter, while the whole-day
			// view binds to the same flag directly, so that one flag chooses between the two
			// forms.
			hourlyScroll.SetBinding (VisualElement.IsVisibleProperty, new Binding ("EsDiaCompleto", converter: invertBool));

			// Booking for a whole day
			var dayContent = CreateContentLayout (invertBool);
			dayContent.Children.Add (CreateProofImage ());
			dayContent.Children.Add (CreateTitleGrid ());
			dayContent.Children.Add (CreateDescriptionLabel ());
			dayContent.Children.Add (CreateAvailabilityRow ());
			dayContent.Children.Add (CreateAccentLine (true));
			dayContent.Children.Add (CreateBookLabel ());

			// Only column 0 of this grid is filled, so the date picker takes the left half of the
			// width and the right column stays empty.
			var dateGrid = CreateDateTimeGrid ();
			dateGrid.Children.Add (CreateFieldLabel (AppResources.ReservDate));
			// This picker binds the same Reservacion.FechaHoraInicio path as the hourly start-date
			// picker, so a date chosen here also changes the hourly start date, and the reverse.
			DatePikerFechaReservacion = CreateDatePicker ("Reservacion.FechaHoraInicio");
			DatePikerFechaReservacion.Unfocused += DatePicker_Unfocused_Reservacion;
			dateGrid.Children.Add (DatePikerFechaReservacion, 0, 1);
			dayContent.Children.Add (dateGrid);

			dayContent.Children.Add (CreateAccentLine (false));

			var dayTimeStack = new StackLayout ();
			dayTimeStack.Children.Add (CreateTotalLabel ("TiempoTotalRenta.TiempoRenta", LayoutOptions.Start));
			// The day form shows only the rental time total; no pay total or captions are built
			// for it.
			var dayTotalGrid = new Grid ();
			dayTotalGrid.Children.Add (dayTimeStack);
			dayContent.Children.Add (dayTotalGrid);

			dayContent.Children.Add (CreateReserveButton ("EnviarReservacionDiaCompletoCommand"));

			var dayScroll = new ScrollView { Content = dayContent };
			dayScroll.SetBinding (VisualElement.IsVisibleProperty, "EsDiaCompleto");

			// No connection
			var offlineView = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 20
			};
			// The offline panel binds to Noconexion directly, while both content layouts bind to
			// it through the converter.
			offlineView.SetBinding (VisualElement.IsVisibleProperty, "Noconexion");
			offlineView.SetDynamicResource (VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");

			var offlineIcon = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				Text = GrialIconsFont.WifiOff,
				FontSize = 40,
				Style = GetStyle ("MainMenuIconStyle")
			};
			offlineIcon.SetDynamicResource (Label.TextColorProperty, "SecondaryPageTextColor");
			offlineView.Children.Add (offlineIcon);

			var offlineMessages = new StackLayout ();
			offlineMessages.Children.Add (new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				Style = GetStyle ("LabelBoldStyle"),
				Text = AppResources.NoConnectionViePageL1,
				FontSize = 18,
				VerticalOptions = LayoutOptions.Center
			});
			offlineMessages.Children.Add (new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				Text = AppResources.NoConnectionViePageL2,
				FontSize = 16,
				VerticalOptions = LayoutOptions.Center
			});
			var retryButton = new Button {
				Padding = new Thickness (15, 0),
				Margin = new Thickness (0, 15, 0, 0),
				Text = AppResources.TryAgain,
				HeightRequest = 44,
				HorizontalOptions = LayoutOptions.Center,
				Style = GetStyle ("SecondaryActionButtonStyle")
			};
			retryButton.SetBinding (Button.CommandProperty, "ReconectarCommand");
			offlineMessages.Children.Add (retryButton);
			offlineView.Children.Add (offlineMessages);

			var busyIndicator = new ActivityIndicator {
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			// Indicador also drives IsEnabled on both content layouts through the converter.
			busyIndicator.SetBinding (ActivityIndicator.IsRunningProperty, "Indicador");

			// All four children land in row 0, column 0 and overlap. Later additions draw on top,
			// so the busy indicator sits over whichever form or panel is showing.
			var root = new Grid ();
			root.Children.Add (hourlyScroll);
			root.Children.Add (dayScroll);
			root.Children.Add (offlineView);
			root.Children.Add (busyIndicator);
			Content = root;
		}

		/// <summary>
		/// Reads the application-level dictionary, not the page's own Resources, so the style must
		/// be registered on Application.Current before the page is built. A missing key throws, and
		/// a value that is not a Style fails the cast.
		/// </summary>
		private static Style GetStyle (string key)
		{
			return (Style)Application.Current.Resources [key];
		}

		/// <summary>
		/// Each call returns a new layout with its own bindings. Indicador drives IsEnabled and
		/// Noconexion drives IsVisible, so the busy and offline states act on both forms at once.
		/// </summary>
		private static StackLayout CreateContentLayout (IValueConverter invertBool)
		{
			var layout = new StackLayout { Margin = new Thickness (15, 0) };
			layout.SetBinding (VisualElement.IsEnabledProperty, new Binding ("Indicador", converter: invertBool));
			layout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Noconexion", converter: invertBool));
			return layout;
		}

		private static CachedImage CreateProofImage ()
		{
			// A fixed 150 by 150 box with AspectFit scales the whole image to fit without
			// cropping. Visibility follows Reservacion.IsVisibleImagen.
			var image = new CachedImage {
				Margin = new Thickness (0, 10),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 150,
				WidthRequest = 150,
				Aspect = Aspect.AspectFit
			};
			image.SetBinding (CachedImage.SourceProperty, "Reservacion.Imagen");
			image.SetBinding (VisualElement.IsVisibleProperty, "Reservacion.IsVisibleImagen");
			var tap = new TapGestureRecognizer ();
			// The recognizer takes its binding context from the image, so a tap runs
			// ImageComprobanteCommand.
			tap.SetBinding (TapGestureRecognizer.CommandProperty, "ImageComprobanteCommand");
			image.GestureRecognizers.Add (tap);
			return image;
		}

		/// <summary>
		/// The title goes in column 0, and the cost with its per-hour caption in column 1. The same
		/// caption appears in the whole-day form too.
		/// </summary>
		private static Grid CreateTitleGrid ()
		{
			var title = new Label {
				FontSize = 22,
				Padding = new Thickness (0, 15),
				Style = GetStyle ("LabelBoldStyle")
			};
			title.SetBinding (Label.TextProperty, "Reservacion.Titulo");

			var cost = new Label {
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start,
				FontSize = 22
			};
			cost.SetBinding (Label.TextProperty, "Reservacion.Costo");

			var costStack = new StackLayout { Padding = new Thickness (0, 15) };
			costStack.Children.Add (cost);
			costStack.Children.Add (new Label {
				Text = AppResources.CostPerHour,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start
			});

			var grid = new Grid ();
			grid.Children.Add (title);
			grid.Children.Add (costStack, 1, 0);
			return grid;
		}

		private static Label CreateDescriptionLabel ()
		{
			// LineHeight is a multiplier of the font's normal line spacing, not an absolute size.
			var description = new Label { LineHeight = 1.5 };
			description.SetBinding (Label.TextProperty, "Reservacion.Descripcion");
			return description;
		}

		private static StackLayout CreateAvailabilityRow ()
		{
			var row = new StackLayout { Orientation = StackOrientation.Horizontal };
			row.Children.Add (new Label {
				Text = AppResources.Availability,
				Style = GetStyle ("LabelBoldStyle")
			});
			var availability = new Label { FontAttributes = FontAttributes.Italic };
			availability.SetBinding (Label.TextProperty, "Reservacion.Disponibilidad");
			availability.SetDynamicResource (Label.TextColorProperty, "AccentColor");
			row.Children.Add (availability);
			return row;
		}

		/// <summary>
		/// Draws a 40 by 3 bar in AccentColor. Passing true also ties its visibility to EsVisible;
		/// false leaves the bar always shown.
		/// </summary>
		private static BoxView CreateAccentLine (bool bindToVisibility)
		{
			var line = new BoxView {
				HeightRequest = 3,
				WidthRequest = 40,
				Margin = new Thickness (0, 10, 0, 0),
				HorizontalOptions = LayoutOptions.Start
			};
			line.SetDynamicResource (BoxView.ColorProperty, "AccentColor");
			if (bindToVisibility)
				line.SetBinding (VisualElement.IsVisibleProperty, "EsVisible");
			return line;
		}

		private static Label CreateBookLabel ()
		{
			return new Label {
				Text = AppResources.Book,
				FontSize = 16,
				Style = GetStyle ("LabelBoldStyle"),
				Margin = new Thickness (0, 10, 0, 0)
			};
		}

		/// <summary>
		/// Fixed 25 and 40 row heights and two equal star columns make the captions and pickers
		/// line up across the start, end and date grids.
		/// </summary>
		private static Grid CreateDateTimeGrid ()
		{
			var grid = new Grid ();
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (25) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			return grid;
		}

		private static Label CreateFieldLabel (string text)
		{
			return new Label {
				Text = text,
				Margin = new Thickness (0, 10, 0, 0)
			};
		}

		/// <summary>
		/// Limits choices to the range from Hoy to Reservacion.FechaLimiteReservacion, both bound
		/// paths, and shows dates in the localized DateFormat string.
		/// </summary>
		private static DatePicker CreateDatePicker (string datePath)
		{
			var picker = new DatePicker ();
			picker.SetBinding (DatePicker.DateProperty, datePath);
			picker.Margin = new Thickness (5, 0);
			picker.Format = AppResources.DateFormat;
			picker.SetBinding (DatePicker.MinimumDateProperty, "Hoy");
			picker.SetBinding (DatePicker.MaximumDateProperty, "Reservacion.FechaLimiteReservacion");
			return picker;
		}

		private static TimePicker CreateTimePicker (string timePath)
		{
			// Unlike the date picker, the time picker gets no bound minimum or maximum.
			var picker = new TimePicker ();
			picker.SetBinding (TimePicker.TimeProperty, timePath);
			picker.Margin = new Thickness (5, 0);
			return picker;
		}

		/// <summary>
		/// Alignment comes from the caller: Start for time totals, End for the pay total.
		/// </summary>
		private static Label CreateTotalLabel (string textPath, LayoutOptions horizontalOptions)
		{
			var label = new Label {
				HorizontalOptions = horizontalOptions,
				VerticalOptions = LayoutOptions.Start,
				FontSize = 22
			};
			label.SetBinding (Label.TextProperty, textPath);
			return label;
		}

		private static Button CreateReserveButton (string commandPath)
		{
			var button = new Button {
				Text = AppResources.Reserve,
				Margin = new Thickness (0, 20, 0, 30),
				Style = GetStyle ("PrimaryActionButtonStyle")
			};
			// The command's CanExecute, if the bound command provides one, also controls whether
			// the button is enabled.
			button.SetBinding (Button.CommandProperty, commandPath);
			return button;
		}
	}
}
