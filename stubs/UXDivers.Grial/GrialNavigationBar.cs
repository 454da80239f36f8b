// Stand-in for UXDivers.Grial's GrialNavigationBar: a strip behind the page top painted like the navigation bar.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public class GrialNavigationBar : BoxView
    {
        public static readonly BindableProperty UseNavigationPageBarBackgroundColorProperty =
            BindableProperty.Create(nameof(UseNavigationPageBarBackgroundColor), typeof(bool), typeof(GrialNavigationBar), false);

        public static readonly BindableProperty UseNavigationPageBarBackgroundGradientProperty =
            BindableProperty.Create(nameof(UseNavigationPageBarBackgroundGradient), typeof(bool), typeof(GrialNavigationBar), false);

        public bool UseNavigationPageBarBackgroundColor
        {
            get { return (bool)GetValue(UseNavigationPageBarBackgroundColorProperty); }
            set { SetValue(UseNavigationPageBarBackgroundColorProperty, value); }
        }

        public bool UseNavigationPageBarBackgroundGradient
        {
            get { return (bool)GetValue(UseNavigationPageBarBackgroundGradientProperty); }
            set { SetValue(UseNavigationPageBarBackgroundGradientProperty, value); }
        }

        public static bool GetUseNavigationPageBarBackgroundColor(BindableObject view)
        {
            return (bool)view.GetValue(UseNavigationPageBarBackgroundColorProperty);
        }

        public static void SetUseNavigationPageBarBackgroundColor(BindableObject view, bool value)
        {
            view.SetValue(UseNavigationPageBarBackgroundColorProperty, value);
        }

        public static bool GetUseNavigationPageBarBackgroundGradient(BindableObject view)
        {
            return (bool)view.GetValue(UseNavigationPageBarBackgroundGradientProperty);
        }

        public static void SetUseNavigationPageBarBackgroundGradient(BindableObject view, bool value)
        {
            view.SetValue(UseNavigationPageBarBackgroundGradientProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (UseNavigationPageBarBackgroundColor)
            {
                Element parent = Parent;
                while (parent != null && !(parent is NavigationPage))
                    parent = parent.Parent;
                if (parent is NavigationPage navigationPage)
                    Color = navigationPage.BarBackgroundColor;
            }
        }
    }
}
