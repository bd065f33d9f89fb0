using bellato.Component;
using bellato.Model;
using Plugin.FileUploader;
using Plugin.FileUploader.Abstractions;
using Plugin.Media;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BriefingPage : ContentPage
    {
        StackLayout vStackPrincipal, vStackBody, vStackHeader, vStackFooter;
        // Cores da aplicação
        Xamarin.Forms.Color corRecep, corRecepB, corPromoters, corHostess, corCredenc, corSupervisor;

        StackLayout stackPrincipalRecepcionista, stackQuantidadeRecepcionista, stackTurnosRecepcionista, stackCacheRecepcionista;
        Label lblQuantidadeRecepcionista; Picker pcQuantidadeRecepcionista;
        Label lblTurnosRecepcionista; Picker pcQtdTurnosRecepcionista;
        Label lblCachesRecepcionista; Entry txtCachesRecepcionista;

        StackLayout stackPrincipalRecepcionistaBilingui, stackQuantidadeRecepcionistaBilingui, stackTurnosRecepcionistaBilingui, stackCacheRecepcionistaBilingui;
        Label lblQuantidadeRecepcionistaBilingui; Picker pcQuantidadeRecepcionistaBilingui;
        Label lblTurnosRecepcionistaBilingui; Picker pcQtdTurnosRecepcionistaBilingui;
        Label lblCachesRecepcionistaBilingui; Entry txtCachesRecepcionistaBilingui;

        StackLayout stackPrincipalPromoters, stackQuantidadePromoters, stackTurnosPromoters, stackCachePromoters;
        Label lblQuantidadePromoters; Picker pcQuantidadePromoters;
        Label lblTurnosPromoters; Picker pcQtdTurnosPromoters;
        Label lblCachesPromoters; Entry txtCachesPromoters;

        StackLayout stackPrincipalHostess, stackQuantidadeHostess, stackTurnosHostess, stackCacheHostess;
        Label lblQuantidadeHostess; Picker pcQuantidadeHostess;
        Label lblTurnosHostess; Picker pcQtdTurnosHostess;
        Label lblCachesHostess; Entry txtCachesHostess;

        StackLayout stackPrincipalCredenciamento, stackQuantidadeCredenciamento, stackTurnosCredenciamento, stackCacheCredenciamento;
        Label lblQuantidadeCredenciamento; Picker pcQuantidadeCredenciamento;
        Label lblTurnosCredenciamento; Picker pcQtdTurnosCredenciamento;
        Label lblCachesCredenciamento; Entry txtCachesCredenciamento;

        StackLayout stackPrincipalSupervisor, stackQuantidadeSupervisor, stackTurnosSupervisor, stackCacheSupervisor;
        Label lblQuantidadeSupervisor; Picker pcQuantidadeSupervisor;
        Label lblTurnosSupervisor; Picker pcQtdTurnosSupervisor;
        Label lblCachesSupervisor; Entry txtCachesSupervisor;

        Label lblTotais;
        public static INavigation nav { get; private set; }
        public static EventoDTO Evento { get; set; }
        public static Usuario Usuario { get; set; }

        /// <summary>
        /// Builds every role section in code and places them in an accordion under the step bar
        /// declared in XAML. Evento, Usuario and nav are static, so building a new page replaces
        /// the values any earlier instance was using.
        /// </summary>
        public BriefingPage(EventoDTO evento, Usuario usuario, INavigation _nav = null)
        {
            #region vStacks
            vStackPrincipal = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 0),
                Spacing = 0
            };

            vStackBody = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 0),
                Spacing = 0
            };

            vStackHeader = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0)
            };

            vStackFooter = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0)
            };
            #endregion

            corRecep = Color.FromHex("#C534FC");
            corRecepB = Color.FromHex("#9F33FA");
            corPromoters = Color.FromHex("#8933FE");
            corHostess = Color.FromHex("#31A3FC");
            corCredenc = Color.FromHex("#91C8DE");
            corSupervisor = Color.FromHex("#8CCDDA");

            #region stacks Recepcionista
            var stackPRecepcionista = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackPrincipalRecepcionista = stackPRecepcionista;

            var stackQRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackQuantidadeRecepcionista = stackQRecepcionista;

            var stackTRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackTurnosRecepcionista = stackTRecepcionista;

            var stackCRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackCacheRecepcionista = stackCRecepcionista;

            var lblQRecepcionista = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblQuantidadeRecepcionista = lblQRecepcionista;

            var pcQRecepcionista = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQuantidadeRecepcionista = pcQRecepcionista;

            var lblTRecepcionista = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblTurnosRecepcionista = lblTRecepcionista;

            var pcTRecepcionista = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQtdTurnosRecepcionista = pcTRecepcionista;

            var lblCRecepcionista = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblCachesRecepcionista = lblCRecepcionista;

            var txtCRecepcionista = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            txtCachesRecepcionista = txtCRecepcionista;

            var stackPRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackPrincipalRecepcionistaBilingui = stackPRecepcionistaBilingui;

            var stackQRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackQuantidadeRecepcionistaBilingui = stackQRecepcionistaBilingui;

            var stackTRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackTurnosRecepcionistaBilingui = stackTRecepcionistaBilingui;

            var stackCRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackCacheRecepcionistaBilingui = stackCRecepcionistaBilingui;

            var lblQRecepcionistaBilingui = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblQuantidadeRecepcionistaBilingui = lblQRecepcionistaBilingui;

            var pcQRecepcionistaBilingui = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQuantidadeRecepcionistaBilingui = pcQRecepcionistaBilingui;

            var lblTRecepcionistaBilingui = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblTurnosRecepcionistaBilingui = lblTRecepcionistaBilingui;

            var pcTRecepcionistaBilingui = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQtdTurnosRecepcionistaBilingui = pcTRecepcionistaBilingui;

            var lblCRecepcionistaBilingui = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblCachesRecepcionistaBilingui = lblCRecepcionistaBilingui;

            var txtCRecepcionistaBilingui = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            txtCachesRecepcionistaBilingui = txtCRecepcionistaBilingui;
            #endregion

            #region stacks Promoters
            var stackPPromoters = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackPrincipalPromoters = stackPPromoters;

            var stackQPromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackQuantidadePromoters = stackQPromoters;

            var stackTPromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackTurnosPromoters = stackTPromoters;

            var stackCPromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackCachePromoters = stackCPromoters;

            var lblQPromoters = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblQuantidadePromoters = lblQPromoters;

            var pcQPromoters = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQuantidadePromoters = pcQPromoters;

            var lblTPromoters = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblTurnosPromoters = lblTPromoters;

            var pcTPromoters = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQtdTurnosPromoters = pcTPromoters;

            var lblCPromoters = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblCachesPromoters = lblCPromoters;

            var txtCPromoters = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            txtCachesPromoters = txtCPromoters;
            #endregion

            #region stacks Hostess
            var stackPHostess = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackPrincipalHostess = stackPHostess;

            var stackQHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackQuantidadeHostess = stackQHostess;

            var stackTHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackTurnosHostess = stackTHostess;

            var stackCHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackCacheHostess = stackCHostess;

            var lblQHostess = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblQuantidadeHostess = lblQHostess;

            var pcQHostess = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQuantidadeHostess = pcQHostess;

            var lblTHostess = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblTurnosHostess = lblTHostess;

            var pcTHostess = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQtdTurnosHostess = pcTHostess;

            var lblCHostess = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblCachesHostess = lblCHostess;

            var txtCHostess = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            txtCachesHostess = txtCHostess;
            #endregion

            #region stacks Credenciamento
            var stackPCredenciamento = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackPrincipalCredenciamento = stackPCredenciamento;

            var stackQCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackQuantidadeCredenciamento = stackQCredenciamento;

            var stackTCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackTurnosCredenciamento = stackTCredenciamento;

            var stackCCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackCacheCredenciamento = stackCCredenciamento;

            var lblQCredenciamento = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblQuantidadeCredenciamento = lblQCredenciamento;

            var pcQCredenciamento = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQuantidadeCredenciamento = pcQCredenciamento;

            var lblTCredenciamento = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblTurnosCredenciamento = lblTCredenciamento;

            var pcTCredenciamento = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQtdTurnosCredenciamento = pcTCredenciamento;

            var lblCCredenciamento = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblCachesCredenciamento = lblCCredenciamento;

            var txtCCredenciamento = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            txtCachesCredenciamento = txtCCredenciamento;
            #endregion

            #region stacks Supervisor
            var stackPSupervisor = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackPrincipalSupervisor = stackPSupervisor;

            var stackQSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackQuantidadeSupervisor = stackQSupervisor;

            var stackTSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackTurnosSupervisor = stackTSupervisor;

            var stackCSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackCacheSupervisor = stackCSupervisor;

            var lblQSupervisor = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblQuantidadeSupervisor = lblQSupervisor;

            var pcQSupervisor = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQuantidadeSupervisor = pcQSupervisor;

            var lblTSupervisor = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblTurnosSupervisor = lblTSupervisor;

            var pcTSupervisor = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };
            pcQtdTurnosSupervisor = pcTSupervisor;

            var lblCSupervisor = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            lblCachesSupervisor = lblCSupervisor;

            var txtCSupervisor = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            txtCachesSupervisor = txtCSupervisor;
            #endregion

            lblTotais = new Label { Text = "", TextColor = Color.AntiqueWhite, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalOptions = LayoutOptions.StartAndExpand };

            // InitializeComponent must run before MontarTela, because MontarTela moves the
            // XAML-declared accBar into the header stack.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            nav = _nav;

            Evento = evento;

            Usuario = usuario;

            // MontarTela fills each picker's ItemsSource through LoadObjetosAccordion. It must run
            // before InicializarPickers, so the SelectedIndex values there land on real items.
            MontarTela();

            InicializarPickers();
        }

        void MontarTela()
        {
            var accordion = new Accordion() { FirstExpaned = false, DataSource = LoadObjetosAccordion() };
            accordion.DataBind();

            ScrollView scrollPrin = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(0, 0, 0, 0) };
            var scrollPrincipal = scrollPrin;
            
            var btnProcessar = new Button { Text = "Processar", BackgroundColor = Color.FromHex("#7B4597"), TextColor = Color.AntiqueWhite, HorizontalOptions = LayoutOptions.FillAndExpand };
            var btnProc = btnProcessar;
            btnProc.Clicked += BtnProcessar_Clicked;
            
            vStackHeader.Children.Add(accBar);
            vStackPrincipal.Children.Add(vStackHeader);
            vStackBody.Children.Add(accordion);
            vStackBody.Children.Add(btnProc);
            scrollPrincipal.Content = vStackBody;
            vStackPrincipal.Children.Add(scrollPrincipal);

            Content = vStackPrincipal;
            Content.Margin = new Thickness(0, 0, 0, 0);
            Content.BackgroundColor = Color.FromHex("#292929");
        }

        /// <summary>
        /// Index 0 selects "0" in the quantity pickers (items 0..20) and "1" in the shift pickers
        /// (items 1..4). A fresh page therefore requests no staff, with one shift as the default
        /// per role.
        /// </summary>
        void InicializarPickers()
        {
            pcQuantidadeCredenciamento.SelectedIndex = 0;
            pcQtdTurnosCredenciamento.SelectedIndex = 0;

            pcQuantidadeHostess.SelectedIndex = 0;
            pcQtdTurnosHostess.SelectedIndex = 0;

            pcQuantidadePromoters.SelectedIndex = 0;
            pcQtdTurnosPromoters.SelectedIndex = 0;

            pcQuantidadeRecepcionista.SelectedIndex = 0;
            pcQtdTurnosRecepcionista.SelectedIndex = 0;

            pcQuantidadeRecepcionistaBilingui.SelectedIndex = 0;
            pcQtdTurnosRecepcionistaBilingui.SelectedIndex = 0;

            pcQuantidadeSupervisor.SelectedIndex = 0;
            pcQtdTurnosSupervisor.SelectedIndex = 0;
        }

        bool botaoProsseguirExiste { get; set; }
        /// <summary>
        /// Rebuilds the event's staff list from the current picker and entry values, then stores
        /// the fee totals on Evento. The Prosseguir button is added only on the first click.
        /// </summary>
        private void BtnProcessar_Clicked(object sender, EventArgs e)
        {
            // A role with people needs a fee that reads as a number; a field never typed in counts as zero.
            foreach (var (quantidade, caches) in new[] { (pcQuantidadeCredenciamento, txtCachesCredenciamento), (pcQuantidadeHostess, txtCachesHostess),
                (pcQuantidadePromoters, txtCachesPromoters), (pcQuantidadeRecepcionista, txtCachesRecepcionista),
                (pcQuantidadeRecepcionistaBilingui, txtCachesRecepcionistaBilingui), (pcQuantidadeSupervisor, txtCachesSupervisor) })
            {
                if (Convert.ToInt16(quantidade.SelectedItem) > 0 && caches.Text != null && !double.TryParse(caches.Text, out _))
                {
                    DisplayAlert("bellato", "Informe o cachê por turno.", "Ok");
                    return;
                }
            }

            // The list is replaced rather than appended to, so clicking Processar again
            // recalculates from scratch instead of counting staff twice.
            Evento.ModeloEventos = new List<ModeloEvento>();

            // A quantity of "0" skips the role entirely, so that role adds nothing to the totals.
            if (Convert.ToInt16(pcQuantidadeCredenciamento.SelectedItem) > 0)
            {
                // One ModeloEvento is added per person. For example, choosing 3 adds three
                // entries, and each one carries Quantidade = 3 and the same shifts and fee.
                for (int i = 0; i < Convert.ToInt16(pcQuantidadeCredenciamento.SelectedItem); i++)
                {
                    // ModeloEventoId restarts at 1 for every role, so it is unique only within a
                    // role, never across the whole list.
                    Evento.ModeloEventos.Add(new ModeloEvento()
                    {
                        ModeloEventoId = i + 1,
                        QtdTurnos = Convert.ToInt16(pcQtdTurnosCredenciamento.SelectedItem?.ToString()),
                        Quantidade = Convert.ToInt16(pcQuantidadeCredenciamento.SelectedItem),
                        Tipo = TipoModeloEvento.CREDENCIAMENTO,
                        ValorCache = Convert.ToDouble(txtCachesCredenciamento.Text)
                    });
                }
            }

            // Hostess entries follow the same per-person rule as credenciamento.
            if (Convert.ToInt16(pcQuantidadeHostess.SelectedItem) > 0)
            {
                for (int i = 0; i < Convert.ToInt16(pcQuantidadeHostess.SelectedItem); i++)
                {
                    Evento.ModeloEventos.Add(new ModeloEvento()
                    {
                        ModeloEventoId = i + 1,
                        QtdTurnos = Convert.ToInt16(pcQtdTurnosHostess.SelectedItem?.ToString()),
                        Quantidade = Convert.ToInt16(pcQuantidadeHostess.SelectedItem),
                        Tipo = TipoModeloEvento.HOSTESS,
                        ValorCache = Convert.ToDouble(txtCachesHostess.Text)
                    });
                }
            }

            // Promoter entries follow the same per-person rule.
            if (Convert.ToInt16(pcQuantidadePromoters.SelectedItem) > 0)
            {
                for (int i = 0; i < Convert.ToInt16(pcQuantidadePromoters.SelectedItem); i++)
                {
                    Evento.ModeloEventos.Add(new ModeloEvento()
                    {
                        ModeloEventoId = i + 1,
                        QtdTurnos = Convert.ToInt16(pcQtdTurnosPromoters.SelectedItem?.ToString()),
                        Quantidade = Convert.ToInt16(pcQuantidadePromoters.SelectedItem),
                        Tipo = TipoModeloEvento.PROMOTERS,
                        ValorCache = Convert.ToDouble(txtCachesPromoters.Text)
                    });
                }
            }

            // Receptionist entries follow the same per-person rule.
            if (Convert.ToInt16(pcQuantidadeRecepcionista.SelectedItem) > 0)
            {
                for (int i = 0; i < Convert.ToInt16(pcQuantidadeRecepcionista.SelectedItem); i++)
                {
                    Evento.ModeloEventos.Add(new ModeloEvento()
                    {
                        ModeloEventoId = i + 1,
                        QtdTurnos = Convert.ToInt16(pcQtdTurnosRecepcionista.SelectedItem?.ToString()),
                        Quantidade = Convert.ToInt16(pcQuantidadeRecepcionista.SelectedItem),
                        Tipo = TipoModeloEvento.RECEPCIONISTA,
                        ValorCache = Convert.ToDouble(txtCachesRecepcionista.Text)
                    });
                }
            }

            // Bilingual receptionist entries follow the same per-person rule.
            if (Convert.ToInt16(pcQuantidadeRecepcionistaBilingui.SelectedItem) > 0)
            {
                for (int i = 0; i < Convert.ToInt16(pcQuantidadeRecepcionistaBilingui.SelectedItem); i++)
                {
                    Evento.ModeloEventos.Add(new ModeloEvento()
                    {
                        ModeloEventoId = i + 1,
                        QtdTurnos = Convert.ToInt16(pcQtdTurnosRecepcionistaBilingui.SelectedItem?.ToString()),
                        Quantidade = Convert.ToInt16(pcQuantidadeRecepcionistaBilingui.SelectedItem),
                        Tipo = TipoModeloEvento.RECEPCIONISTABILINGUI,
                        ValorCache = Convert.ToDouble(txtCachesRecepcionistaBilingui.Text)
                    });
                }
            }

            // Supervisor entries follow the same per-person rule.
            if (Convert.ToInt16(pcQuantidadeSupervisor.SelectedItem) > 0)
            {
                for (int i = 0; i < Convert.ToInt16(pcQuantidadeSupervisor.SelectedItem); i++)
                {
                    Evento.ModeloEventos.Add(new ModeloEvento()
                    {
                        ModeloEventoId = i + 1,
                        QtdTurnos = Convert.ToInt16(pcQtdTurnosSupervisor.SelectedItem?.ToString()),
                        Quantidade = Convert.ToInt16(pcQuantidadeSupervisor.SelectedItem),
                        Tipo = TipoModeloEvento.SUPERVISOR,
                        ValorCache = Convert.ToDouble(txtCachesSupervisor.Text)
                    });
                }
            }

            // This is the sum of fee times shifts over every person. For example, 2 hostesses with
            // 3 shifts at 250 each give 2 × 750 = 1500.
            double cachesMax = 0; 

            foreach (ModeloEvento me in Evento.ModeloEventos)
            {
                cachesMax += me.ValorCache * me.QtdTurnos;
            }

            // Both percentages are applied to the base fee total, not compounded on each other.
            // Continuing the example: admin is 1500 × 0.2 = 300, charges are 1500 × 0.06 = 90, and
            // the grand total is 1890.
            var porcentagemAdm = cachesMax * 0.2;
            var porcentagemEncargos = cachesMax * 0.06;
            var totalGeral = cachesMax + porcentagemAdm + porcentagemEncargos;

            // These values are stored on the shared Evento so the following pages receive the
            // computed totals.
            Evento.ValorSemEncargos = cachesMax;
            Evento.TaxasAdmin = porcentagemAdm;
            Evento.EncargosFiscais = porcentagemEncargos;
            Evento.ValorTotal = totalGeral;


            // The "C" format uses the current culture's currency symbol and separators.
            string totais = "Total Cachês: " + string.Format("{0:C}", Evento.ValorSemEncargos);
            totais += "\r\nTaxa adm 20%: " + string.Format("{0:C}", Evento.TaxasAdmin);
            totais += "\r\nEncargos 6%: " + string.Format("{0:C}", Evento.EncargosFiscais);
            totais += "\r\nTotal Geral: " + string.Format("{0:C}", Evento.ValorTotal);

            vStackBody.Children.Add(lblTotais);
            lblTotais.Text = totais;
            // The flag keeps a single Prosseguir button and footer, however many times Processar
            // is clicked.
            if (!botaoProsseguirExiste)
            {
                botaoProsseguirExiste = true;
                var btnProsseguir = new Button { Text = "Prosseguir", BackgroundColor = Color.FromHex("#7B4597"), TextColor = Color.AntiqueWhite, HorizontalOptions = LayoutOptions.FillAndExpand };
                var btnPros = btnProsseguir;
                btnPros.Clicked += BtnProsseguir_Clicked;
                vStackFooter.Children.Add(btnPros);
                vStackPrincipal.Children.Add(vStackFooter);
            }
        }

        /// <summary>
        /// Moves on to the requirements step, carrying the same Evento, Usuario and nav.
        /// </summary>
        private async void BtnProsseguir_Clicked(object sender, EventArgs e)
        {
            // Salvar objeto evento para passar próximas telas
            Evento.ObservacoesAdicionais = Evento.ObservacoesAdicionais ?? "";

            // A null ObservacoesAdicionais is turned into an empty string on the line above, so
            // the next page receives text rather than null.
            await Navigation.PushAsync(new ReqsBriefingPage(Evento, Usuario, nav));
        }

        /// <summary>
        /// Order here sets the order of the accordion sections. Each Add method also fills its
        /// pickers' items, which InicializarPickers depends on.
        /// </summary>
        public List<AccordionSource> LoadObjetosAccordion()
        {
            var vResult = new List<AccordionSource>();

            AddRecepcionista(vResult);
            AddRecepcionistaBilingui(vResult);
            AddPromoters(vResult);
            AddHostess(vResult);
            AddCredenciamento(vResult);
            AddSupervisor(vResult);

            return vResult;
        }

        /// <summary>
        /// Fills the receptionist pickers and nests the label/control rows into the section stack
        /// that becomes the accordion content.
        /// </summary>
        private void AddRecepcionista(List<AccordionSource> vResult)
        {
            var qL = new List<string>();
            // Quantity choices run 0 to 20, and index 0 means "none".
            for (int i = 0; i < 21; i++)
            {
                qL.Add(i.ToString());
            }
            pcQuantidadeRecepcionista.ItemsSource = qL;

            var vQuantidadeRecepcionista = stackQuantidadeRecepcionista.Children;
            vQuantidadeRecepcionista.Add(lblQuantidadeRecepcionista);
            vQuantidadeRecepcionista.Add(pcQuantidadeRecepcionista);

            // Quantidade de Turnos
            var turnos = new List<string>();
            // Shift choices run 1 to 4, so a role that is picked always has at least one shift.
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosRecepcionista.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            var vTurnosRecepcionista = stackTurnosRecepcionista.Children;
            vTurnosRecepcionista.Add(lblTurnosRecepcionista);
            vTurnosRecepcionista.Add(pcQtdTurnosRecepcionista);

            // Adiciona a quantidade de caches requisitados
            var vCachesRecepcionista = stackCacheRecepcionista.Children;
            vCachesRecepcionista.Add(lblCachesRecepcionista);
            vCachesRecepcionista.Add(txtCachesRecepcionista);

            // The rows are added in display order: quantity, then shifts, then fee.
            var bvRecepcionista = stackPrincipalRecepcionista.Children;
            bvRecepcionista.Add(stackQuantidadeRecepcionista);
            bvRecepcionista.Add(stackTurnosRecepcionista);
            bvRecepcionista.Add(stackCacheRecepcionista);

            var accRecepcionista = new AccordionSource() { HeaderText = "Recepcionista", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corRecep, ContentItems = stackPrincipalRecepcionista };
            vResult.Add(accRecepcionista);
        }

        /// <summary>
        /// This is the same layout as the receptionist section, bound to the bilingual fields.
        /// </summary>
        private void AddRecepcionistaBilingui(List<AccordionSource> vResult)
        {
            var qL = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                qL.Add(i.ToString());
            }
            pcQuantidadeRecepcionistaBilingui.ItemsSource = qL;

            var vQuantidadeRecepcionistaBilingui = stackQuantidadeRecepcionistaBilingui.Children;
            vQuantidadeRecepcionistaBilingui.Add(lblQuantidadeRecepcionistaBilingui);
            vQuantidadeRecepcionistaBilingui.Add(pcQuantidadeRecepcionistaBilingui);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosRecepcionistaBilingui.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            var vTurnosRecepcionistaBilingui = stackTurnosRecepcionistaBilingui.Children;
            vTurnosRecepcionistaBilingui.Add(lblTurnosRecepcionistaBilingui);
            vTurnosRecepcionistaBilingui.Add(pcQtdTurnosRecepcionistaBilingui);

            // Adiciona a quantidade de caches requisitados
            var vCachesRecepcionistaBilingui = stackCacheRecepcionistaBilingui.Children;
            vCachesRecepcionistaBilingui.Add(lblCachesRecepcionistaBilingui);
            vCachesRecepcionistaBilingui.Add(txtCachesRecepcionistaBilingui);

            var bvRecepcionistaBilingui = stackPrincipalRecepcionistaBilingui.Children;
            bvRecepcionistaBilingui.Add(stackQuantidadeRecepcionistaBilingui);
            bvRecepcionistaBilingui.Add(stackTurnosRecepcionistaBilingui);
            bvRecepcionistaBilingui.Add(stackCacheRecepcionistaBilingui);

            var accRecepcionistaBilingui = new AccordionSource() { HeaderText = "Recepcionista Bilíngue", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corRecepB, ContentItems = stackPrincipalRecepcionistaBilingui };
            vResult.Add(accRecepcionistaBilingui);
        }

        /// <summary>
        /// This is the same layout, bound to the promoter fields.
        /// </summary>
        private void AddPromoters(List<AccordionSource> vResult)
        {
            var qL = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                qL.Add(i.ToString());
            }
            pcQuantidadePromoters.ItemsSource = qL;

            var vQuantidadePromoters = stackQuantidadePromoters.Children;
            vQuantidadePromoters.Add(lblQuantidadePromoters);
            vQuantidadePromoters.Add(pcQuantidadePromoters);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosPromoters.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            var vTurnosPromoters = stackTurnosPromoters.Children;
            vTurnosPromoters.Add(lblTurnosPromoters);
            vTurnosPromoters.Add(pcQtdTurnosPromoters);

            // Adiciona a quantidade de caches requisitados
            var vCachesPromoters = stackCachePromoters.Children;
            vCachesPromoters.Add(lblCachesPromoters);
            vCachesPromoters.Add(txtCachesPromoters);

            var bvPromoters = stackPrincipalPromoters.Children;
            bvPromoters.Add(stackQuantidadePromoters);
            bvPromoters.Add(stackTurnosPromoters);
            bvPromoters.Add(stackCachePromoters);

            // The header reuses the PROMOTERS type constant instead of a literal, so the header
            // text always matches that constant.
            var accPromoters = new AccordionSource() { HeaderText = TipoModeloEvento.PROMOTERS, HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corPromoters, ContentItems = stackPrincipalPromoters };
            vResult.Add(accPromoters);
        }

        /// <summary>
        /// This is the same layout, bound to the hostess fields.
        /// </summary>
        private void AddHostess(List<AccordionSource> vResult)
        {
            var qL = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                qL.Add(i.ToString());
            }
            pcQuantidadeHostess.ItemsSource = qL;

            var vQuantidadeHostess = stackQuantidadeHostess.Children;
            vQuantidadeHostess.Add(lblQuantidadeHostess);
            vQuantidadeHostess.Add(pcQuantidadeHostess);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosHostess.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            var vTurnosHostess = stackTurnosHostess.Children;
            vTurnosHostess.Add(lblTurnosHostess);
            vTurnosHostess.Add(pcQtdTurnosHostess);

            // Adiciona a quantidade de caches requisitados
            var vCachesHostess = stackCacheHostess.Children;
            vCachesHostess.Add(lblCachesHostess);
            vCachesHostess.Add(txtCachesHostess);

            var bvHostess = stackPrincipalHostess.Children;
            bvHostess.Add(stackQuantidadeHostess);
            bvHostess.Add(stackTurnosHostess);
            bvHostess.Add(stackCacheHostess);


            var accHostess = new AccordionSource() { HeaderText = "Hostess", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corHostess, ContentItems = stackPrincipalHostess };
            vResult.Add(accHostess);
        }

        /// <summary>
        /// This is the same layout, bound to the credenciamento fields.
        /// </summary>
        private void AddCredenciamento(List<AccordionSource> vResult)
        {
            var qL = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                qL.Add(i.ToString());
            }
            pcQuantidadeCredenciamento.ItemsSource = qL;

            var vQuantidadeCredenciamento = stackQuantidadeCredenciamento.Children;
            vQuantidadeCredenciamento.Add(lblQuantidadeCredenciamento);
            vQuantidadeCredenciamento.Add(pcQuantidadeCredenciamento);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosCredenciamento.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            var vTurnosCredenciamento = stackTurnosCredenciamento.Children;
            vTurnosCredenciamento.Add(lblTurnosCredenciamento);
            vTurnosCredenciamento.Add(pcQtdTurnosCredenciamento);

            // Adiciona a quantidade de caches requisitados
            var vCachesCredenciamento = stackCacheCredenciamento.Children;
            vCachesCredenciamento.Add(lblCachesCredenciamento);
            vCachesCredenciamento.Add(txtCachesCredenciamento);

            var bvCredenciamento = stackPrincipalCredenciamento.Children;
            bvCredenciamento.Add(stackQuantidadeCredenciamento);
            bvCredenciamento.Add(stackTurnosCredenciamento);
            bvCredenciamento.Add(stackCacheCredenciamento);

            var accCredenciamento = new AccordionSource() { HeaderText = "Credenciamento", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corCredenc, ContentItems = stackPrincipalCredenciamento };
            vResult.Add(accCredenciamento);
        }

        /// <summary>
        /// This is the same layout, bound to the supervisor fields.
        /// </summary>
        private void AddSupervisor(List<AccordionSource> vResult)
        {
            var qL = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                qL.Add(i.ToString());
            }
            pcQuantidadeSupervisor.ItemsSource = qL;

            var vQuantidadeSupervisor = stackQuantidadeSupervisor.Children;
            vQuantidadeSupervisor.Add(lblQuantidadeSupervisor);
            vQuantidadeSupervisor.Add(pcQuantidadeSupervisor);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosSupervisor.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            var vTurnosSupervisor = stackTurnosSupervisor.Children;
            vTurnosSupervisor.Add(lblTurnosSupervisor);
            vTurnosSupervisor.Add(pcQtdTurnosSupervisor);

            // Adiciona a quantidade de caches requisitados
            var vCachesSupervisor = stackCacheSupervisor.Children;
            vCachesSupervisor.Add(lblCachesSupervisor);
            vCachesSupervisor.Add(txtCachesSupervisor);

            var bvSupervisor = stackPrincipalSupervisor.Children;
            bvSupervisor.Add(stackQuantidadeSupervisor);
            bvSupervisor.Add(stackTurnosSupervisor);
            bvSupervisor.Add(stackCacheSupervisor);


            var accSupervisor = new AccordionSource() { HeaderText = "Supervisor(a)", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corSupervisor, ContentItems = stackPrincipalSupervisor };
            vResult.Add(accSupervisor);
        }
    }
}
