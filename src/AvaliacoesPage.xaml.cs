/*
 * Shows a help popup the first time this page is built: LoadHelp looks up a record keyed by the
 * page name and, only when none exists, saves one and then pushes the popup.
 */
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvaliacoesPage : ContentPage
    {
        public AvaliacoesPage()
        {
            InitializeComponent();
            // LoadHelp is async void, so the constructor returns before the lookup finishes.
            LoadHelp("Acompanhe as avaliações de seus contratantes e torne-se um profissional 6 estrelas!", "AvaliacoesPage");
        }

        private async void LoadHelp(string _message, string nameKey)
        {
            var check = await App.Database.GetItemChaveAsync(nameKey);
            if (check == null) {
                await App.Database.SaveItemAsync(new TodoItem {
                    Done = true,
                    Name = nameKey,
                    Notes = _message,
                });
                var help = new Component.BasicPopup(_message);
                await Navigation.PushPopupAsync(help);
            }
        }
    }
}
