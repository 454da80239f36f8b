/*
 * Xamarin.Forms view whose layout comes from compiled XAML; its binding context is set only when
 * OnAppearingView is called, not in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuardiaProfileView : ContentView
    {
        #region Constructors

        public GuardiaProfileView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods
        public void OnAppearingView()
        { 
            // Each call replaces any earlier view model with a new one.
            BindingContext = new GuardProfileViewViewModel(Navigation); 
        }

        #endregion
    }
}
