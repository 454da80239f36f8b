/*
 * Builds in code a control template for a check control: a two-column Grid whose first column
 * stacks an "Unchecked" grid and a "Checked" grid in the same cell, and whose second column holds
 * a ContentPresenter. Both state grids are registered by name in a NameScope attached to the root.
 * Their colors and the icon's color and size come through TemplateBindings to properties of the
 * templated control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class App : Application
    {
		/// <summary>
		/// Loads the XAML tied to the App type into this instance at runtime.
		/// </summary>
		private void __InitComponentRuntime()
{
global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::BridaLix.App));
}

        /// <summary>
        /// Each read of this property creates a new ControlTemplate around the factory below, so
        /// every control that applies it gets its own element tree.
        /// </summary>
        internal static ControlTemplate CheckTemplate => new ControlTemplate(CreateCheckTemplate);

        private static object CreateCheckTemplate()
        {
            var root = new Grid();
            // Attaching the scope to the root keeps the "Unchecked" and "Checked" names local to
            // each built tree rather than shared with the page.
            var scope = new NameScope();
            NameScope.SetNameScope(root, scope);

            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Unchecked state: an empty circle
            var uncheckedGrid = new Grid();
            ((INameScope)scope).RegisterName("Unchecked", uncheckedGrid);
            // Gives the grid a StyleId equal to its registered name, unless one is already set.
            if (uncheckedGrid.StyleId == null)
            {
                uncheckedGrid.StyleId = "Unchecked";
            }
            Grid.SetColumn(uncheckedGrid, 0);

            // A CornerRadius of 13 on a 26 by 26 frame is half its size, so the frame draws as a
            // circle.
            var uncheckedFrame = new Frame
            {
                Padding = 0,
                CornerRadius = 13,
                WidthRequest = 26,
                HeightRequest = 26,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HasShadow = false
            };
            // TemplateBinding paths resolve against the templated control, so these names must
            // match properties on it.
            uncheckedFrame.SetBinding(VisualElement.BackgroundColorProperty, new TemplateBinding("UncheckedBackgroundColor"));
            uncheckedFrame.SetBinding(Frame.OutlineColorProperty, new TemplateBinding("UncheckedBorderColor"));
            uncheckedGrid.Children.Add(uncheckedFrame);
            root.Children.Add(uncheckedGrid);

            // Checked state: a ring with a filled circle and a check icon
            var checkedGrid = new Grid();
            ((INameScope)scope).RegisterName("Checked", checkedGrid);
            if (checkedGrid.StyleId == null)
            {
                checkedGrid.StyleId = "Checked";
            }
            // Shares column 0 with the unchecked grid; being added later, it draws on top when
            // both are shown.
            Grid.SetColumn(checkedGrid, 0);

            var checkedFrame = new Frame
            {
                Padding = 0,
                CornerRadius = 13,
                WidthRequest = 26,
                HeightRequest = 26,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HasShadow = false,
                BackgroundColor = Color.Transparent
            };
            checkedFrame.SetBinding(Frame.OutlineColorProperty, new TemplateBinding("CheckedBorderColor"));

            // The outer frame has zero padding, so a 3-unit margin inside 26 leaves 26 - 2*3 = 20,
            // matching this size; radius 10 makes it a circle with a 3-unit ring around it.
            var checkedFill = new Frame
            {
                Margin = 3,
                CornerRadius = 10,
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HasShadow = false
            };
            checkedFill.SetBinding(VisualElement.BackgroundColorProperty, new TemplateBinding("CheckedBackgroundColor"));
            checkedFill.OutlineColor = Color.Transparent;
            checkedFrame.Content = checkedFill;
            checkedGrid.Children.Add(checkedFrame);

            var checkIcon = new Label();
            // The style is looked up by resource key and reapplied if that resource changes.
            checkIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIconFill");
            checkIcon.Text = GrialIconsFont.Check;
            checkIcon.SetBinding(Label.TextColorProperty, new TemplateBinding("IconColor"));
            checkIcon.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
            checkIcon.HorizontalOptions = LayoutOptions.Center;
            checkIcon.VerticalOptions = LayoutOptions.Center;
            checkedGrid.Children.Add(checkIcon);
            root.Children.Add(checkedGrid);

            var presenter = new ContentPresenter
            {
                VerticalOptions = LayoutOptions.Center
            };
            // Column 1 shows the control's own content beside the indicator; both Auto columns
            // size to their content.
            Grid.SetColumn(presenter, 1);
            root.Children.Add(presenter);

            return root;
        }
}
}
