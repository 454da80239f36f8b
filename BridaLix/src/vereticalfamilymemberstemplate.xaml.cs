/*
 * Content view for an avatar image that swaps in a local account icon when a scheduled image load
 * finishes cancelled.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Work;
using FFImageLoading.Forms;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerticalFamilyMembersTemplate : ContentView
    {

        void CircleCachedImage_Finish(object sender, CachedImageEvents.FinishEventArgs e)
        {
            if (e.ScheduledWork.IsCancelled)
            {
                ImgAvatar.Source = Xamarin.Forms.ImageSource.FromFile("AccountIcon128");
            }
        }

        public VerticalFamilyMembersTemplate()
        {
            // Builds the compiled XAML tree, which must run before ImgAvatar can be used.
            InitializeComponent();
        }
    }
}
