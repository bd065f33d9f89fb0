/*
 * Adds two bindable colour properties to Slider that start at Color.Default, which Xamarin.Forms
 * reads as the platform's own colour; the class only stores them and draws nothing itself.
 */
using Xamarin.Forms;

namespace bellato
{
    /// <summary>
    /// Slider whose track colours are set as MaxColor and MinColor.
    /// </summary>
    public class CustomSlider : Slider
    {
        public static readonly BindableProperty MaxColorProperty =
            BindableProperty.Create(nameof(MaxColor), typeof(Color), typeof(CustomSlider), Color.Default);

        public static readonly BindableProperty MinColorProperty =
            BindableProperty.Create(nameof(MinColor), typeof(Color), typeof(CustomSlider), Color.Default);

        public Color MaxColor
        {
            // The cast holds because the property was created with typeof(Color) and a Color
            // default.
            get { return (Color)GetValue(MaxColorProperty); }
            set { SetValue(MaxColorProperty, value); }
        }

        public Color MinColor
        {
            get { return (Color)GetValue(MinColorProperty); }
            set { SetValue(MinColorProperty, value); }
        }
    }
}
