// Stand-in for Xamarin.Forms.BehaviorsPack's EventToCommandBehavior: runs a bound command when the host raises the named event.
using System;
using System.Reflection;
using System.Windows.Input;

namespace Xamarin.Forms.BehaviorsPack
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
                propertyChanged: (b, o, n) => ((EventToCommandBehavior)b).Resubscribe());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty EventArgsPropertyPathProperty =
            BindableProperty.Create(nameof(EventArgsPropertyPath), typeof(string), typeof(EventToCommandBehavior), null);

        static readonly MethodInfo handlerMethod =
            typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));

        VisualElement host;
        EventInfo subscribedEvent;
        Delegate handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public string EventArgsPropertyPath
        {
            get { return (string)GetValue(EventArgsPropertyPathProperty); }
            set { SetValue(EventArgsPropertyPathProperty, value); }
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            host = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnHostBindingContextChanged;
            Resubscribe();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unsubscribe();
            bindable.BindingContextChanged -= OnHostBindingContextChanged;
            host = null;
            base.OnDetachingFrom(bindable);
        }

        void OnHostBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        void Resubscribe()
        {
            Unsubscribe();
            if (host == null || string.IsNullOrEmpty(EventName))
                return;
            var eventInfo = host.GetType().GetRuntimeEvent(EventName);
            if (eventInfo == null)
                throw new ArgumentException($"EventToCommandBehavior: {host.GetType().Name} has no event '{EventName}'.");
            handler = handlerMethod.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(host, handler);
            subscribedEvent = eventInfo;
        }

        void Unsubscribe()
        {
            if (subscribedEvent != null && host != null)
                subscribedEvent.RemoveEventHandler(host, handler);
            subscribedEvent = null;
            handler = null;
        }

        void OnEvent(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command == null)
                return;
            object parameter = eventArgs;
            var path = EventArgsPropertyPath;
            if (!string.IsNullOrEmpty(path))
            {
                foreach (var name in path.Split('.'))
                {
                    if (parameter == null)
                        break;
                    parameter = parameter.GetType().GetRuntimeProperty(name)?.GetValue(parameter);
                }
            }
            if (command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
