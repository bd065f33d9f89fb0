/*
 * Shows the contractor agenda page and, on its first visit, a help popup about the agenda.
 * LoadHelp is started from the constructor without being awaited and looks up a stored item keyed
 * by the page name. Only when no item exists does it save one and show the message.
 */
using System;
using bellato.Component;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AgendaContratantePage : ContentPage
	{
		public AgendaContratantePage ()
		{
			InitializeComponent ();
            this.LoadHelp("Controle os seus castings fechados aqui na agenda.", "AgendaContratantePage");

		}

        private async void LoadHelp(string _message, string nameKey)
        {
            var item = await App.Database.GetItemChaveAsync(nameKey);

            if (item == null)
            {
                await App.Database.SaveItemAsync(new TodoItem { Done = true, Name = nameKey, Notes = _message });

                BasicPopup basicPopup = new BasicPopup(_message);
                await this.Navigation.PushPopupAsync(basicPopup, true);
            }
        }
    }
}
