using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;

namespace BriviTec.Mobile.Extensions
{
    /// <summary>
    /// Extensions for ListViews
    /// </summary>
    public static partial class ListViewExtension
    {
        /// <summary>
        /// Deselects an item selected in the <see cref="ListView"/>
        /// </summary>
        /// <param name="listView">the current listview</param>
        /// <param name="composite">the composite in which to collect the disposable</param>
        public static void DeselectListView(this ListView listView, CompositeDisposable composite)
        {
            // Only Android subscribes, so on other platforms a selected item stays selected.
            if (Device.RuntimePlatform == Device.Android)
            {
                // Each call adds one more subscription, so calling this twice on the same list
                // handles the event twice until the composite is disposed.
                var disposable = Observable.FromEventPattern<SelectedItemChangedEventArgs>(
                        x => listView.ItemSelected += x,
                        x => listView.ItemSelected -= x)
                    .Subscribe(HandleSelectedItemChanged);
                // Disposing the composite detaches the handler; if it is never disposed the list
                // keeps raising into it.
                composite.Add(disposable);
            }
        }

        /// <summary>
        /// handles when the item is selected in the <see cref="ListView"/>
        /// </summary>
        /// <param name="x"></param>
        private static void HandleSelectedItemChanged(System.Reactive.EventPattern<SelectedItemChangedEventArgs> x)
        {
            // Setting SelectedItem to null raises ItemSelected again with a null item, so handlers
            // of that event must accept null.
            if (x.Sender is ListView listView) listView.SelectedItem = null;
        }
    }
}
