/*
 * Shows a summary of the terms of use, opens the full document externally when the text is tapped,
 * and records the user's acceptance. Accepting saves a TermoUsuario through ApiClient, appends the
 * saved record to the user's list and hands navigation to DirecionarTermos; a failed save shows an
 * alert instead. On a first visit it also shows a help popup once.
 */
using bellato.API;
using bellato.Component;
using bellato.Helper;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermosPage : ContentPage
    {
        /// <summary>
        /// Static, so every TermosPage shares it; the click handler reads the value set by the most
        /// recently constructed page.
        /// </summary>
        public static bool Contratar { get; set; }
        public static Usuario Usuario { get; set; }

        public TermosPage(Usuario usuario, bool contratar)
        {
            InitializeComponent();

            Contratar = contratar;
            Usuario = usuario;

            txtTermo.Text = "TERMOS E CONDIÇÕES GERAIS DE USO – BELLATO" + Environment.NewLine + Environment.NewLine +

            "EMPRESA MODELO ONLINE ME (“Bellato”), sociedade empresária limitada, estabelecida no Brasil, com sede na Rua Exemplo, 100 - Centro, inscrita no CNPJ / MF sob o nº 00.000.000 / 0000 - 00, é uma pessoa jurídica de direito privado prestadora de serviços de intermediação entre seus usuários, que permite programar serviços ofertados no aplicativo / site Bellato(“Plataforma”), pelos promitentes prestadores de serviços(“Prestadores”) aos promitentes contratantes(“Contratantes”)."

           + Environment.NewLine + Environment.NewLine + "... toque para ler o termo completo";

            var tap = new TapGestureRecognizer((arg1, arg2) =>
            {
                Device.OpenUri(new Uri("http://bellato.example/termosversaofinalmarco2018.pdf"));
            });

            txtTermo.GestureRecognizers.Add(tap);

            btnAceitarTermo.Clicked += BtnAceitarTermo_Clicked;

            // Runs without being awaited, so the constructor finishes before the help lookup does.
            LoadHelp("Leia atentamente, se necessário, salve em PDF e imprima.", "TermosPage");
        }

        private async void BtnAceitarTermo_Clicked(object sender, EventArgs e)
        {
            ApiClient apiClient = new ApiClient();
            btnAceitarTermo.IsEnabled = false;

            // TipoTermo is "1" when contracting and "0" otherwise, stamped with local time.
            TermoUsuario retTermo = await apiClient.SaveTermoUsuario(new TermoUsuario
            {
                TipoTermo = Contratar ? "1" : "0",
                UsuarioId = Usuario.UsuarioId,
                dtcriacao = DateTime.Now,
                st = true
            });

            if (retTermo != null)
            {
                // Created lazily so Add works for a user who has no term list yet.
                if (Usuario.Termos == null)
                    Usuario.Termos = new List<TermoUsuario>();

                Usuario.Termos.Add(retTermo);

                DirecionarTermos.Load(Usuario, Contratar, Navigation, true);
            }
            else
            {
                await DisplayAlert("bellato", "Problemas ao salvar o aceite do termo, tente novamente.",
                      "Entendi");
            }
            // Disabled only while the request runs, so a second tap cannot save the acceptance twice.
            btnAceitarTermo.IsEnabled = true;
        }

        private async void LoadHelp(string _message, string nameKey)
        {
            // A stored item named after the page marks the help as already shown. It is saved
            // before the popup opens, so the popup appears only once per key.
            var result = await App.Database.GetItemChaveAsync(nameKey);
            if (result == null)
            {
                await App.Database.SaveItemAsync(new TodoItem { Done = true, Name = nameKey, Notes = _message });

                BasicPopup popup = new BasicPopup(_message);

                await Navigation.PushPopupAsync(popup, true);
            }
        }
    }
}
