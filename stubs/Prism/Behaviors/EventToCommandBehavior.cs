// Stand-in for Prism.Behaviors.EventToCommandBehavior (Prism.Forms 7.0): on each raise of the named
// event it takes the event args' property named by EventArgsParameterPath and executes Command with
// it. Its bindings resolve against the BindingContext of the element it is attached to.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    /// <summary>
    /// Unlike Prism's behavior, this one has no CommandParameter, EventArgsConverter or
    /// EventArgsConverterParameter, so the command always gets the event args or the value reached
    /// through EventArgsParameterPath.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsParameterPathProperty =
            BindableProperty.Create(nameof(EventArgsParameterPath), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public string EventArgsParameterPath
        {
            get => (string)GetValue(EventArgsParameterPathProperty);
            set => SetValue(EventArgsParameterPathProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            _eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event '{EventName}'.");
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEventRaised))
                .CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _eventInfo.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
            => BindingContext = ((BindableObject)sender).BindingContext;

        private void OnEventRaised(object sender, EventArgs eventArgs)
        {
            object parameter = eventArgs;
            if (!string.IsNullOrEmpty(EventArgsParameterPath))
            {
                foreach (var propertyName in EventArgsParameterPath.Split('.'))
                    parameter = parameter?.GetType().GetRuntimeProperty(propertyName)?.GetValue(parameter);
            }

            if (Command?.CanExecute(parameter) == true)
                Command.Execute(parameter);
        }
    }
}
