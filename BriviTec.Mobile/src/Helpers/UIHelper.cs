using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using BriviTec.Mobile.Extensions;
using Xamarin.Forms;

namespace BriviTec.Mobile.Helpers
{
    public static class UIHelper
    {
        /// <summary>
        /// Puts the grid back where it rests, so a page that appears again is not left lifted.
        /// </summary>
        public static void AdjustPosition(Grid grid)
        {
            grid.TranslationY = 0;
        }

        /// <summary>
        /// Raises on each tap on the grid; the tap gesture is added on subscribing and removed when
        /// the subscription is disposed.
        /// </summary>
        public static IObservable<EventPattern<object>> TapEventObservableCreate(this Grid grid)
            => Observable.Create<EventPattern<object>>(observer =>
            {
                var tapGesture = new TapGestureRecognizer();
                var subscription = tapGesture.ObserveEvent(nameof(tapGesture.Tapped)).Subscribe(observer);
                grid.GestureRecognizers.Add(tapGesture);

                return () =>
                {
                    subscription.Dispose();
                    grid.GestureRecognizers.Remove(tapGesture);
                };
            });

        /// <summary>
        /// Whether the element inside, at any depth, whose Id is the given one has the focus.
        /// </summary>
        public static bool ChildInFocused(this Element element, string id)
            => ((IElementController)element).LogicalChildren.OfType<VisualElement>()
                .Any(e => (e.Id.ToString() == id && e.IsFocused) || e.ChildInFocused(id));
    }
}
