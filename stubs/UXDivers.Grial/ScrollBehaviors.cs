// Stand-in for UXDivers.Grial's ScrollViewScrollBehavior and AnimatedOpacity/Scale/TranslationY: scroll position mapped onto a view.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public class ScrollViewScrollBehavior : Behavior<ScrollView>
    {
        public static readonly BindableProperty AbsoluteScrollYProperty =
            BindableProperty.Create(nameof(AbsoluteScrollY), typeof(double), typeof(ScrollViewScrollBehavior), 0.0);

        public double AbsoluteScrollY
        {
            get { return (double)GetValue(AbsoluteScrollYProperty); }
            set { SetValue(AbsoluteScrollYProperty, value); }
        }

        protected override void OnAttachedTo(ScrollView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Scrolled += OnScrolled;
        }

        protected override void OnDetachingFrom(ScrollView bindable)
        {
            bindable.Scrolled -= OnScrolled;
            base.OnDetachingFrom(bindable);
        }

        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            AbsoluteScrollY = e.ScrollY;
        }
    }

    public abstract class AnimatedBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty ProgressProperty = Create(nameof(Progress), 0.0);
        public static readonly BindableProperty ProgressStartProperty = Create(nameof(ProgressStart), 0.0);
        public static readonly BindableProperty ProgressEndProperty = Create(nameof(ProgressEnd), 1.0);
        public static readonly BindableProperty StartProperty = Create(nameof(Start), 0.0);
        public static readonly BindableProperty EndProperty = Create(nameof(End), 1.0);
        public static readonly BindableProperty EasingProperty =
            BindableProperty.Create(nameof(Easing), typeof(Easing), typeof(AnimatedBehavior), Easing.Linear, propertyChanged: OnChanged);

        VisualElement view;

        static BindableProperty Create(string name, double value)
        {
            return BindableProperty.Create(name, typeof(double), typeof(AnimatedBehavior), value, propertyChanged: OnChanged);
        }

        public double Progress { get { return (double)GetValue(ProgressProperty); } set { SetValue(ProgressProperty, value); } }
        public double ProgressStart { get { return (double)GetValue(ProgressStartProperty); } set { SetValue(ProgressStartProperty, value); } }
        public double ProgressEnd { get { return (double)GetValue(ProgressEndProperty); } set { SetValue(ProgressEndProperty, value); } }
        public double Start { get { return (double)GetValue(StartProperty); } set { SetValue(StartProperty, value); } }
        public double End { get { return (double)GetValue(EndProperty); } set { SetValue(EndProperty, value); } }
        public Easing Easing { get { return (Easing)GetValue(EasingProperty); } set { SetValue(EasingProperty, value); } }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnHostBindingContextChanged;
            Update();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            bindable.BindingContextChanged -= OnHostBindingContextChanged;
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void OnHostBindingContextChanged(object sender, System.EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((AnimatedBehavior)bindable).Update();
        }

        void Update()
        {
            if (view == null)
                return;
            var range = ProgressEnd - ProgressStart;
            var t = range > 0 ? (Progress - ProgressStart) / range : 0;
            t = t < 0 ? 0 : (t > 1 ? 1 : t);
            var eased = (Easing ?? Easing.Linear).Ease(t);
            Apply(view, Start + (End - Start) * eased);
        }

        protected abstract void Apply(VisualElement target, double value);
    }

    public class AnimatedOpacity : AnimatedBehavior
    {
        protected override void Apply(VisualElement target, double value)
        {
            target.Opacity = value;
        }
    }

    public class AnimatedScale : AnimatedBehavior
    {
        protected override void Apply(VisualElement target, double value)
        {
            target.Scale = value;
        }
    }

    public class AnimatedTranslationY : AnimatedBehavior
    {
        public static readonly BindableProperty MultiplyValueProperty =
            BindableProperty.Create(nameof(MultiplyValue), typeof(double), typeof(AnimatedTranslationY), 1.0);

        public double MultiplyValue
        {
            get { return (double)GetValue(MultiplyValueProperty); }
            set { SetValue(MultiplyValueProperty, value); }
        }

        protected override void Apply(VisualElement target, double value)
        {
            target.TranslationY = value * MultiplyValue;
        }
    }
}
