/*
 * Shows the user's dashboard. The constructor stores the user in a static property that every
 * click handler reads, adds toolbar items only when the user's terms qualify, and wires the two
 * main buttons. On first display it also starts a one-time help popup, whose shown state is saved
 * in the local database under the page's key. Each toolbar item pushes its own page, and both
 * buttons hand off to DirecionarTermos.Load with the same user and navigation.
 */
using System;
using System.Net.Http;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using bellato.Model;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using bellato.Component;
using bellato.Helper;
using static bellato.AgendaPage;

namespace bellato
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardPage : ContentPage
	{
        /// <summary>
        /// Static, so one value is shared by all dashboard instances; each new dashboard overwrites
        /// it, and handlers read it when clicked, not when attached.
        /// </summary>
        public static Usuario Usuario { get; set; }

        public DashboardPage(Usuario usuario)
        {
            InitializeComponent();

            Usuario = usuario;

            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, true);

            // Menus are built only when Termos is non-null; a user without a qualifying term gets
            // no toolbar items at all.
            if (usuario.Termos != null)
            {
                // True when at least one term has TipoTermo equal to "0": terms of types "1" and
                // "0" give true, while only "1" gives false.
                MontarMenus(usuario != null && usuario.Termos != null && usuario.Termos.Where(x => x.TipoTermo == "0").Count() > 0);
            }

            btnContratar.Clicked += BtnContratar_Clicked;
            btnTrabalhar.Clicked += BtnTrabalhar_Clicked;

            // LoadHelp is async void and not awaited, so the constructor returns before the
            // database lookup finishes.
            LoadHelp("Olá, eu sou o seu Guia! \r\nEscolha o que deseja fazer.", "DashboardPage");
        }

        private async void LoadHelp(string _message, string nameKey)
        {
            var savedValue = await App.Database.GetItemChaveAsync(nameKey);
            if (savedValue == null)
            {
                // Saving the key before showing the popup means later lookups find it. A first
                // visit saves and shows the popup; later visits do nothing.
                await App.Database.SaveItemAsync(new TodoItem { Done = true, Name = nameKey, Notes = _message });

                var popup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(popup);

            }
        }

        void MontarMenus(bool Trabalhar)
        {
            if (Trabalhar)
            {

                ToolbarItem itemAgenda = new ToolbarItem { Text = "Agenda", Icon = "icAgendaOff.png", Order = ToolbarItemOrder.Primary };
                ToolbarItem itemAvisoJobs = new ToolbarItem { Text = "Avisos de Jobs", Icon = "icAvisoOff.png", Order = ToolbarItemOrder.Primary };
                ToolbarItem itemDicasTendencias = new ToolbarItem { Text = "Dicas de tendências", Icon = "icDicasTendencias.png", Order = ToolbarItemOrder.Primary };
                ToolbarItem itemTermos = new ToolbarItem { Text = "Termos", Icon = "icTermos.png", Order = ToolbarItemOrder.Primary };
                ToolbarItem itemAvaliacoes = new ToolbarItem { Text = "Avaliações", Icon = "icAvaliacaoOff.png", Order = ToolbarItemOrder.Primary };

                itemAgenda.Clicked += ItemAgenda_Clicked;
                itemAvisoJobs.Clicked += ItemAvisoJobs_Clicked;
                itemDicasTendencias.Clicked += ItemDicasTendencias_Clicked;
                itemTermos.Clicked += ItemTermos_Clicked;
                itemAvaliacoes.Clicked += ItemAvaliacoes_Clicked;

                // Items are appended to the toolbar in this order.
                ToolbarItems.Add(itemAgenda);
                ToolbarItems.Add(itemAvisoJobs);
                ToolbarItems.Add(itemDicasTendencias);
                ToolbarItems.Add(itemTermos);
                ToolbarItems.Add(itemAvaliacoes);
            }
        }

        async void ItemAgenda_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AgendaPage(Usuario));

        }

        async void ItemAvisoJobs_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AvisosDeJobsPage());
        }

        async void ItemDicasTendencias_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DicasTendenciasPage());
        }

        async void ItemTermos_Clicked(object sender, EventArgs e)
        {
            // Unlike the other items, this push passes the animation flag explicitly and false as
            // the second TermosPage argument.
            await Navigation.PushAsync(new TermosPage(Usuario, false), true);
        }

        async void ItemAvaliacoes_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AvaliacoesPage());
        }

        void BtnTrabalhar_Clicked(object sender, EventArgs e)
        {
            // Differs from the Contratar handler only in the second argument, which is false here
            // and true there.
            DirecionarTermos.Load(Usuario, false, Navigation, false);
        }

        void BtnContratar_Clicked(object sender, EventArgs e)
        {
            DirecionarTermos.Load(Usuario, true, Navigation, false);
        }
    }
}
