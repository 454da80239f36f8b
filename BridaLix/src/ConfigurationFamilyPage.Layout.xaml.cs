/*
 * Builds the family settings page in code. A root grid layers a no-data message, a no-connection
 * view with a retry button, a scrolling settings form and a loading spinner, and bindings on the
 * binding context decide which are visible. Static helpers build cards, option text and toggles,
 * placing each in its grid row and column. Toggles and taps forward their events to commands named
 * by binding path.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.BehaviorsPack;
using UXDivers.Grial;
using FFImageLoading.Transformations;
using FFImageLoading;
using FFImageLoading.Svg.Forms;

namespace BridaLix
{
	public partial class ConfigurationFamilyPage : ContentPage
	{
		private ListView lstNotifyList;
		private Switch swVisit;

		/// <summary>
		/// All four root views share the root grid's single cell, so each later child draws over
		/// the earlier ones; the spinner is added last and sits on top.
		/// </summary>
		private void InitializeComponent()
		{
			Resources = new ResourceDictionary
			{
				{ "InvertBool", new InvertBoolConverter() }
			};
			SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
			Title = "Configuraciones";

			var rootGrid = new Grid();

			// Estado sin información
			var badStateGrid = new Grid();
			badStateGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowBadState");
			badStateGrid.Children.Add(new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Información no disponible",
				FontSize = 18,
				VerticalOptions = LayoutOptions.Center
			});
			rootGrid.Children.Add(badStateGrid);

			// Estado sin conexión
			var noConnectionLayout = new StackLayout
			{
				Margin = new Thickness(20),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 20
			};
			noConnectionLayout.SetBinding(VisualElement.IsVisibleProperty, "NoConexion");
			noConnectionLayout.Children.Add(new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Text = GrialIconsFont.WifiOff,
				FontSize = 40,
				Style = GetStyle("MainMenuIconStyle")
			});

			var noConnectionMessage = new StackLayout();
			noConnectionMessage.Children.Add(new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Style = GetStyle("LabelBoldStyle"),
				Text = "No se pudo establecer comunicación con el servidor",
				FontSize = 18,
				VerticalOptions = LayoutOptions.Center
			});
			noConnectionMessage.Children.Add(new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Por favor verifique su conexión a Internet",
				FontSize = 16,
				VerticalOptions = LayoutOptions.Center
			});
			var retryButton = new Button
			{
				Padding = new Thickness(15, 0),
				Margin = new Thickness(0, 15, 0, 0),
				Text = "Volver a intentar",
				HeightRequest = 44,
				HorizontalOptions = LayoutOptions.Center,
				Style = GetStyle("SecondaryActionButtonStyle")
			};
			retryButton.SetBinding(Button.CommandProperty, "ReconectarCommand");
			noConnectionMessage.Children.Add(retryButton);
			noConnectionLayout.Children.Add(noConnectionMessage);
			rootGrid.Children.Add(noConnectionLayout);

			// Contenido
			var scrollView = new ScrollView();
			scrollView.SetBinding(VisualElement.IsVisibleProperty, "ShowItems");

			var contentGrid = new Grid
			{
				RowSpacing = 20,
				Margin = new Thickness(20)
			};
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(300) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });

			// Notificaciones
			var notificationsCard = CreateCard(0, new Thickness(20, 20, 20, 30), true,
				new GridLength(30), new GridLength(0), GridLength.Star, GridLength.Star, GridLength.Auto);
			notificationsCard.Children.Add(CreateCardHeader("Notificaciones"));

			var testNotificationText = CreateOptionText(2, "Probar notificaciones",
				"Envía una notificación de prueba para comprobar el correcto funcionamiento", 14, 12);
			testNotificationText.Children[1].GestureRecognizers.Add(CreateTestNotificationTap());
			notificationsCard.Children.Add(testNotificationText);

			var testNotificationIcon = new Label
			{
				Style = GetStyle("FontLineIcon"),
				Text = LineAwesomeFont.AngleRight,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(testNotificationIcon, 1);
			Grid.SetRow(testNotificationIcon, 2);
			testNotificationIcon.GestureRecognizers.Add(CreateTestNotificationTap());
			notificationsCard.Children.Add(testNotificationIcon);

			notificationsCard.Children.Add(CreateOptionText(3, "Avisos caseta",
				"Permitir que las cuentas de su familia reciban notificaciones de registro de visitas en caseta y mensajes del guardia", 14, 12));
			notificationsCard.Children.Add(CreateToggle(3, "ConfiguracionFamilia.MensajesGuardia", "GuardNotificationToggleCommand"));

			var warningBackground = new BoxView
			{
				CornerRadius = 10,
				BackgroundColor = Color.FromHex("#F4DA8B"),
				IsVisible = true
			};
			Grid.SetRow(warningBackground, 4);
			Grid.SetColumnSpan(warningBackground, 2);
			notificationsCard.Children.Add(warningBackground);

			var warningGrid = new Grid
			{
				Padding = new Thickness(10),
				IsVisible = true
			};
			Grid.SetRow(warningGrid, 4);
			Grid.SetColumnSpan(warningGrid, 2);
			warningGrid.Children.Add(new Label
			{
				TextColor = Color.FromHex("#535557"),
				FontSize = 12,
				Text = "Existe la posibilidad de que reciba alguna notificación que no corresponda para su familia, debido a que algún visitante desconocido proporcione su dirección al guardia, o también en el caso que el guardia seleccione su dirección por error."
			});
			notificationsCard.Children.Add(warningGrid);
			contentGrid.Children.Add(notificationsCard);

			// Aspecto
			var themeCard = CreateCard(1, new Thickness(20), false, new GridLength(30), new GridLength(200));
			themeCard.Children.Add(CreateCardHeader("Aspecto"));

			lstNotifyList = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				SeparatorVisibility = SeparatorVisibility.None,
				HasUnevenRows = false,
				RowHeight = 60
			};
			Grid.SetRow(lstNotifyList, 1);
			lstNotifyList.SetBinding(ListView.SelectedItemProperty, "SelectedItem");
			lstNotifyList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ThemesList");
			var themeSelectedBehavior = new EventToCommandBehavior
			{
				EventName = "ItemSelected",
				EventArgsPropertyPath = ""
			};
			themeSelectedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemThemeSelectedCommand");
			lstNotifyList.Behaviors.Add(themeSelectedBehavior);
			lstNotifyList.ItemTemplate = CreateNotifyItemTemplate();
			themeCard.Children.Add(lstNotifyList);
			contentGrid.Children.Add(themeCard);

			// Visitas programadas
			var visitsCard = CreateCard(2, new Thickness(20, 20, 20, 40), true,
				new GridLength(30), GridLength.Star, GridLength.Star, GridLength.Star);
			visitsCard.Children.Add(CreateCardHeader("Visitas programadas"));
			visitsCard.Children.Add(CreateOptionText(1, "Compartir favoritos",
				"Permite que las cuentas de su familia compartan la lista de favoritos", 14, 12));
			visitsCard.Children.Add(CreateToggle(1, "ConfiguracionFamilia.CompartirFavoritos", "ShereFavoriteToggleCommand"));
			visitsCard.Children.Add(CreateOptionText(2, "Visitas cuenta principal",
				"La cuenta principal podrá ver los registros, historial y notificaciones push de todas las cuentas de la familia (en caso de que avisos caseta esté activado)", 14, 12));
			visitsCard.Children.Add(CreateToggle(2, "ConfiguracionFamilia.CompartirVisitasPrincipal", "ShereVisitMainToggleCommand"));
			visitsCard.Children.Add(CreateOptionText(3, "Visitas cuentas adicionales",
				"Las cuentas adicionales podrán ver todos los registros, historial y notificaciones push de todas las cuentas de la familia (en caso de que avisos caseta esté activado)", 14, 12));
			visitsCard.Children.Add(CreateToggle(3, "ConfiguracionFamilia.CompartirVisitasAdicional", "ShereVisitAditionalToggleCommand"));
			contentGrid.Children.Add(visitsCard);

			// Caseta
			var gatehouseCard = CreateCard(3, new Thickness(20), true,
				new GridLength(33), GridLength.Auto, GridLength.Auto, GridLength.Star);
			gatehouseCard.SetBinding(VisualElement.IsVisibleProperty, "ShowAccessConfig");
			gatehouseCard.Children.Add(CreateCardHeader("Caseta"));

			var guardRecordsText = CreateOptionText(1, "Registros del guardia",
				"Activa o desactiva los registros en caseta (Visitas normales, empleados, paquetes, etc...)", 14, 12);
			guardRecordsText.SetBinding(VisualElement.IsVisibleProperty, "ShowGuarRecor");
			gatehouseCard.Children.Add(guardRecordsText);

			swVisit = CreateToggle(1, "VisitRecord", "VisitaToogleCommand");
			swVisit.SetBinding(VisualElement.IsVisibleProperty, "ShowGuarRecor");
			gatehouseCard.Children.Add(swVisit);

			var accessCardsText = CreateOptionText(2, "Tarjetas de acceso",
				"Activa o desactiva las tarjetas de acceso de su familia", 12, 14);
			accessCardsText.SetBinding(VisualElement.IsVisibleProperty, "ShowTarjetas");
			gatehouseCard.Children.Add(accessCardsText);

			var accessCardsToggle = CreateToggle(2, "ConfiguracionFamilia.TarjetasAcceso", "TrajetaAccesoToggleCommand");
			accessCardsToggle.SetBinding(VisualElement.IsVisibleProperty, "ShowTarjetas");
			gatehouseCard.Children.Add(accessCardsToggle);

			var requestLabel = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				FontSize = 14
			};
			Grid.SetRow(requestLabel, 3);
			requestLabel.SetBinding(Label.TextProperty, "Solicitud");
			requestLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
			requestLabel.SetBinding(VisualElement.IsVisibleProperty, "ActualizarTrajetas");
			gatehouseCard.Children.Add(requestLabel);
			contentGrid.Children.Add(gatehouseCard);

			// Guardar
			var saveButton = new Button
			{
				Margin = new Thickness(10, 10, 10, 20),
				HeightRequest = 44,
				VerticalOptions = LayoutOptions.End,
				Text = "Guardar cambios",
				Style = GetStyle("PrimaryActionButtonStyle")
			};
			Grid.SetRow(saveButton, 4);
			saveButton.SetBinding(VisualElement.IsEnabledProperty, "IsSaveEnabled");
			saveButton.SetBinding(Button.CommandProperty, "SaveChangeCommand");
			contentGrid.Children.Add(saveButton);

			scrollView.Content = contentGrid;
			rootGrid.Children.Add(scrollView);

			var loadingIndicator = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
			rootGrid.Children.Add(loadingIndicator);

			Content = rootGrid;
		}

		/// <summary>
		/// Every key passed here must exist in Application.Current.Resources.
		/// </summary>
		private static Style GetStyle(string key)
		{
			return (Style)Application.Current.Resources[key];
		}

		private static float CardShadowOpacity
		{
			get
			{
				// Cards get a shadow opacity of 0.6 on iOS and 1 on Android; any other platform
				// gets 0.
				switch (Device.RuntimePlatform)
				{
					case Device.iOS:
						return 0.6f;
					case Device.Android:
						return 1f;
					default:
						return 0f;
				}
			}
		}

		/// <summary>
		/// Rows are added in the order given, so row N of the card has rowHeights[N]. With
		/// withSideColumn, column 1 is 60 units wide and holds toggles and icons.
		/// </summary>
		private static CardView CreateCard(int row, Thickness padding, bool withSideColumn, params GridLength[] rowHeights)
		{
			var card = new CardView
			{
				Padding = padding,
				RowSpacing = 15,
				HasShadow = true,
				CornerRadius = 10,
				ShadowOpacity = CardShadowOpacity
			};
			Grid.SetRow(card, row);
			foreach (var height in rowHeights)
				card.RowDefinitions.Add(new RowDefinition { Height = height });
			if (withSideColumn)
			{
				card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				card.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
			}
			return card;
		}

		private static Label CreateCardHeader(string text)
		{
			return new Label
			{
				VerticalOptions = LayoutOptions.Center,
				Text = text,
				FontSize = 14
			};
		}

		private static StackLayout CreateOptionText(int row, string title, string description, double titleFontSize, double descriptionFontSize)
		{
			var layout = new StackLayout { HorizontalOptions = LayoutOptions.Start };
			Grid.SetColumn(layout, 0);
			Grid.SetRow(layout, row);
			layout.Children.Add(new Label
			{
				Text = title,
				Style = GetStyle("LabelBoldStyle"),
				VerticalOptions = LayoutOptions.Center,
				FontSize = titleFontSize
			});
			layout.Children.Add(new Label
			{
				Text = description,
				VerticalOptions = LayoutOptions.Center,
				FontSize = descriptionFontSize
			});
			return layout;
		}

		/// <summary>
		/// The switch goes in column 1, so its card must be built with withSideColumn.
		/// </summary>
		private static Switch CreateToggle(int row, string isToggledPath, string commandPath)
		{
			var toggle = new Switch
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(toggle, 1);
			Grid.SetRow(toggle, row);
			toggle.SetBinding(Switch.IsToggledProperty, isToggledPath);
			var behavior = new EventToCommandBehavior { EventName = "Toggled" };
			behavior.SetBinding(EventToCommandBehavior.CommandProperty, commandPath);
			toggle.Behaviors.Add(behavior);
			return toggle;
		}

		/// <summary>
		/// Each call returns a new recognizer, so the description label and the arrow icon each get
		/// their own.
		/// </summary>
		private static TapGestureRecognizer CreateTestNotificationTap()
		{
			var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateToTestNotificationCommand");
			return tap;
		}
	}
}
