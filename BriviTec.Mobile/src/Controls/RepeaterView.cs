using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BriviTec.Mobile.Controls
{
    /// <summary>
    /// A basic view that is composed of <see cref="View"/> elements
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public RepeaterView()
        {
            // Items sit flush against each other; set Spacing after construction to change it.
            Spacing = 0;
        }
        /// <summary>
        /// Bindable property for <see cref="DataTemplate"/> items
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, BindingMode.OneWay, null,
                (bindable, oldValue, newValue) => ItemsChanged(bindable, null, ((RepeaterView)bindable).ItemsSource));

        /// <summary>
        /// Bindable property for source items
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(ICollection), typeof(RepeaterView), null, BindingMode.OneWay, null, ItemsChanged);

        /// <summary>
        /// The source items
        /// </summary>
        public ICollection ItemsSource
        {
            get => (ICollection)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// The <see cref="DataTemplate"/> used for the items
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Gets the <see cref="View"/> for the relevant item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected virtual View ViewFor(object item)
        {
            // Without an ItemTemplate this returns null.
            View view = null;
            if (ItemTemplate is DataTemplate template)
            {
                var content = template.CreateContent();
                // A template that creates neither a View nor a ViewCell makes this cast throw.
                view = content is View ? content as View : ((ViewCell) content).View;
                // Each created view is bound to its own item.
                view.BindingContext = item;
            }

            return view;
        }

        /// <summary>
        /// Do this every time the items are changed
        /// </summary>
        /// <param name="bindable"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // All children are rebuilt whenever ItemsSource or ItemTemplate is replaced; changes
            // inside the same collection are not tracked.
            if (!(bindable is RepeaterView panel)) return;
            panel.Children.Clear();
            // Setting ItemsSource to null leaves the view empty.
            if (!(newValue is ICollection collection)) return;
            foreach (object item in collection)
            {
                // When ViewFor returns null (no ItemTemplate yet) the item gets no child.
                if (panel.ViewFor(item) is View view)
                    panel.Children.Add(view);
            }
        }
    }
}
