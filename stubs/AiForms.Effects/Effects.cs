// Stand-in for AiForms.Effects: the attached properties of the Border, AddText and ToFlatButton
// effects hold their values; native renderers would draw them on a device.
using Xamarin.Forms;

namespace AiForms.Effects
{
    public static class Border
    {
        /// <summary>
        /// No attached property in this stub has a change handler, so setting On only stores the
        /// value; in AiForms.Effects turning On adds the effect to the view's Effects and turning
        /// it off removes it.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached("On", typeof(bool), typeof(Border), false);
        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached("Color", typeof(Color), typeof(Border), Color.Default);
        public static readonly BindableProperty WidthProperty = BindableProperty.CreateAttached("Width", typeof(double), typeof(Border), 0d);
        public static readonly BindableProperty RadiusProperty = BindableProperty.CreateAttached("Radius", typeof(double), typeof(Border), 0d);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);
        public static void SetOn(BindableObject view, bool value) => view.SetValue(OnProperty, value);
        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);
        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);
        public static double GetWidth(BindableObject view) => (double)view.GetValue(WidthProperty);
        public static void SetWidth(BindableObject view, double value) => view.SetValue(WidthProperty, value);
        public static double GetRadius(BindableObject view) => (double)view.GetValue(RadiusProperty);
        public static void SetRadius(BindableObject view, double value) => view.SetValue(RadiusProperty, value);
    }

    /// <summary>
    /// A text drawn over the view, which the app uses for validation messages.
    /// </summary>
    public static class AddText
    {
        /// <summary>
        /// As with Border, On here adds no effect to the view.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached("On", typeof(bool), typeof(AddText), false);
        public static readonly BindableProperty TextProperty = BindableProperty.CreateAttached("Text", typeof(string), typeof(AddText), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.CreateAttached("FontSize", typeof(double), typeof(AddText), 8d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.CreateAttached("TextColor", typeof(Color), typeof(AddText), Color.Gray);
        public static readonly BindableProperty MarginProperty = BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(AddText), default(Thickness));
        public static readonly BindableProperty VerticalAlignProperty = BindableProperty.CreateAttached("VerticalAlign", typeof(TextAlignment), typeof(AddText), TextAlignment.Start);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);
        public static void SetOn(BindableObject view, bool value) => view.SetValue(OnProperty, value);
        public static string GetText(BindableObject view) => (string)view.GetValue(TextProperty);
        public static void SetText(BindableObject view, string value) => view.SetValue(TextProperty, value);
        public static double GetFontSize(BindableObject view) => (double)view.GetValue(FontSizeProperty);
        public static void SetFontSize(BindableObject view, double value) => view.SetValue(FontSizeProperty, value);
        public static Color GetTextColor(BindableObject view) => (Color)view.GetValue(TextColorProperty);
        public static void SetTextColor(BindableObject view, Color value) => view.SetValue(TextColorProperty, value);
        public static Thickness GetMargin(BindableObject view) => (Thickness)view.GetValue(MarginProperty);
        public static void SetMargin(BindableObject view, Thickness value) => view.SetValue(MarginProperty, value);
        public static TextAlignment GetVerticalAlign(BindableObject view) => (TextAlignment)view.GetValue(VerticalAlignProperty);
        public static void SetVerticalAlign(BindableObject view, TextAlignment value) => view.SetValue(VerticalAlignProperty, value);
    }

    public static class ToFlatButton
    {
        /// <summary>
        /// As with Border, On here adds no effect to the view.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached("On", typeof(bool), typeof(ToFlatButton), false);
        public static readonly BindableProperty RippleColorProperty = BindableProperty.CreateAttached("RippleColor", typeof(Color), typeof(ToFlatButton), Color.Default);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);
        public static void SetOn(BindableObject view, bool value) => view.SetValue(OnProperty, value);
        public static Color GetRippleColor(BindableObject view) => (Color)view.GetValue(RippleColorProperty);
        public static void SetRippleColor(BindableObject view, Color value) => view.SetValue(RippleColorProperty, value);
    }
}
