/*
 * Keeps a Xamarin.Forms ListView pinned to its first item: each extension subscribes to
 * ItemAppearing and scrolls to the first ItemsSource element whenever a row appears, with the
 * subscription held by the caller's CompositeDisposable until it is cleared or disposed.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;

namespace BriviTec.Mobile.Extensions
{
    public static partial class ListViewExtension
    {
        public static void DeselectListView(this ListView listView, CompositeDisposable disposable, bool shouldAnimate = true)
        {
            Observable.Merge
            (
                listView.ObserveEvent(nameof(listView.ItemAppearing))
            )
            .Subscribe(_ => Scroller(listView, shouldAnimate))
            .DisposedBy(disposable);
        }

        public static void ScrollToTop(this ListView listView, CompositeDisposable disposable, bool shouldAnimate = true)
        {
            listView.ObserveEvent(nameof(listView.ItemAppearing))
            .Subscribe(_ => listView.ScrollTo(listView.ItemsSource.Cast<object>().FirstOrDefault(), ScrollToPosition.Start, shouldAnimate))
            .DisposedBy(disposable);
        }

        private static void Scroller(ListView listView, bool shouldAnimate = true)
        {
            // ItemsSource must be non-null, since Cast enumerates it; an empty source ends the
            // call before anything is queued.
            if (!listView.ItemsSource.Cast<object>().Any())
                return;

            var firstItem = listView.ItemsSource.Cast<object>().FirstOrDefault();

            // The scroll and the reset of SelectedItem to null are posted to the main thread
            // together, and clearing the selection is what deselects the tapped row.
            Device.BeginInvokeOnMainThread(async () => await listView.TryAction(_ =>
            {
                listView.ScrollTo(firstItem, ScrollToPosition.Start, shouldAnimate);
                listView.SelectedItem = null;
            }));
        }
    }
}
