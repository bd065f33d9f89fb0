/*
 * Holds no logic; all of its content comes from its XAML, loaded by InitializeComponent.
 */
using Xamarin.Forms;

namespace bellato
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
