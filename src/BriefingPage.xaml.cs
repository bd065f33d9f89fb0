/*
 * Builds, in code, a staffing cost form with one accordion section for each of six staff roles.
 * Each section offers a head count from 0 to 20, a shift count from 1 to 4 and a per-shift fee.
 * The constructor creates every widget first. MontarTela, through LoadObjetosAccordion and the six
 * Add methods, then gives the pickers their items and nests the rows. Only after that does
 * InicializarPickers select the first item of each list. Pressing Processar checks the fees,
 * rebuilds Evento.ModeloEventos, computes the fee sum plus a 20% admin share and a 6% charge, and
 * shows the totals. It also reveals a Prosseguir button once, which hands the same Evento, Usuario
 * and navigation object, held in static properties, to ReqsBriefingPage.
 */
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
        /// <summary>
        /// Page skeleton. vStackPrincipal holds vStackHeader and a scroll view that wraps
        /// vStackBody. vStackFooter joins them only after the first Processar click that passes
        /// validation.
        /// </summary>
        StackLayout vStackPrincipal, vStackBody, vStackHeader, vStackFooter;
        // Cores da aplicação
        Color corRecepcionista, corRecepcionistaBilingui, corPromoters, corHostess, corCredenciamento, corSupervisor;

        /// <summary>
        /// Each role repeats one widget set: a vertical main stack holding three horizontal rows
        /// (quantity, shifts, fee), each row pairing a label with its input. The six groups differ
        /// only in their field names, header text and header color.
        /// </summary>
        StackLayout stackPrincipalRecepcionista, stackQuantidadeRecepcionista, stackTurnosRecepcionista, stackCacheRecepcionista;
        /// <summary>
        /// Head-count picker. Its SelectedItem is one of the strings "0" to "20", which Processar
        /// reads with Convert.ToInt16.
        /// </summary>
        Label lblQuantidadeRecepcionista; Picker pcQuantidadeRecepcionista;
        /// <summary>
        /// Shift picker. Its items run from "1" to "4", so once InicializarPickers has selected
        /// index 0, every role starts at one shift.
        /// </summary>
        Label lblTurnosRecepcionista; Picker pcQtdTurnosRecepcionista;
        /// <summary>
        /// Free-text fee per shift. Text stays null until the user types, and Processar treats that
        /// as a fee of zero.
        /// </summary>
        Label lblCachesRecepcionista; Entry txtCachesRecepcionista;

        /// <summary>
        /// Same shape as the receptionist group, used for the bilingual receptionist section.
        /// </summary>
        StackLayout stackPrincipalRecepcionistaBilingui, stackQuantidadeRecepcionistaBilingui, stackTurnosRecepcionistaBilingui, stackCacheRecepcionistaBilingui;
        Label lblQuantidadeRecepcionistaBilingui; Picker pcQuantidadeRecepcionistaBilingui;
        Label lblTurnosRecepcionistaBilingui; Picker pcQtdTurnosRecepcionistaBilingui;
        Label lblCachesRecepcionistaBilingui; Entry txtCachesRecepcionistaBilingui;

        /// <summary>
        /// Same shape, for the promoters section.
        /// </summary>
        StackLayout stackPrincipalPromoters, stackQuantidadePromoters, stackTurnosPromoters, stackCachePromoters;
        Label lblQuantidadePromoters; Picker pcQuantidadePromoters;
        Label lblTurnosPromoters; Picker pcQtdTurnosPromoters;
        Label lblCachesPromoters; Entry txtCachesPromoters;

        /// <summary>
        /// Same shape, for the Hostess section.
        /// </summary>
        StackLayout stackPrincipalHostess, stackQuantidadeHostess, stackTurnosHostess, stackCacheHostess;
        Label lblQuantidadeHostess; Picker pcQuantidadeHostess;
        Label lblTurnosHostess; Picker pcQtdTurnosHostess;
        Label lblCachesHostess; Entry txtCachesHostess;

        /// <summary>
        /// Same shape, for the Credenciamento section.
        /// </summary>
        StackLayout stackPrincipalCredenciamento, stackQuantidadeCredenciamento, stackTurnosCredenciamento, stackCacheCredenciamento;
        Label lblQuantidadeCredenciamento; Picker pcQuantidadeCredenciamento;
        Label lblTurnosCredenciamento; Picker pcQtdTurnosCredenciamento;
        Label lblCachesCredenciamento; Entry txtCachesCredenciamento;

        /// <summary>
        /// Same shape, for the Supervisor section.
        /// </summary>
        StackLayout stackPrincipalSupervisor, stackQuantidadeSupervisor, stackTurnosSupervisor, stackCacheSupervisor;
        Label lblQuantidadeSupervisor; Picker pcQuantidadeSupervisor;
        Label lblTurnosSupervisor; Picker pcQtdTurnosSupervisor;
        Label lblCachesSupervisor; Entry txtCachesSupervisor;

        /// <summary>
        /// Holds the four currency lines written by Processar. It starts empty and is placed in
        /// vStackBody by Processar, below the Processar button.
        /// </summary>
        Label lblTotais;
        /// <summary>
        /// This is static, so every BriefingPage instance shares it and each new page overwrites
        /// it. This page pushes through its own Navigation property and only forwards nav to
        /// ReqsBriefingPage.
        /// </summary>
        public static INavigation nav { get; private set; }
        /// <summary>
        /// The event being filled in. Processar replaces its ModeloEventos and its four cost
        /// fields, and Prosseguir passes this same object on.
        /// </summary>
        public static EventoDTO Evento { get; set; }
        /// <summary>
        /// Static like Evento, so it is shared across instances. It is only forwarded to
        /// ReqsBriefingPage.
        /// </summary>
        public static Usuario Usuario { get; set; }

        /// <summary>
        /// _nav defaults to null and is stored unchanged. The widgets must exist before MontarTela
        /// runs, because MontarTela and the Add methods only arrange fields that are already built.
        /// MontarTela must in turn precede InicializarPickers, since the pickers receive their
        /// items inside MontarTela.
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

            // Scrolling body. It receives the accordion and the Processar button here, and the
            // totals label later from Processar.
            vStackBody = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 0),
                Spacing = 0
            };

            // Fixed header. It sits outside the scroll view, so it stays in place while the body
            // scrolls.
            vStackHeader = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0)
            };

            // Stays empty and detached from the page until the first Processar click that passes
            // validation adds the Prosseguir button and attaches it.
            vStackFooter = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0)
            };
            #endregion

            // Header background for each accordion section. Each color is assigned in the matching
            // Add method.
            corRecepcionista = Color.FromHex("#C534FC");
            corRecepcionistaBilingui = Color.FromHex("#9F33FA");
            corPromoters = Color.FromHex("#8933FE");
            corHostess = Color.FromHex("#31A3FC");
            corCredenciamento = Color.FromHex("#91C8DE");
            corSupervisor = Color.FromHex("#8CCDDA");

            #region stacks Recepcionista
            // Vertical column for the receptionist section. AddRecepcionista fills it with the
            // three horizontal rows created next.
            stackPrincipalRecepcionista = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackQuantidadeRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackTurnosRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackCacheRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblQuantidadeRecepcionista = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            // No items yet. AddRecepcionista supplies "0" to "20".
            pcQuantidadeRecepcionista = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblTurnosRecepcionista = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            // Uses the same "Quantidade" title as the quantity picker. Its items, "1" to "4", are
            // set in AddRecepcionista.
            pcQtdTurnosRecepcionista = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblCachesRecepcionista = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            // The placeholder is only a hint and is never read: an untouched field keeps null Text
            // and counts as zero. Any typed text is checked with double.TryParse in Processar
            // before it is converted.
            txtCachesRecepcionista = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };

            // Bilingual receptionist widgets, built alongside the receptionist ones and arranged
            // by AddRecepcionistaBilingui.
            stackPrincipalRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackQuantidadeRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackTurnosRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackCacheRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblQuantidadeRecepcionistaBilingui = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQuantidadeRecepcionistaBilingui = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblTurnosRecepcionistaBilingui = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQtdTurnosRecepcionistaBilingui = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblCachesRecepcionistaBilingui = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            txtCachesRecepcionistaBilingui = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            #endregion

            #region stacks Promoters
            // Promoters widgets, arranged by AddPromoters.
            stackPrincipalPromoters = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackQuantidadePromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackTurnosPromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackCachePromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblQuantidadePromoters = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQuantidadePromoters = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblTurnosPromoters = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQtdTurnosPromoters = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblCachesPromoters = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            txtCachesPromoters = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            #endregion

            #region stacks Hostess
            // Hostess widgets, arranged by AddHostess.
            stackPrincipalHostess = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackQuantidadeHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackTurnosHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackCacheHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblQuantidadeHostess = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQuantidadeHostess = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblTurnosHostess = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQtdTurnosHostess = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblCachesHostess = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            txtCachesHostess = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            #endregion

            #region stacks Credenciamento
            // Credenciamento widgets, arranged by AddCredenciamento.
            stackPrincipalCredenciamento = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackQuantidadeCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackTurnosCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackCacheCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblQuantidadeCredenciamento = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQuantidadeCredenciamento = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblTurnosCredenciamento = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQtdTurnosCredenciamento = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblCachesCredenciamento = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            txtCachesCredenciamento = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            #endregion

            #region stacks Supervisor
            // Supervisor widgets, arranged by AddSupervisor.
            stackPrincipalSupervisor = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackQuantidadeSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackTurnosSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            stackCacheSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblQuantidadeSupervisor = new Label { Text = "Quantidade", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQuantidadeSupervisor = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblTurnosSupervisor = new Label { Text = "Qtd. Turnos", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 150, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            pcQtdTurnosSupervisor = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Quantidade", BackgroundColor = Color.Gray };

            lblCachesSupervisor = new Label { Text = "Cachê por Turno", HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 180, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };

            txtCachesSupervisor = new Entry { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 200, TextColor = Color.White, Placeholder = "250,00", BackgroundColor = Color.Gray, Keyboard = Keyboard.Numeric };
            #endregion

            // Font size is the platform's Medium size for a Label. Text stays empty until
            // Processar writes the totals.
            lblTotais = new Label { Text = "", TextColor = Color.AntiqueWhite, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalOptions = LayoutOptions.StartAndExpand };

            // Runs after the code-built widgets exist and before MontarTela. MontarTela then
            // assigns Content itself, replacing whatever content this call set.
            InitializeComponent();

            // Hides the navigation bar when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);

            // Kept in the static nav so that Prosseguir can forward it to ReqsBriefingPage.
            nav = _nav;

            Evento = evento;

            Usuario = usuario;

            // Must come before InicializarPickers. MontarTela, through LoadObjetosAccordion, gives
            // every picker its items, and selecting index 0 needs those items to exist.
            MontarTela();

            // Index 0 means "0" people and "1" shift for every role. Pressing Processar without
            // changing anything therefore yields an empty staff list and four zero totals.
            InicializarPickers();
        }

        /// <summary>
        /// Builds the page tree once: the accordion of role sections, the Processar button, and the
        /// header and body nesting. It then makes vStackPrincipal the page content on a dark
        /// background. The footer is deliberately left out here, because BtnProcessar_Clicked
        /// attaches it later.
        /// </summary>
        void MontarTela()
        {
            // LoadObjetosAccordion runs inside this initializer, so the pickers get their items
            // here. The sections follow the list's order: Recepcionista, bilingual, Promoters,
            // Hostess, Credenciamento, Supervisor.
            var accordion = new Accordion() { FirstExpanded = false, DataSource = LoadObjetosAccordion() };
            accordion.DataBind();

            var scrollPrincipal = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(0, 0, 0, 0), Margin = new Thickness(0, 0, 0, 0) };
            
            var btnProcessar = new Button { Text = "Processar", BackgroundColor = Color.FromHex("#7B4597"), TextColor = Color.AntiqueWhite, HorizontalOptions = LayoutOptions.FillAndExpand };
            // The only handler that reads the form. It can be pressed repeatedly and recomputes
            // everything on each press.
            btnProcessar.Clicked += BtnProcessar_Clicked;
            
            // accBar goes into the header, above the scroll view, so it is not scrolled with the
            // sections.
            vStackHeader.Children.Add(accBar);
            vStackPrincipal.Children.Add(vStackHeader);
            vStackBody.Children.Add(accordion);
            vStackBody.Children.Add(btnProcessar);
            // Only vStackBody scrolls. The footer added later sits after the scroll view inside
            // vStackPrincipal.
            scrollPrincipal.Content = vStackBody;
            vStackPrincipal.Children.Add(scrollPrincipal);

            Content = vStackPrincipal;
            Content.Margin = new Thickness(0, 0, 0, 0);
            Content.BackgroundColor = Color.FromHex("#292929");
        }

        /// <summary>
        /// Selects index 0 in all twelve pickers (two per role). The constructor shows why this has
        /// to follow MontarTela.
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

        /// <summary>
        /// Set by the first Processar click that passes validation. With it, the Prosseguir button
        /// and footer are built and attached only once, however often Processar is pressed. Nothing
        /// on this page resets it.
        /// </summary>
        bool botaoProsseguirExiste { get; set; }
        /// <summary>
        /// Validates fees, rebuilds the staff list, computes totals and shows them. Quantities come
        /// from Convert.ToInt16 on the selected string, so a missing selection reads as 0. Example:
        /// 3 Hostess at 2 shifts with a fee of 250 give three entries worth 500 each. That makes
        /// cachesMax 1500, admin 300, charges 90 and total 1890.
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
                    // The alert is not awaited. The return alone stops processing, so the previous
                    // ModeloEventos list and totals on Evento stay as they were.
                    DisplayAlert("bellato", "Informe o cachê por turno.", "Ok");
                    return;
                }
            }

            // A fresh list on every successful click, so pressing Processar again replaces the
            // previous staff entries instead of appending to them.
            Evento.ModeloEventos = new List<ModeloEvento>();

            // Each role adds one ModeloEvento per person, not one per role. With 4 people the loop
            // adds four entries with ModeloEventoId 1 to 4, each carrying Quantidade 4 and the
            // same shifts and fee. Ids restart at 1 for every role, so an id is distinct only
            // together with Tipo.
            if (Convert.ToInt16(pcQuantidadeCredenciamento.SelectedItem) > 0)
            {
                // The bound is re-read from the picker on each pass. Nothing changes the selection
                // during the loop, so it stays at the chosen count.
                for (int i = 0; i < Convert.ToInt16(pcQuantidadeCredenciamento.SelectedItem); i++)
                {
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

            // Same construction for Hostess. Roles are appended in the order Credenciamento,
            // Hostess, Promoters, Recepcionista, bilingual, Supervisor, which differs from the
            // accordion's display order.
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

            // Same construction for promoters. Tipo uses the same PROMOTERS value that
            // AddPromoters shows as the section header.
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

            // Same construction for receptionists.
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

            // Same construction for bilingual receptionists, tagged RECEPCIONISTABILINGUI.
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

            // Last role appended. After this block, ModeloEventos holds one entry per selected
            // person across all six roles.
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

            // The fee sum. It stays 0 when every role is at 0 people, and then all four totals
            // print as zero.
            double cachesMax = 0; 

            foreach (ModeloEvento me in Evento.ModeloEventos)
            {
                // Each entry adds its own fee times its shifts. Because a role contributes one
                // entry per person, the role's share is people × shifts × fee, for example 2 × 3 ×
                // 200 = 1200.
                cachesMax += me.ValorCache * me.QtdTurnos;
            }

            // Both percentages are taken from the fee sum, not from each other. For 1500 the admin
            // share is 300 and the charges are 90, so the total is 1890, that is 126% of the fees.
            var porcentagemAdm = cachesMax * 0.2;
            var porcentagemEncargos = cachesMax * 0.06;
            var totalGeral = cachesMax + porcentagemAdm + porcentagemEncargos;

            // Stored on the shared Evento so that ReqsBriefingPage receives the computed values
            // through Prosseguir.
            Evento.ValorSemEncargos = cachesMax;
            Evento.TaxasAdmin = porcentagemAdm;
            Evento.EncargosFiscais = porcentagemEncargos;
            Evento.ValorTotal = totalGeral;


            // The {0:C} format applies the current culture's currency symbol, grouping and
            // decimals. The four lines are joined with CRLF into a single label text.
            string totais = "Total Cachês: " + string.Format("{0:C}", Evento.ValorSemEncargos);
            totais += "\r\nTaxa adm 20%: " + string.Format("{0:C}", Evento.TaxasAdmin);
            totais += "\r\nEncargos 6%: " + string.Format("{0:C}", Evento.EncargosFiscais);
            totais += "\r\nTotal Geral: " + string.Format("{0:C}", Evento.ValorTotal);

            // Runs on every click that passes validation. The label sits after the Processar
            // button in the scrolling body, and its text is overwritten each time.
            vStackBody.Children.Add(lblTotais);
            lblTotais.Text = totais;
            if (!botaoProsseguirExiste)
            {
                // The flag is set before the button is built. A later Processar press therefore
                // skips this block and only refreshes the totals.
                botaoProsseguirExiste = true;
                var btnProsseguir = new Button { Text = "Prosseguir", BackgroundColor = Color.FromHex("#7B4597"), TextColor = Color.AntiqueWhite, HorizontalOptions = LayoutOptions.FillAndExpand };
                btnProsseguir.Clicked += BtnProsseguir_Clicked;
                vStackFooter.Children.Add(btnProsseguir);
                // The footer joins vStackPrincipal after the scroll view, so Prosseguir sits below
                // the scrolling body rather than inside it.
                vStackPrincipal.Children.Add(vStackFooter);
            }
        }

        /// <summary>
        /// Reachable only after a successful Processar, because the Prosseguir button exists only
        /// from then on. By this point Evento already holds the staff list and totals.
        /// </summary>
        private async void BtnProsseguir_Clicked(object sender, EventArgs e)
        {
            // Salvar objeto evento para passar próximas telas
            Evento.ObservacoesAdicionais = Evento.ObservacoesAdicionais ?? "";

            // Pushes through this page's own Navigation property. It forwards the static nav,
            // along with the same Evento and Usuario objects, so the next page works on the values
            // built here.
            await Navigation.PushAsync(new ReqsBriefingPage(Evento, Usuario, nav));
        }

        /// <summary>
        /// Assembles the accordion sections in display order. Each Add call also fills its role's
        /// pickers and nests its rows into the field stacks. This method runs from MontarTela,
        /// before InicializarPickers selects items.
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
        /// Gives the role's two pickers their item lists, builds the three rows inside the role's
        /// main stack, and appends one AccordionSource that shows that stack. The other five Add
        /// methods repeat these steps with their own fields, header text and color.
        /// </summary>
        private void AddRecepcionista(List<AccordionSource> vResult)
        {
            var quantidades = new List<string>();
            // i from 0 to 20 yields 21 strings, so index 0 is "0" people and the largest choice is
            // 20.
            for (int i = 0; i < 21; i++)
            {
                quantidades.Add(i.ToString());
            }
            pcQuantidadeRecepcionista.ItemsSource = quantidades;

            stackQuantidadeRecepcionista.Children.Add(lblQuantidadeRecepcionista);
            stackQuantidadeRecepcionista.Children.Add(pcQuantidadeRecepcionista);

            // Quantidade de Turnos
            var turnos = new List<string>();
            // i from 1 to 4 yields four strings. There is no "0", so every role that has people
            // works at least one shift.
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosRecepcionista.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            stackTurnosRecepcionista.Children.Add(lblTurnosRecepcionista);
            // Picker to the right of its label. EndAndExpand pushes it to the row's far edge.
            stackTurnosRecepcionista.Children.Add(pcQtdTurnosRecepcionista);

            // Adiciona a quantidade de caches requisitados
            stackCacheRecepcionista.Children.Add(lblCachesRecepcionista);
            // The fee entry sits in the same kind of row as the pickers, so all three inputs line
            // up at the right.
            stackCacheRecepcionista.Children.Add(txtCachesRecepcionista);

            // Row order inside the section: quantity, then shifts, then fee.
            stackPrincipalRecepcionista.Children.Add(stackQuantidadeRecepcionista);
            stackPrincipalRecepcionista.Children.Add(stackTurnosRecepcionista);
            stackPrincipalRecepcionista.Children.Add(stackCacheRecepcionista);

            // The content is the field stack itself, so the accordion displays the very pickers
            // and entry that Processar later reads.
            var accRecepcionista = new AccordionSource() { HeaderText = "Recepcionista", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corRecepcionista, ContentItems = stackPrincipalRecepcionista };
            vResult.Add(accRecepcionista);
        }

        /// <summary>
        /// Same steps as AddRecepcionista, using the bilingual fields, the "Recepcionista Bilíngue"
        /// header and its own color.
        /// </summary>
        private void AddRecepcionistaBilingui(List<AccordionSource> vResult)
        {
            var quantidades = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                quantidades.Add(i.ToString());
            }
            pcQuantidadeRecepcionistaBilingui.ItemsSource = quantidades;

            stackQuantidadeRecepcionistaBilingui.Children.Add(lblQuantidadeRecepcionistaBilingui);
            stackQuantidadeRecepcionistaBilingui.Children.Add(pcQuantidadeRecepcionistaBilingui);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosRecepcionistaBilingui.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            stackTurnosRecepcionistaBilingui.Children.Add(lblTurnosRecepcionistaBilingui);
            stackTurnosRecepcionistaBilingui.Children.Add(pcQtdTurnosRecepcionistaBilingui);

            // Adiciona a quantidade de caches requisitados
            stackCacheRecepcionistaBilingui.Children.Add(lblCachesRecepcionistaBilingui);
            stackCacheRecepcionistaBilingui.Children.Add(txtCachesRecepcionistaBilingui);

            stackPrincipalRecepcionistaBilingui.Children.Add(stackQuantidadeRecepcionistaBilingui);
            stackPrincipalRecepcionistaBilingui.Children.Add(stackTurnosRecepcionistaBilingui);
            stackPrincipalRecepcionistaBilingui.Children.Add(stackCacheRecepcionistaBilingui);

            var accRecepcionistaBilingui = new AccordionSource() { HeaderText = "Recepcionista Bilíngue", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corRecepcionistaBilingui, ContentItems = stackPrincipalRecepcionistaBilingui };
            vResult.Add(accRecepcionistaBilingui);
        }

        /// <summary>
        /// Same steps for promoters.
        /// </summary>
        private void AddPromoters(List<AccordionSource> vResult)
        {
            var quantidades = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                quantidades.Add(i.ToString());
            }
            pcQuantidadePromoters.ItemsSource = quantidades;

            stackQuantidadePromoters.Children.Add(lblQuantidadePromoters);
            stackQuantidadePromoters.Children.Add(pcQuantidadePromoters);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosPromoters.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            stackTurnosPromoters.Children.Add(lblTurnosPromoters);
            stackTurnosPromoters.Children.Add(pcQtdTurnosPromoters);

            // Adiciona a quantidade de caches requisitados
            stackCachePromoters.Children.Add(lblCachesPromoters);
            stackCachePromoters.Children.Add(txtCachesPromoters);

            stackPrincipalPromoters.Children.Add(stackQuantidadePromoters);
            stackPrincipalPromoters.Children.Add(stackTurnosPromoters);
            stackPrincipalPromoters.Children.Add(stackCachePromoters);

            // The header text reuses TipoModeloEvento.PROMOTERS, the same value Processar stores
            // as Tipo for this role.
            var accPromoters = new AccordionSource() { HeaderText = TipoModeloEvento.PROMOTERS, HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corPromoters, ContentItems = stackPrincipalPromoters };
            vResult.Add(accPromoters);
        }

        /// <summary>
        /// Same steps for the Hostess section.
        /// </summary>
        private void AddHostess(List<AccordionSource> vResult)
        {
            var quantidades = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                quantidades.Add(i.ToString());
            }
            pcQuantidadeHostess.ItemsSource = quantidades;

            stackQuantidadeHostess.Children.Add(lblQuantidadeHostess);
            stackQuantidadeHostess.Children.Add(pcQuantidadeHostess);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosHostess.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            stackTurnosHostess.Children.Add(lblTurnosHostess);
            stackTurnosHostess.Children.Add(pcQtdTurnosHostess);

            // Adiciona a quantidade de caches requisitados
            stackCacheHostess.Children.Add(lblCachesHostess);
            stackCacheHostess.Children.Add(txtCachesHostess);

            stackPrincipalHostess.Children.Add(stackQuantidadeHostess);
            stackPrincipalHostess.Children.Add(stackTurnosHostess);
            stackPrincipalHostess.Children.Add(stackCacheHostess);


            var accHostess = new AccordionSource() { HeaderText = "Hostess", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corHostess, ContentItems = stackPrincipalHostess };
            vResult.Add(accHostess);
        }

        /// <summary>
        /// Same steps for the Credenciamento section.
        /// </summary>
        private void AddCredenciamento(List<AccordionSource> vResult)
        {
            var quantidades = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                quantidades.Add(i.ToString());
            }
            pcQuantidadeCredenciamento.ItemsSource = quantidades;

            stackQuantidadeCredenciamento.Children.Add(lblQuantidadeCredenciamento);
            stackQuantidadeCredenciamento.Children.Add(pcQuantidadeCredenciamento);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosCredenciamento.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            stackTurnosCredenciamento.Children.Add(lblTurnosCredenciamento);
            stackTurnosCredenciamento.Children.Add(pcQtdTurnosCredenciamento);

            // Adiciona a quantidade de caches requisitados
            stackCacheCredenciamento.Children.Add(lblCachesCredenciamento);
            stackCacheCredenciamento.Children.Add(txtCachesCredenciamento);

            stackPrincipalCredenciamento.Children.Add(stackQuantidadeCredenciamento);
            stackPrincipalCredenciamento.Children.Add(stackTurnosCredenciamento);
            stackPrincipalCredenciamento.Children.Add(stackCacheCredenciamento);

            var accCredenciamento = new AccordionSource() { HeaderText = "Credenciamento", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corCredenciamento, ContentItems = stackPrincipalCredenciamento };
            vResult.Add(accCredenciamento);
        }

        /// <summary>
        /// Same steps for the Supervisor section, the last one in the accordion.
        /// </summary>
        private void AddSupervisor(List<AccordionSource> vResult)
        {
            var quantidades = new List<string>();
            for (int i = 0; i < 21; i++)
            {
                quantidades.Add(i.ToString());
            }
            pcQuantidadeSupervisor.ItemsSource = quantidades;

            stackQuantidadeSupervisor.Children.Add(lblQuantidadeSupervisor);
            stackQuantidadeSupervisor.Children.Add(pcQuantidadeSupervisor);

            // Quantidade de Turnos
            var turnos = new List<string>();
            for (int i = 1; i < 5; i++)
            {
                turnos.Add(i.ToString());
            }
            pcQtdTurnosSupervisor.ItemsSource = turnos;

            // Adiciona a quantidade de turnos requisitados
            stackTurnosSupervisor.Children.Add(lblTurnosSupervisor);
            stackTurnosSupervisor.Children.Add(pcQtdTurnosSupervisor);

            // Adiciona a quantidade de caches requisitados
            stackCacheSupervisor.Children.Add(lblCachesSupervisor);
            stackCacheSupervisor.Children.Add(txtCachesSupervisor);

            stackPrincipalSupervisor.Children.Add(stackQuantidadeSupervisor);
            stackPrincipalSupervisor.Children.Add(stackTurnosSupervisor);
            stackPrincipalSupervisor.Children.Add(stackCacheSupervisor);


            // The last source appended, so Supervisor appears at the bottom of the accordion.
            var accSupervisor = new AccordionSource() { HeaderText = "Supervisor(a)", HeaderTextColor = Color.AntiqueWhite, HeaderBackGroundColor = corSupervisor, ContentItems = stackPrincipalSupervisor };
            vResult.Add(accSupervisor);
        }
    }
}
