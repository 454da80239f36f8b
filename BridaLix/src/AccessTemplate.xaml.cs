/*
 * Builds the door-access view in code and binds all of its data to the binding context. It has a
 * header showing the name, four door buttons in two rows, and a pager with six dot indicators.
 * Overlays for remote opening, no content and a disabled state are added last, so they draw above
 * the earlier rows.
 */
using BridaLix.Resx;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class AccessTemplate : ContentView
    {
        /// <summary>
        /// Resources is assigned before any FindStaticResource call, so local keys can resolve.
        /// </summary>
        private void InitializeComponent()
        {
            var charToAccessLabel = new CharToAccessLabelConverter();
            var charToStyle = new CharToStyleConverter();
            var invertBool = new InvertBoolConverter();
            var boolToAccessLabelStyleIndicator = new BoolToAccessLabelStyleIndicatorConverter();
            var boolToAccessButtonStyleIndicator = new BoolToAccessButtonStyleIndicatorConverter();

            this.Resources = new ResourceDictionary
            {
                { "CharToAccessLabel", charToAccessLabel },
                { "CharToStyle", charToStyle },
                { "InvertBool", invertBool },
                { "CharToAccesColor", new CharToAccesColorConverter() },
                { "BoolToAccessLabelStyleIndicator", boolToAccessLabelStyleIndicator },
                { "BoolToAccessButtonStyleIndicator", boolToAccessButtonStyleIndicator }
            };

            Grid grid = new Grid();
            grid.Padding = new Thickness(10, 5);
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(138) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            StackLayout stackLayout = new StackLayout();
            stackLayout.Orientation = StackOrientation.Horizontal;
            stackLayout.Spacing = 10;
            Label label = new Label();
            label.Text = GrialIconsFont.Home;
            label.FontSize = 18;
            label.Style = (Style)FindStaticResource("MainMenuIconStyle");
            stackLayout.Children.Add(label);
            Label label2 = new Label();
            label2.SetBinding(Label.TextProperty, "Nombre");
            label2.FontSize = 14;
            label2.VerticalOptions = LayoutOptions.Center;
            label2.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            stackLayout.Children.Add(label2);
            grid.Children.Add(stackLayout);

            Grid grid2 = new Grid();
            Grid.SetRow(grid2, 1);
            grid2.ColumnSpacing = 15;
            grid2.RowDefinitions.Add(new RowDefinition());
            grid2.RowDefinitions.Add(new RowDefinition());
            grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid2.Children.Add(CreateDoorButton(1, 0, 10, charToAccessLabel, charToStyle));
            grid2.Children.Add(CreateDoorButton(2, 0, 10, charToAccessLabel, charToStyle));
            grid2.Children.Add(CreateDoorButton(3, 1, 15, charToAccessLabel, charToStyle));
            grid2.Children.Add(CreateDoorButton(4, 1, 15, charToAccessLabel, charToStyle));
            grid.Children.Add(grid2);

            Grid grid3 = new Grid();
            grid3.Margin = new Thickness(0, 15, 0, 0);
            Grid.SetRow(grid3, 2);
            grid3.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsLoading", converter: invertBool));
            grid3.SetBinding(VisualElement.IsVisibleProperty, "ShowIndicatorPage");
            grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Button button5 = new Button();
            button5.HeightRequest = 35;
            button5.WidthRequest = 80;
            button5.HorizontalOptions = LayoutOptions.End;
            button5.Text = GrialIconsFont.ChevronLeft;
            button5.FontFamily = (string)FindStaticResource("IconsFontFamily");
            button5.SetBinding(Button.CommandProperty, "PrevCommand");
            button5.SetBinding(VisualElement.StyleProperty, new Binding("IsPrev", converter: boolToAccessButtonStyleIndicator));
            grid3.Children.Add(button5);

            StackLayout stackLayout2 = new StackLayout();
            Grid.SetColumn(stackLayout2, 1);
            stackLayout2.Margin = new Thickness(0, -10, 0, 0);
            stackLayout2.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Orientation = StackOrientation.Horizontal;
            for (int page = 1; page <= 6; page++)
            {
                stackLayout2.Children.Add(CreatePageIndicator(page, boolToAccessLabelStyleIndicator));
            }
            grid3.Children.Add(stackLayout2);

            Button button6 = new Button();
            Grid.SetColumn(button6, 2);
            button6.HeightRequest = 35;
            button6.WidthRequest = 80;
            button6.HorizontalOptions = LayoutOptions.Start;
            button6.Text = GrialIconsFont.ChevronRight;
            button6.FontFamily = (string)FindStaticResource("IconsFontFamily");
            button6.SetBinding(Button.CommandProperty, "NextCommand");
            button6.SetBinding(VisualElement.StyleProperty, new Binding("IsNext", converter: boolToAccessButtonStyleIndicator));
            grid3.Children.Add(button6);
            grid.Children.Add(grid3);

            Grid grid4 = new Grid();
            Grid.SetRow(grid4, 0);
            Grid.SetRowSpan(grid4, 2);
            grid4.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            grid4.Opacity = 0.97;
            grid4.SetBinding(VisualElement.IsVisibleProperty, "ShowRemoteOpenLoadingView");

            Grid grid5 = new Grid();
            grid5.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            grid5.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            grid5.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid5.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid5.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Label label9 = new Label();
            label9.VerticalOptions = LayoutOptions.End;
            label9.HorizontalOptions = LayoutOptions.Center;
            label9.Text = AppResources.OpeningDoor;
            label9.FontSize = 22;
            grid5.Children.Add(label9);

            Label remoteIconLabel = new Label();
            Grid.SetRow(remoteIconLabel, 1);
            remoteIconLabel.Text = GrialIconsFont.Rss;
            remoteIconLabel.FontSize = 22;
            remoteIconLabel.HorizontalOptions = LayoutOptions.Center;
            remoteIconLabel.HorizontalTextAlignment = TextAlignment.Center;
            remoteIconLabel.Style = (Style)FindStaticResource("MainMenuIconStyle");
            remoteIconLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowRemoteOpenIcon");
            grid5.Children.Add(remoteIconLabel);

            Label phoneIconLabel = new Label();
            Grid.SetRow(phoneIconLabel, 1);
            phoneIconLabel.Text = GrialIconsFont.PhoneOutgoing;
            phoneIconLabel.FontSize = 22;
            phoneIconLabel.HorizontalOptions = LayoutOptions.Center;
            phoneIconLabel.HorizontalTextAlignment = TextAlignment.Center;
            phoneIconLabel.Style = (Style)FindStaticResource("MainMenuIconStyle");
            phoneIconLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowRemoteOpenIcon", converter: invertBool));
            grid5.Children.Add(phoneIconLabel);

            Label messageLabel = new Label();
            Grid.SetRow(messageLabel, 2);
            messageLabel.HorizontalOptions = LayoutOptions.Center;
            messageLabel.HorizontalTextAlignment = TextAlignment.Center;
            messageLabel.FontSize = 18;
            messageLabel.SetBinding(Label.TextProperty, "TypeOfRemoteOpenMessage");
            grid5.Children.Add(messageLabel);

            ActivityIndicator loadingIndicator = new ActivityIndicator();
            Grid.SetRow(loadingIndicator, 3);
            loadingIndicator.IsRunning = true;
            loadingIndicator.HorizontalOptions = LayoutOptions.Center;
            loadingIndicator.VerticalOptions = LayoutOptions.Center;
            loadingIndicator.Margin = new Thickness(20);
            loadingIndicator.Opacity = 0.95;
            grid5.Children.Add(loadingIndicator);
            grid4.Children.Add(grid5);

            Grid confirmGrid = new Grid();
            confirmGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", converter: invertBool));
            confirmGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            confirmGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Label questionLabel = new Label();
            questionLabel.Text = "¿La apertura se realizo correctamente?";
            questionLabel.FontSize = 16;
            questionLabel.SetDynamicResource(Label.TextColorProperty, "CircleActionButtonFlatTextColor");
            questionLabel.VerticalOptions = LayoutOptions.Center;
            questionLabel.HorizontalOptions = LayoutOptions.Center;
            confirmGrid.Children.Add(questionLabel);

            StackLayout stackLayout4 = new StackLayout();
            Grid.SetRow(stackLayout4, 1);
            stackLayout4.VerticalOptions = LayoutOptions.Center;
            stackLayout4.HorizontalOptions = LayoutOptions.Center;
            stackLayout4.Orientation = StackOrientation.Horizontal;
            stackLayout4.Spacing = 50;

            StackLayout stackLayout5 = new StackLayout();
            stackLayout5.Margin = new Thickness(7, 0);
            Button button7 = new Button();
            button7.HorizontalOptions = LayoutOptions.Center;
            button7.WidthRequest = 70;
            button7.HeightRequest = 70;
            button7.FontSize = 26;
            button7.Text = LineAwesomeFont.Check;
            button7.FontFamily = (string)FindStaticResource("LineAwesome");
            button7.Style = (Style)FindStaticResource("CircleAccessOkButtonFlatStyle");
            button7.SetBinding(Button.CommandProperty, "OkCommand");
            stackLayout5.Children.Add(button7);
            Label label10 = new Label();
            label10.Text = "Si";
            label10.FontSize = 16;
            label10.SetDynamicResource(Label.TextColorProperty, "CircleActionButtonFlatTextColor");
            label10.VerticalOptions = LayoutOptions.Center;
            label10.HorizontalOptions = LayoutOptions.Center;
            stackLayout5.Children.Add(label10);
            stackLayout4.Children.Add(stackLayout5);

            StackLayout stackLayout7 = new StackLayout();
            stackLayout7.Margin = new Thickness(7, 0);
            Button button8 = new Button();
            button8.HorizontalOptions = LayoutOptions.Center;
            button8.WidthRequest = 70;
            button8.HeightRequest = 70;
            button8.FontSize = 26;
            button8.Text = LineAwesomeFont.Close;
            button8.FontFamily = (string)FindStaticResource("LineAwesome");
            button8.Style = (Style)FindStaticResource("CircleAccessErrorButtonFlatStyle");
            button8.SetBinding(Button.CommandProperty, "ShowQrModelCommand");
            button8.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsQrLoading", converter: invertBool));
            stackLayout7.Children.Add(button8);
            Label label11 = new Label();
            label11.Text = "No";
            label11.FontSize = 16;
            label11.SetDynamicResource(Label.TextColorProperty, "CircleActionButtonFlatTextColor");
            label11.VerticalOptions = LayoutOptions.Center;
            label11.HorizontalOptions = LayoutOptions.Center;
            stackLayout7.Children.Add(label11);
            stackLayout4.Children.Add(stackLayout7);
            confirmGrid.Children.Add(stackLayout4);

            ActivityIndicator activityIndicator = new ActivityIndicator();
            Grid.SetRow(activityIndicator, 0);
            Grid.SetRowSpan(activityIndicator, 2);
            activityIndicator.IsRunning = true;
            activityIndicator.VerticalOptions = LayoutOptions.Center;
            activityIndicator.HorizontalOptions = LayoutOptions.Center;
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsQrLoading");
            confirmGrid.Children.Add(activityIndicator);
            grid4.Children.Add(confirmGrid);
            grid.Children.Add(grid4);

            Grid grid6 = new Grid();
            Grid.SetRow(grid6, 1);
            Grid.SetRowSpan(grid6, 2);
            grid6.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            grid6.SetBinding(VisualElement.IsVisibleProperty, "NoContent");
            Label label12 = new Label();
            label12.VerticalOptions = LayoutOptions.Center;
            label12.HorizontalOptions = LayoutOptions.Center;
            label12.Text = AppResources.NoInformation;
            label12.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            grid6.Children.Add(label12);
            grid.Children.Add(grid6);

            Grid grid7 = new Grid();
            Grid.SetRow(grid7, 1);
            Grid.SetRowSpan(grid7, 2);
            grid7.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            grid7.SetBinding(VisualElement.IsVisibleProperty, new Binding("Enabled", converter: invertBool));
            StackLayout stackLayout8 = new StackLayout();
            stackLayout8.VerticalOptions = LayoutOptions.Center;
            stackLayout8.HorizontalOptions = LayoutOptions.Center;
            Label label13 = new Label();
            label13.HorizontalTextAlignment = TextAlignment.Center;
            label13.Text = AppResources.PayOkMessageL1;
            label13.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            stackLayout8.Children.Add(label13);
            grid7.Children.Add(stackLayout8);
            grid.Children.Add(grid7);

            this.Content = grid;
        }

        private static Button CreateDoorButton(int door, int row, double topMargin, IValueConverter labelConverter, IValueConverter styleConverter)
        {
            Button button = new Button();
            Grid.SetRow(button, row);
            // Column and span come from bindings, so the context decides where each door sits and
            // how wide it is; the row is fixed by the caller.
            button.SetBinding(Grid.ColumnProperty, $"Door{door}Column");
            button.SetBinding(Grid.ColumnSpanProperty, $"Door{door}ColumnSpam");
            button.Margin = new Thickness(0, topMargin, 0, 0);
            button.HeightRequest = 44;
            button.VerticalOptions = LayoutOptions.CenterAndExpand;
            button.HorizontalOptions = LayoutOptions.Fill;
            button.SetBinding(Button.TextProperty, new Binding($"Puerta{door}", converter: labelConverter));
            button.SetBinding(VisualElement.StyleProperty, new Binding($"Puerta{door}", converter: styleConverter));
            button.SetBinding(VisualElement.IsEnabledProperty, "Enabled");
            button.SetBinding(VisualElement.IsVisibleProperty, $"Door{door}Visble");
            button.SetBinding(Button.CommandProperty, $"Door{door}Command");
            return button;
        }

        private static Label CreatePageIndicator(int page, IValueConverter styleConverter)
        {
            Label label = new Label();
            label.Text = ".";
            label.FontSize = 32;
            label.SetBinding(VisualElement.StyleProperty, new Binding($"IndicatorPage{page}", converter: styleConverter));
            // Dots for pages 1 and 2 always stay visible.
            if (page > 2)
            {
                label.SetBinding(VisualElement.IsVisibleProperty, $"IndicatorPage{page}Visible");
            }
            return label;
        }

        private object FindStaticResource(string key)
        {
            // Local resources take precedence over application ones; an unknown key yields null.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
