/*
 * Shows a help message once for the page listing reviews of the user's providers: on construction
 * it looks up a stored record keyed by the page name, and only when none exists saves one and
 * shows the message in a popup, so later visits skip it.
 */
using Rg.Plugins.Popup.Extensions;

using System;

using bellato.Helper;
using bellato.Component;
using bellato.Model;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvaliacoesContratantePage : ContentPage
    {
        public AvaliacoesContratantePage()
        {
            InitializeComponent();
            // LoadHelp is async void, so the constructor returns before the lookup finishes.
            LoadHelp("Confira aqui as avaliações recebidas pelos seus prestadores.", "AvaliacoesContratantePage");
        }

        //LOAD DB - HELP
        private async void LoadHelp(string _message, string nameKey)
        {
            var item = await App.Database.GetItemChaveAsync(nameKey);
            if (item == null)
            {
                // The record is saved before the popup opens.
                await App.Database.SaveItemAsync(new TodoItem()
                {
                    Done = true,
                    Name = nameKey,
                    Notes = _message
                });

                var _basicPopup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(_basicPopup);
            }
        }
    }
}
