using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BriviTec.Mobile.Extensions
{
    public static class ObservableExtension
    {
        /// <summary>
        /// Raises once for each raise of the named event of the element.
        /// </summary>
        public static IObservable<EventPattern<object>> ObserveEvent(this BindableObject element, string eventName)
            => Observable.FromEventPattern(element, eventName);

        /// <summary>
        /// The subscription ends when the composite is cleared or disposed.
        /// </summary>
        public static void DisposedBy(this IDisposable disposable, CompositeDisposable compositeDisposable)
            => compositeDisposable.Add(disposable);

        /// <summary>
        /// Runs the action on the element; a failure, such as scrolling a list that is not shown
        /// yet, is dropped.
        /// </summary>
        public static Task TryAction<T>(this T element, Action<T> action)
        {
            try
            {
                action(element);
            }
            catch (Exception)
            {
            }

            return Task.CompletedTask;
        }
    }
}
