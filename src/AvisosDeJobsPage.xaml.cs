/*
 * Displays the help popup on first visit only: LoadHelp checks for a stored item named after the
 * page, and a null result leads to saving that item and showing the popup.
 */
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvisosDeJobsPage : ContentPage
    {
        public AvisosDeJobsPage()
        {
            InitializeComponent();
            LoadHelp("Sempre que for selecionado (a) você receberá um Aviso de Job, que deve ser respondido em até 5 horas.", "AvisosDeJobsPage");
        }

        private async void LoadHelp(string _message, string nameKey)
        {
            var check = await App.Database.GetItemChaveAsync(nameKey);
            if (check == null) {
                // Done is set true and Notes holds the shown message, but the lookup here uses
                // only Name.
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
