/*
 * Collects an event request from pickers and text fields, checks it, and copies it into a shared
 * EventoDTO before pushing BriefingPage. The constructor creates a fresh EventoDTO tied to the
 * user, fills the pickers, hooks up the search button and shows a help popup only the first time.
 * Picking a state rebuilds the city picker's list for that state. Nothing reaches the next page
 * until every required field passes the checks in BtnBuscar_Clicked.
 */
using bellato.Component;
using bellato.Helper;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContratarPage : ContentPage
    {
        public INavigation nav { get; private set; }
        /// <summary>
        /// Evento and Usuario are static, so all instances share them, and each new ContratarPage
        /// replaces both.
        /// </summary>
        public static EventoDTO Evento { get; set; }
        public static Model.Usuario Usuario { get; set; }
        public ContratarPage(Usuario usuario, INavigation _nav = null)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            nav = _nav;
            Usuario = usuario;
            Evento = new EventoDTO();
            Evento.Usuario = Usuario;
            LoadPickers();
            btnBuscar.Clicked += BtnBuscar_Clicked;
            LoadHelp("Faça o seu casting rápido por aqui.", "ContratarPage");
        }
        private async void LoadHelp(string _message, string nameKey)
        {
            var keyHelp = await App.Database.GetItemChaveAsync(nameKey);
            if (keyHelp == null)
            {
                await App.Database.SaveItemAsync(new TodoItem
                {
                    Done = true,
                    Name = nameKey,
                    Notes = _message
                });
                var popup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(popup);
            }
        }
        private async void BtnBuscar_Clicked(object sender, EventArgs e)
        {
            if (pcAlimentacaolocal.SelectedIndex == -1)
            {
                await DisplayAlert("bellato", "Alimentação será no local?", "Ok");
                return;
            }
            if (pcCidade.SelectedIndex == -1)
            {
                await DisplayAlert("bellato", "Escolha uma cidade para o evento", "Ok");
                return;
            }
            if (string.IsNullOrEmpty(txtDescricao.Text))
            {
                await DisplayAlert("bellato", "Descreva o evento.", "Ok");
                return;
            }
            if (string.IsNullOrEmpty(txtEndereco.Text))
            {
                await DisplayAlert("bellato", "Qual endereço do evento?", "Ok");
                return;
            }
            if (pcEstado.SelectedIndex == -1)
            {
                await DisplayAlert("bellato", "Qual estado o evento ocorrerá?", "Ok");
                return;
            }
            if (string.IsNullOrEmpty(txtLocal.Text))
            {
                await DisplayAlert("bellato", "Qual o local do evento?", "Ok");
                return;
            }
            // The date picker's Date is midnight, so a start date of today fails. For example,
            // today 00:00 is earlier than now at 14:00. Tomorrow passes. The end date may equal
            // the start date.
            if (pcDataInicial.Date < DateTime.Now || pcDataFinal.Date < pcDataInicial.Date)
            {
                await DisplayAlert("bellato", "A data do evento deve ser apartir de amanhã e o evento deve acabar no mesmo dia ou depois da data inicial.", "Ok");
                return;
            }

            Evento.AlimentacaoLocal = pcAlimentacaolocal.SelectedItem.ToString();
            Evento.Cidade = pcCidade.SelectedItem.ToString();
            Evento.Descricao = txtDescricao.Text;
            Evento.dtCriacao = DateTime.Now;
            // Joins the chosen calendar day with the time picker's hours, minutes and seconds,
            // keeping the date's Kind.
            Evento.DtHrInicial = new DateTime(pcDataInicial.Date.Year, pcDataInicial.Date.Month, pcDataInicial.Date.Day, pcHoraInicial.Time.Hours, pcHoraInicial.Time.Minutes, pcHoraInicial.Time.Seconds, pcDataInicial.Date.Kind);
            Evento.DtHrFinal = new DateTime(pcDataFinal.Date.Year, pcDataFinal.Date.Month, pcDataFinal.Date.Day, pcHoraFinal.Time.Hours, pcHoraFinal.Time.Minutes, pcHoraFinal.Time.Seconds, pcDataFinal.Date.Kind);
            Evento.Endereco = txtEndereco.Text;
            Evento.Estado = pcEstado.SelectedItem.ToString();
            Evento.LocalEvento = txtLocal.Text;
            Evento.ObservacoesAdicionais = txtObservacoes.Text;
            // Every new request starts in the Pesquisando status.
            Evento.StatusEvento = StatusEvento.Pesquisando;
            Evento.Uniforme = pcUniforme.SelectedItem?.ToString();
            Evento.UsuarioId = Usuario.UsuarioId;
            await Navigation.PushAsync(new BriefingPage(Evento, Usuario, nav));
        }
        private void LoadPickers()
        {
            pcUniforme.Items.Add("Modelo");
            pcUniforme.Items.Add("Cliente");
            pcAlimentacaolocal.Items.Add("Sim");
            pcAlimentacaolocal.Items.Add("Não");
            pcAlimentacaolocal.SelectedItem = "Não";
            pcEstado.ItemsSource = EstadoHelper.Estado();
            pcEstado.SelectedItem = "SP";
            pcCidade.SelectedIndex = 0;
        }
        private void pcEstado_SelectedIndexChanged(object sender, EventArgs e)
        {
            var p = (Picker)sender;
            // Sorts descending, appends the extra SP entry, then reverses. The result is ascending
            // with that entry first. For example, [A,B] becomes [B,A], then [B,A,X], then [X,A,B].
            var cidades = Cidades.ListCidades(p.SelectedItem.ToString())
                .OrderByDescending(x => x)
                .ToList();
            if (p.SelectedItem.ToString() == "SP")
                cidades.Add("São Paulo (cidade)|São Paulo(SP)");
            pcCidade.ItemsSource = cidades.AsEnumerable().Reverse().ToList();
        }
    }
}
