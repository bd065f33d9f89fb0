/*
 * Popup page that shows the message passed to its constructor in lblMessage and, when OnClose
 * fires, pops the topmost popup off the popup navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;
using Xamarin.Forms.PlatformConfiguration;

namespace bellato.Component
{
    public partial class BasicPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public BasicPopup(string message)
        {
            InitializeComponent();
            lblMessage.Text = message;


        }

        private async void OnClose(object sender, EventArgs e)
        {
            await PopupNavigation.PopAsync();
        }
    }
}
