/*
 * Builds the incident details page entirely in code: InitializeComponent creates the converters,
 * lays out a scrollable detail view, a busy indicator and an offline panel, and assigns the result
 * to Content. Every displayed value, visibility flag and command is bound by property path to the
 * page's BindingContext, so the page itself holds no incident state and all behaviour comes from
 * whatever object is set as that context. CreateCommentGrid is called three times to build
 * identical comment cards that differ only in the numeric suffix of their binding paths. The
 * header image and the state picker are also kept in fields so other code in the partial class can
 * reach them after InitializeComponent has run.
 */
using FFImageLoading.Forms;
using BridaLix.Converters;
using BridaLix.Helpers.Converters;
using Microsoft.AspNetCore.SignalR.Client;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.BehaviorsPack;
using Xamarin.Forms.Xaml;

namespace BridaLix {
	public partial class IncidentsGuardDetails : ContentPage {
		/// <summary>
		/// Set at the end of building the header image, so it is null until InitializeComponent has
		/// run.
		/// </summary>
		CachedImage ImgBill;
		/// <summary>
		/// Set once the state picker has been built; like ImgBill, only valid after
		/// InitializeComponent.
		/// </summary>
		Picker PicAccesos;

		/// <summary>
		/// Shared by the author and date labels of every comment card, so changing it recolours all
		/// three cards at once.
		/// </summary>
		static readonly Color AccentTextColor = Color.FromRgb (47, 127, 158);

		/// <summary>
		/// Must run before the page is shown, because no other code here sets Content. It reads
		/// several styles and the icon font family from Application.Current.Resources by indexer,
		/// so those keys must already exist in the application resources or construction fails at
		/// the first missing one.
		/// </summary>
		void InitializeComponent () {
			// Each converter is created once and used in two ways: passed directly to the bindings
			// below and also registered under a key in the page resources.
			var intToStringAtendida = new IntToStringIncidentsAtendida ();
			var intToStringTipoAllCaps = new IntToStringIncidentsTipoAllCaps ();
			var intToImagenIcoAtendida = new IntToImagenIcoIncidentsAtendida ();
			var stringToHeight = new StringToHeightConverter ();
			var invertBool = new InvertBoolConverter ();
			var intTipoAutorToString = new IntGuardTipoAutorToStringConverter ();
			var stringToImage = new NoImageToImageDefaultConverter ();

			// Assigning a new dictionary replaces whatever the page's Resources held before,
			// rather than adding to it.
			var resources = new ResourceDictionary ();
			resources.Add ("IntToStringAtendida", intToStringAtendida);
			resources.Add ("IntToStringTipoAllCaps", intToStringTipoAllCaps);
			resources.Add ("IntToImagenIcoAtendida", intToImagenIcoAtendida);
			resources.Add ("StringToHeight", stringToHeight);
			resources.Add ("InvertBool", invertBool);
			resources.Add ("IntTipoAutorToString", intTipoAutorToString);
			resources.Add ("StringToImage", stringToImage);
			Resources = resources;
			Title = "Detalles";

			// The root grid has no row or column definitions, so the scroll view, the busy
			// indicator and the offline panel all share one cell and overlap, with later children
			// drawn on top of earlier ones.
			var rootGrid = new Grid ();

			// Main content
			var scrollView = new ScrollView ();
			// The scroll view and the offline panel both bind Noconexion; here the value passes
			// through the converter registered as InvertBool, while the offline panel below uses
			// it unconverted.
			scrollView.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Noconexion", converter: invertBool));
			var outerStack = new StackLayout ();

			var imgBill = new CachedImage {
				Margin = new Thickness (20, 20, 20, 10),
				WidthRequest = 170,
				Aspect = Aspect.AspectFit
			};
			// The requested height is derived from the image path string through stringToHeight,
			// so the header image's vertical space follows Incidents.Imagen instead of a fixed
			// value.
			imgBill.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Incidents.Imagen", converter: stringToHeight));
			imgBill.SetBinding (CachedImage.SourceProperty, "Incidents.Imagen");
			var imgBillTap = new TapGestureRecognizer ();
			// This tap and the tap on each comment image bind to the same ImageComprobanteCommand.
			// Each comment tap passes its own image path as CommandParameter; this tap passes
			// none.
			imgBillTap.SetBinding (TapGestureRecognizer.CommandProperty, "ImageComprobanteCommand");
			imgBill.GestureRecognizers.Add (imgBillTap);
			outerStack.Children.Add (imgBill);
			ImgBill = imgBill;

			var contentStack = new StackLayout { Margin = new Thickness (10) };

			// Header: date, type, title and status
			var headerGrid = new Grid { Margin = new Thickness (10, 20, 10, 20) };
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			var headerStack = new StackLayout ();
			var dateLabel = new Label { FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)) };
			// Shows a two-digit year and a 24-hour clock, unlike the comment cards, which use a
			// four-digit year and a 12-hour clock with a designator.
			dateLabel.SetBinding (Label.TextProperty, new Binding ("Incidents.ModifiedDate", stringFormat: "{0:dd/MM/yy HH:mm:ss}"));
			// A dynamic resource is looked up by key and follows later changes to that resource,
			// unlike the styles below, which are read once when the page is built.
			dateLabel.SetDynamicResource (Label.TextColorProperty, "SecondaryPageTextColor");
			headerStack.Children.Add (dateLabel);

			var typeLabel = new Label {
				TextColor = Color.DeepPink,
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label))
			};
			// This path starts from IncidenciasSelected, whereas the neighbouring labels start
			// from Incidents.
			typeLabel.SetBinding (Label.TextProperty, new Binding ("IncidenciasSelected.Tipo", converter: intToStringTipoAllCaps));
			headerStack.Children.Add (typeLabel);

			var titleLabel = new Label {
				Style = (Style)Application.Current.Resources["LabelBoldStyle"],
				FontSize = 30
			};
			titleLabel.SetBinding (Label.TextProperty, "Incidents.Titulo");
			headerStack.Children.Add (titleLabel);
			headerGrid.Children.Add (headerStack);

			var statusStack = new StackLayout { Margin = new Thickness (10) };
			// Column 1 is the Auto column, so the status block takes only the width it needs and
			// the text in column 0 gets the rest.
			Grid.SetColumn (statusStack, 1);
			var statusIcon = new Image { HeightRequest = 25, WidthRequest = 25 };
			// The icon and the text beneath it both derive from the same Atendida value through
			// different converters.
			statusIcon.SetBinding (Image.SourceProperty, new Binding ("Atendida", converter: intToImagenIcoAtendida));
			statusStack.Children.Add (statusIcon);
			var statusLabel = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				Style = (Style)Application.Current.Resources["LabelBoldStyle"]
			};
			statusLabel.SetBinding (Label.TextProperty, new Binding ("Atendida", converter: intToStringAtendida));
			statusStack.Children.Add (statusLabel);
			headerGrid.Children.Add (statusStack);
			contentStack.Children.Add (headerGrid);

			// Resident information
			var residentStack = new StackLayout { Margin = new Thickness (10, 0) };
			residentStack.Children.Add (new Label {
				Text = "Información residente",
				Style = (Style)Application.Current.Resources["LabelBoldStyle"]
			});
			residentStack.Children.Add (new Label { Text = "Direccion:" });
			residentStack.Children.Add (new Label { Text = "Nombre:" });
			contentStack.Children.Add (residentStack);

			// Description
			var descriptionStack = new StackLayout { Margin = new Thickness (10, 20, 0, 10) };
			descriptionStack.Children.Add (new Label {
				Text = "Descripción",
				Style = (Style)Application.Current.Resources["LabelBoldStyle"]
			});
			var descriptionLabel = new Label { LineHeight = 1.5 };
			descriptionLabel.SetBinding (Label.TextProperty, "Incidents.Descripcion");
			descriptionStack.Children.Add (descriptionLabel);
			contentStack.Children.Add (descriptionStack);

			// State picker
			var picAccesos = new Picker {
				FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Picker)),
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Transparent,
				Title = "Cambiar estado",
				Margin = new Thickness (0, 0, 0, 10),
				ItemDisplayBinding = new Binding ("Name")
			};
			// The picker shows each item's Name through ItemDisplayBinding and keeps the chosen
			// item in IndicentStateSelected.
			picAccesos.SetBinding (Picker.ItemsSourceProperty, "IndicentStates");
			picAccesos.SetBinding (Picker.SelectedItemProperty, "IndicentStateSelected");
			// The picker and the save button both bind ShowSelectPicker, so they appear and
			// disappear together.
			picAccesos.SetBinding (VisualElement.IsVisibleProperty, "ShowSelectPicker");
			var selectedIndexBehavior = new EventToCommandBehavior ();
			// The behavior invokes ItemSelectedCommand each time the picker raises
			// SelectedIndexChanged.
			selectedIndexBehavior.SetValue (EventToCommandBehavior.EventNameProperty, "SelectedIndexChanged");
			selectedIndexBehavior.SetBinding (EventToCommandBehavior.CommandProperty, "ItemSelectedCommand");
			selectedIndexBehavior.SetValue (EventToCommandBehavior.EventArgsPropertyPathProperty, "");
			picAccesos.Behaviors.Add (selectedIndexBehavior);
			contentStack.Children.Add (picAccesos);
			PicAccesos = picAccesos;

			// Comments
			var commentsLabel = new Label {
				Margin = new Thickness (10),
				Text = "Comentarios",
				Style = (Style)Application.Current.Resources["LabelBoldStyle"]
			};
			commentsLabel.SetBinding (VisualElement.IsVisibleProperty, "ShowCommentLabel");
			contentStack.Children.Add (commentsLabel);

			// The numbers 1 to 3 become suffixes of the binding paths, so the view model must
			// expose Comment1 to Comment3 together with matching CommentVisible and ImageHeight
			// properties.
			contentStack.Children.Add (CreateCommentGrid (1, intTipoAutorToString));
			contentStack.Children.Add (CreateCommentGrid (2, intTipoAutorToString));
			contentStack.Children.Add (CreateCommentGrid (3, intTipoAutorToString));

			// New comment
			var newCommentGrid = new Grid { Margin = new Thickness (10, 0) };
			newCommentGrid.SetBinding (VisualElement.IsVisibleProperty, "ShowNewComment");
			var newImageRow = new RowDefinition ();
			// The first row's height comes from the view model, so the preview image row can be
			// set to collapse or expand.
			newImageRow.SetBinding (RowDefinition.HeightProperty, "NewMessageHeigth");
			newCommentGrid.RowDefinitions.Add (newImageRow);
			newCommentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (140) });
			newCommentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (60) });

			var newCommentBackground = new BoxView {
				CornerRadius = new CornerRadius (10),
				BackgroundColor = Color.AliceBlue
			};
			Grid.SetRowSpan (newCommentBackground, 4);
			Grid.SetColumnSpan (newCommentBackground, 2);
			// Added first so it lies beneath the image, editor and buttons that follow.
			newCommentGrid.Children.Add (newCommentBackground);

			var newCommentImage = new Image {
				Margin = new Thickness (10, 15, 10, 10),
				HeightRequest = 140,
				WidthRequest = 140
			};
			Grid.SetRow (newCommentImage, 0);
			Grid.SetColumnSpan (newCommentImage, 2);
			newCommentImage.SetBinding (Image.SourceProperty, "NewCommentImage");
			var previewTap = new TapGestureRecognizer ();
			// The preview image has its own command, separate from the ImageComprobanteCommand
			// used by the header and comment images.
			previewTap.SetBinding (TapGestureRecognizer.CommandProperty, "ImagePreviewCommand");
			newCommentImage.GestureRecognizers.Add (previewTap);
			newCommentGrid.Children.Add (newCommentImage);

			var newCommentEditor = new Editor {
				Margin = new Thickness (10),
				Placeholder = "Agregar comentario",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (newCommentEditor, 1);
			Grid.SetColumnSpan (newCommentEditor, 2);
			// Editor text binds two-way by default, so typing writes straight into
			// NewComment.Comentario.
			newCommentEditor.SetBinding (Editor.TextProperty, "NewComment.Comentario");
			newCommentGrid.Children.Add (newCommentEditor);

			var takePhotoButton = new Button {
				WidthRequest = 50,
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness (0, 0, 10, 10),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = GrialIconsFont.Camera,
				FontFamily = (string)Application.Current.Resources["IconsFontFamily"],
				Style = (Style)Application.Current.Resources["PrimaryCircleActionButtonStyle"]
			};
			// No column is set, so the camera button sits in column 0; with HorizontalOptions End
			// it sits at the right edge of that column.
			Grid.SetRow (takePhotoButton, 2);
			takePhotoButton.SetBinding (Button.CommandProperty, "TakePhotoCommand");
			takePhotoButton.SetBinding (VisualElement.IsVisibleProperty, "Enabled");
			newCommentGrid.Children.Add (takePhotoButton);

			var pickPhotoButton = new Button {
				WidthRequest = 50,
				Margin = new Thickness (10, 0, 0, 10),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = GrialIconsFont.Image,
				FontFamily = (string)Application.Current.Resources["IconsFontFamily"],
				Style = (Style)Application.Current.Resources["PrimaryCircleActionButtonStyle"]
			};
			Grid.SetRow (pickPhotoButton, 2);
			// Placing a child in column 1 makes the grid create a second equal-width column, and
			// with HorizontalOptions Start this button sits at the left edge of it, next to the
			// camera button near the middle.
			Grid.SetColumn (pickPhotoButton, 1);
			pickPhotoButton.SetBinding (Button.CommandProperty, "PickPhotoCommand");
			// Both photo buttons bind the same Enabled flag, so they are always shown or hidden as
			// a pair.
			pickPhotoButton.SetBinding (VisualElement.IsVisibleProperty, "Enabled");
			newCommentGrid.Children.Add (pickPhotoButton);
			contentStack.Children.Add (newCommentGrid);

			// Actions
			var saveButton = new Button {
				Margin = new Thickness (0, 20),
				Text = "Guardar cambios",
				Style = (Style)Application.Current.Resources["PrimaryActionButtonStyle"]
			};
			saveButton.SetBinding (Button.CommandProperty, "SaveStateCommand");
			// Visibility follows ShowSelectPicker but enablement follows StateChange, so the
			// button can be shown yet disabled.
			saveButton.SetBinding (VisualElement.IsEnabledProperty, "StateChange");
			saveButton.SetBinding (VisualElement.IsVisibleProperty, "ShowSelectPicker");
			contentStack.Children.Add (saveButton);

			var sendCommentButton = new Button {
				Margin = new Thickness (0, 20),
				Text = "Enviar comentario",
				Style = (Style)Application.Current.Resources["PrimaryActionButtonStyle"]
			};
			sendCommentButton.SetBinding (Button.CommandProperty, "SendCommentCommand");
			// The send button is toggled independently of the new-comment grid above, which uses
			// ShowNewComment.
			sendCommentButton.SetBinding (VisualElement.IsVisibleProperty, "ShowNewCommentButton");
			contentStack.Children.Add (sendCommentButton);

			outerStack.Children.Add (contentStack);
			scrollView.Content = outerStack;
			rootGrid.Children.Add (scrollView);

			// Busy indicator
			var indicator = new ActivityIndicator {
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			// Only IsRunning is bound; the indicator stays in the layout, centred over the scroll
			// view.
			indicator.SetBinding (ActivityIndicator.IsRunningProperty, "Indicador");
			rootGrid.Children.Add (indicator);

			// No connection
			var offlineStack = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 20
			};
			// Added last to the root grid, so when Noconexion is true this panel covers the
			// content, and its BasePageColor background hides what lies beneath it.
			offlineStack.SetBinding (VisualElement.IsVisibleProperty, "Noconexion");
			offlineStack.SetDynamicResource (VisualElement.BackgroundColorProperty, "BasePageColor");

			var offlineIcon = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				Text = GrialIconsFont.WifiOff,
				FontSize = 40,
				Style = (Style)Application.Current.Resources["MainMenuIconStyle"]
			};
			offlineIcon.SetDynamicResource (Label.TextColorProperty, "SecondaryPageTextColor");
			offlineStack.Children.Add (offlineIcon);

			var offlineTextStack = new StackLayout ();
			offlineTextStack.Children.Add (new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				Style = (Style)Application.Current.Resources["LabelBoldStyle"],
				Text = "No hay conexión",
				FontSize = 18,
				VerticalOptions = LayoutOptions.Center
			});
			offlineTextStack.Children.Add (new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Por favor verifique su conexión a Internet",
				FontSize = 16,
				VerticalOptions = LayoutOptions.Center
			});
			var retryButton = new Button {
				Padding = new Thickness (15, 0),
				Margin = new Thickness (0, 15, 0, 0),
				Text = "Volver a intentar",
				HeightRequest = 44,
				HorizontalOptions = LayoutOptions.Center,
				Style = (Style)Application.Current.Resources["SecondaryActionButtonStyle"]
			};
			// The retry command is the only route out of the offline panel that is wired up on
			// this page.
			retryButton.SetBinding (Button.CommandProperty, "ReconectarCommand");
			offlineTextStack.Children.Add (retryButton);
			offlineStack.Children.Add (offlineTextStack);
			rootGrid.Children.Add (offlineStack);

			// Content is assigned only after the whole tree is built, so the page shows the
			// finished layout at once.
			Content = rootGrid;
		}

		/// <summary>
		/// The number is turned into path suffixes: for number 2 the card binds CommentVisible2,
		/// ImageHeight2, Comment2.TipoAutor, Comment2.Imagen, Comment2.Comentario and
		/// Comment2.AddedDate.
		/// </summary>
		Grid CreateCommentGrid (int number, IValueConverter tipoAutorConverter) {
			var comment = "Comment" + number;

			var grid = new Grid { Margin = new Thickness (10, 5) };
			grid.SetBinding (VisualElement.IsVisibleProperty, "CommentVisible" + number);
			// There are four rows: fixed author row, bound image row, auto-sized text row and
			// fixed date row; the background spans all four.
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (34) });
			var imageRow = new RowDefinition ();
			// The row height comes from the view model while the image itself requests 170, so a
			// smaller bound height clips or hides the image area.
			imageRow.SetBinding (RowDefinition.HeightProperty, "ImageHeight" + number);
			grid.RowDefinitions.Add (imageRow);
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (34) });

			var background = new BoxView {
				BackgroundColor = Color.AliceBlue,
				CornerRadius = new CornerRadius (10)
			};
			Grid.SetRowSpan (background, 4);
			grid.Children.Add (background);

			var authorLabel = new Label {
				Margin = new Thickness (10),
				FontSize = 14,
				TextColor = AccentTextColor
			};
			Grid.SetRow (authorLabel, 0);
			authorLabel.SetBinding (Label.TextProperty, new Binding (comment + ".TipoAutor", converter: tipoAutorConverter));
			grid.Children.Add (authorLabel);

			var image = new CachedImage {
				Margin = new Thickness (20, 20, 20, 10),
				HeightRequest = 170,
				WidthRequest = 170,
				ErrorPlaceholder = "GeneralImage",
				Aspect = Aspect.AspectFit
			};
			Grid.SetRow (image, 1);
			image.SetBinding (CachedImage.SourceProperty, comment + ".Imagen");
			var imageTap = new TapGestureRecognizer ();
			imageTap.SetBinding (TapGestureRecognizer.CommandProperty, "ImageComprobanteCommand");
			// Unlike the header tap, this tap passes the comment's own image path, so one command
			// can tell which image was tapped.
			imageTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, comment + ".Imagen");
			image.GestureRecognizers.Add (imageTap);
			grid.Children.Add (image);

			var textLabel = new Label { Margin = new Thickness (10) };
			Grid.SetRow (textLabel, 2);
			textLabel.SetBinding (Label.TextProperty, comment + ".Comentario");
			grid.Children.Add (textLabel);

			var dateLabel = new Label {
				Margin = new Thickness (10),
				FontSize = 14,
				Opacity = 0.7,
				TextColor = AccentTextColor,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetRow (dateLabel, 3);
			// The hh specifier with tt gives a 12-hour clock and a designator that depends on the
			// current culture.
			dateLabel.SetBinding (Label.TextProperty, new Binding (comment + ".AddedDate", stringFormat: "{0:dd/MM/yyyy hh:mm tt}"));
			grid.Children.Add (dateLabel);

			return grid;
		}
	}
}
