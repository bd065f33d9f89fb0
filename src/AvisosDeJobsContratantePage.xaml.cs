/*
 * Shows this page's help message only once, tracked by a database record keyed by the page name;
 * the constructor starts LoadHelp without waiting for it.
 */
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvisosDeJobsContratantePage : ContentPage
    {
        public AvisosDeJobsContratantePage()
        {
            InitializeComponent();
            LoadHelp("Aqui ficará salvo um histórico das suas convocações enviadas.", "AvisosDeJobsContratantePage");
        }

        private async void LoadHelp(string _message, string nameKey)
        {
            var check = await App.Database.GetItemChaveAsync(nameKey);
            if (check == null)
            {
                // Saving before pushing the popup means the next construction finds the record and
                // skips the popup, even if this one never appears.
                await App.Database.SaveItemAsync(new TodoItem
                {
                    Done = true,
                    Name = nameKey,
                    Notes = _message
                });
                var help = new Component.BasicPopup(_message);
                await Navigation.PushPopupAsync(help);
            }
        }
    }
}
