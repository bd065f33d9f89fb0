/*
 * Shows a one-time help popup when the page opens, using a record in the local app database to
 * remember that the message was already shown.
 */
using bellato.Component;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DicasTendenciasPage : ContentPage
    {
        public DicasTendenciasPage()
        {
            InitializeComponent();

            LoadHelp("Tendências do mercado de eventos e dicas para o seu dia a dia.", "DicasTendenciasPage");
        }

        private async void LoadHelp(String _message, String nameKey) // msg aos usuários
        {
            // The key lookup gates the popup: it runs only when no record with this key exists,
            // and it saves the record before showing, so later visits skip it.
            if (await App.Database.GetItemChaveAsync(nameKey) == null)
            {
                await App.Database.SaveItemAsync(
                    new TodoItem
                    {
                        Done = true,
                        Name = nameKey,
                        Notes = _message
                    }
                );

                BasicPopup basicElement = new BasicPopup(_message);

                await Navigation.PushPopupAsync(basicElement);
            }
        }
    }
}
