// Stand-in for UXDivers.Grial's OnOrientationDouble/Thickness/LayoutOptions: a value picked by device orientation and idiom.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    public abstract class OnOrientation<T> : IMarkupExtension
    {
        T defaultValue, portrait, landscape, portraitPhone, landscapePhone, portraitTablet, landscapeTablet;
        bool hasDefault, hasPortrait, hasLandscape, hasPortraitPhone, hasLandscapePhone, hasPortraitTablet, hasLandscapeTablet;

        public T Default { get { return defaultValue; } set { defaultValue = value; hasDefault = true; } }
        public T Portrait { get { return portrait; } set { portrait = value; hasPortrait = true; } }
        public T Landscape { get { return landscape; } set { landscape = value; hasLandscape = true; } }
        public T PortraitPhone { get { return portraitPhone; } set { portraitPhone = value; hasPortraitPhone = true; } }
        public T LandscapePhone { get { return landscapePhone; } set { landscapePhone = value; hasLandscapePhone = true; } }
        public T PortraitTablet { get { return portraitTablet; } set { portraitTablet = value; hasPortraitTablet = true; } }
        public T LandscapeTablet { get { return landscapeTablet; } set { landscapeTablet = value; hasLandscapeTablet = true; } }

        protected abstract T Unset { get; }

        public T GetValue()
        {
            var page = Application.Current?.MainPage;
            var landscapeNow = page != null && page.Width > page.Height;
            var tablet = Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop;
            if (landscapeNow)
            {
                if (tablet && hasLandscapeTablet)
                    return landscapeTablet;
                if (!tablet && hasLandscapePhone)
                    return landscapePhone;
                if (hasLandscape)
                    return landscape;
            }
            else
            {
                if (tablet && hasPortraitTablet)
                    return portraitTablet;
                if (!tablet && hasPortraitPhone)
                    return portraitPhone;
                if (hasPortrait)
                    return portrait;
            }
            return hasDefault ? defaultValue : Unset;
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var value = GetValue();
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (value is double number && target?.TargetProperty is BindableProperty property && property.ReturnType == typeof(GridLength))
                return number >= 0 ? new GridLength(number) : GridLength.Auto;
            return value;
        }
    }

    public class OnOrientationDouble : OnOrientation<double>
    {
        protected override double Unset { get { return -1; } }
    }

    public class OnOrientationThickness : OnOrientation<Thickness>
    {
        protected override Thickness Unset { get { return default(Thickness); } }
    }

    public class OnOrientationLayoutOptions : OnOrientation<LayoutOptions>
    {
        protected override LayoutOptions Unset { get { return LayoutOptions.Fill; } }
    }
}
