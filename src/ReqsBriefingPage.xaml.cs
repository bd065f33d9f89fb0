/*
 * Builds a form that collects staff requirements for each slot of an event, then submits it as a
 * search for professionals. The constructor creates one fixed set of layouts and labels per role
 * and stores the event and user in static properties. It then calls MontarTela, which takes the
 * accordion sections from LoadObjetosAccordion. Each Add method puts one Gênero, one Etnia/Cabelo
 * and one Requisitos picker for every slot of its role into that role's column stacks. On
 * Processar, BtnProcessar_Clicked matches each ModeloEvento to its pickers by position, copies the
 * choices into the item and stops if a matched picker is empty; it then runs the search, loads
 * media for the returned users and pushes ModelosBriefingPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bellato.Component;
using bellato.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReqsBriefingPage : ContentPage
    {
        /// <summary>
        /// Page skeleton. MontarTela fills vStackPrincipal with vStackHeader, then a ScrollView
        /// that wraps vStackBody, then vStackFooter, in that order. The header and footer stay
        /// outside the scrolling area.
        /// </summary>
        StackLayout vStackPrincipal;
        StackLayout vStackBody;
        StackLayout vStackHeader;
        StackLayout vStackFooter;

        /// <summary>
        /// Header background colours for the six role sections. Each one is used by exactly one Add
        /// method, as the HeaderBackGroundColor of that role's AccordionSource.
        /// </summary>
        Color corRecepcionista;
        Color corRecepcionistaBilingui;
        Color corPromoters;
        Color corHostess;
        Color corCredenciamento;
        Color corSupervisor;

        /// <summary>
        /// Receptionist layout tree; every role below has one of the same shape. stackPrincipal is
        /// a horizontal row of three columns: gênero, etnia, requisitos. Each column is a vertical
        /// stack with its label above a horizontal row of pickers. BtnProcessar_Clicked reads the
        /// three picker rows back, so the order of their children is the slot order.
        /// </summary>
        StackLayout stackPrincipalRecepcionista;
        StackLayout stackGeneroRecepcionista;
        StackLayout stackGeneroPickersRecepcionista;
        StackLayout stackEtniaRecepcionista;
        StackLayout stackEtniaPickersRecepcionista;
        StackLayout stackRequisitosEntryRecepcionista;
        StackLayout stackRequisitoRecepcionista;
        /// <summary>
        /// Column captions for the receptionist section. The requisitos label requests 300 width,
        /// the other two 200.
        /// </summary>
        Label lblGeneroRecepcionista;
        Label lblEtniaRecepcionista;
        Label lblRequisitosRecepcionista;

        /// <summary>
        /// Same tree for bilingual receptionists. Only AddRecepcionistaBilingui fills it, and only
        /// the RECEPCIONISTABILINGUI branch of the click handler reads it.
        /// </summary>
        StackLayout stackPrincipalRecepcionistaBilingui;
        StackLayout stackGeneroRecepcionistaBilingui;
        StackLayout stackGeneroPickersRecepcionistaBilingui;
        StackLayout stackEtniaRecepcionistaBilingui;
        StackLayout stackEtniaPickersRecepcionistaBilingui;
        StackLayout stackRequisitosEntryRecepcionistaBilingui;
        StackLayout stackRequisitoRecepcionistaBilingui;
        Label lblGeneroRecepcionistaBilingui;
        Label lblEtniaRecepcionistaBilingui;
        Label lblRequisitosRecepcionistaBilingui;

        /// <summary>
        /// Promoters tree. AddPromoters fills it, and the PROMOTERS branch of the click handler
        /// reads its three picker rows.
        /// </summary>
        StackLayout stackPrincipalPromoters;
        StackLayout stackGeneroPromoters;
        StackLayout stackGeneroPickersPromoters;
        StackLayout stackEtniaPromoters;
        StackLayout stackEtniaPickersPromoters;
        StackLayout stackRequisitosEntryPromoters;
        StackLayout stackRequisitoPromoters;
        Label lblGeneroPromoters;
        Label lblEtniaPromoters;
        Label lblRequisitosPromoters;

        /// <summary>
        /// Hostess tree. AddHostess fills it, and the HOSTESS branch of the click handler reads it.
        /// </summary>
        StackLayout stackPrincipalHostess;
        StackLayout stackGeneroHostess;
        StackLayout stackGeneroPickersHostess;
        StackLayout stackEtniaHostess;
        StackLayout stackEtniaPickersHostess;
        StackLayout stackRequisitosEntryHostess;
        StackLayout stackRequisitoHostess;
        Label lblGeneroHostess;
        Label lblEtniaHostess;
        Label lblRequisitosHostess;

        /// <summary>
        /// Credenciamento tree. AddCredenciamento fills it, and the CREDENCIAMENTO branch of the
        /// click handler reads it.
        /// </summary>
        StackLayout stackPrincipalCredenciamento;
        StackLayout stackGeneroCredenciamento;
        StackLayout stackGeneroPickersCredenciamento;
        StackLayout stackEtniaCredenciamento;
        StackLayout stackEtniaPickersCredenciamento;
        StackLayout stackRequisitosEntryCredenciamento;
        StackLayout stackRequisitoCredenciamento;
        Label lblGeneroCredenciamento;
        Label lblEtniaCredenciamento;
        Label lblRequisitosCredenciamento;

        /// <summary>
        /// Supervisor tree. AddSupervisor fills it, and the SUPERVISOR branch of the click handler
        /// reads it.
        /// </summary>
        StackLayout stackPrincipalSupervisor;
        StackLayout stackGeneroSupervisor;
        StackLayout stackGeneroPickersSupervisor;
        StackLayout stackEtniaSupervisor;
        StackLayout stackEtniaPickersSupervisor;
        StackLayout stackRequisitosEntrySupervisor;
        StackLayout stackRequisitoSupervisor;
        Label lblGeneroSupervisor;
        Label lblEtniaSupervisor;
        Label lblRequisitosSupervisor;


        /// <summary>
        /// Navigation handed in by the caller. It is only passed on to ModelosBriefingPage; the
        /// push itself goes through this page's own Navigation property.
        /// </summary>
        public INavigation nav { get; private set; }
        /// <summary>
        /// Static, so all instances share the event that was assigned last. Each constructor
        /// overwrites it. The click handler writes picker choices, QtdModelos and EventoId straight
        /// into this object.
        /// </summary>
        public static EventoDTO Evento { get; set; }
        /// <summary>
        /// Also static and set by each constructor. It is passed unchanged to ModelosBriefingPage.
        /// </summary>
        public static Usuario Usuario { get; set; }
        /// <summary>
        /// Order matters here. Every role layout and label is created before MontarTela runs,
        /// because the Add methods only append into these fields and never create them. Evento must
        /// also be set before MontarTela, because LoadObjetosAccordion counts slots in
        /// Evento.ModeloEventos, and a null event or list would throw there.
        /// </summary>
        public ReqsBriefingPage(EventoDTO evento, Usuario usuario, INavigation _nav)
        {
            //Modelo obrigatorio
            vStackPrincipal = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Fill, Padding = 0, Margin = 0, Spacing = 0 };
            // CenterAndExpand centres the accordion vertically in the scroll area when its content
            // is shorter than the space available.
            vStackBody = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 0, Margin = 0, Spacing = 0 };
            // The header sits at the top with no padding and spans the full width.
            vStackHeader = new StackLayout { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 0 };
            // EndAndExpand pushes the footer, which holds Processar, to the bottom of
            // vStackPrincipal below the scroll view.
            vStackFooter = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 0 };


            // Fixed hex colours, one per role. A role keeps its colour no matter which other
            // sections are present.
            corRecepcionista = Color.FromHex("#C534FC");
            corRecepcionistaBilingui = Color.FromHex("#9F33FA");
            corPromoters = Color.FromHex("#8933FE");
            corHostess = Color.FromHex("#31A3FC");
            corCredenciamento = Color.FromHex("#91C8DE");
            corSupervisor = Color.FromHex("#8CCDDA");

            //Recepcionista
            stackPrincipalRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            // The gênero and etnia columns are vertical: the label goes on top, then the
            // horizontal picker row that AddRecepcionista appends after its loop.
            stackGeneroRecepcionista = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackGeneroPickersRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaRecepcionista = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaPickersRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Holds the Requisitos pickers. Unlike the other two columns, its label is added to
            // stackRequisitoRecepcionista, which then wraps this row.
            stackRequisitosEntryRecepcionista = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitoRecepcionista = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            // White 12-point captions, created once here and added to their columns only if the
            // role has at least one slot.
            lblGeneroRecepcionista = new Label { Text = "Gênero", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblEtniaRecepcionista = new Label { Text = "Etnia/Cabelo", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblRequisitosRecepcionista = new Label { Text = "Requisitos", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand };

            //Recepcionista Bilingue
            stackPrincipalRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Same shapes as the receptionist stacks. Horizontal rows hold pickers side by side,
            // and vertical stacks hold label and row.
            stackGeneroRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackGeneroPickersRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaPickersRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitosEntryRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitoRecepcionistaBilingui = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblGeneroRecepcionistaBilingui = new Label { Text = "Gênero", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblEtniaRecepcionistaBilingui = new Label { Text = "Etnia/Cabelo", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblRequisitosRecepcionistaBilingui = new Label { Text = "Requisitos", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand };

            //Promoters
            stackPrincipalPromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Promoters stacks, built with the same orientation and options as the other roles.
            stackGeneroPromoters = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackGeneroPickersPromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaPromoters = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaPickersPromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitosEntryPromoters = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitoPromoters = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblGeneroPromoters = new Label { Text = "Gênero", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblEtniaPromoters = new Label { Text = "Etnia/Cabelo", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblRequisitosPromoters = new Label { Text = "Requisitos", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand };


            //Hostess
            stackPrincipalHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Hostess stacks, with the same orientation pattern.
            stackGeneroHostess = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackGeneroPickersHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaHostess = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaPickersHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitosEntryHostess = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitoHostess = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblGeneroHostess = new Label { Text = "Gênero", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblEtniaHostess = new Label { Text = "Etnia/Cabelo", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblRequisitosHostess = new Label { Text = "Requisitos", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand };


            //Credenciamento
            stackPrincipalCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Credenciamento stacks, with the same orientation pattern.
            stackGeneroCredenciamento = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackGeneroPickersCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaCredenciamento = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaPickersCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitosEntryCredenciamento = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitoCredenciamento = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblGeneroCredenciamento = new Label { Text = "Gênero", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblEtniaCredenciamento = new Label { Text = "Etnia/Cabelo", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblRequisitosCredenciamento = new Label { Text = "Requisitos", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand };


            //Supervisor
            stackPrincipalSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            // Supervisor stacks, with the same orientation pattern.
            stackGeneroSupervisor = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackGeneroPickersSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaSupervisor = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackEtniaPickersSupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitosEntrySupervisor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            stackRequisitoSupervisor = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            lblGeneroSupervisor = new Label { Text = "Gênero", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblEtniaSupervisor = new Label { Text = "Etnia/Cabelo", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 200, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblRequisitosSupervisor = new Label { Text = "Requisitos", FontSize = 12, HorizontalOptions = LayoutOptions.Start, TextColor = Color.White, WidthRequest = 300, VerticalOptions = LayoutOptions.CenterAndExpand };


            // InitializeComponent runs before MontarTela. MontarTela later assigns Content, which
            // replaces any content set by this call.
            InitializeComponent();
            // Hides the navigation bar for this page only.
            NavigationPage.SetHasNavigationBar(this, false);
            // Stored for forwarding; see the nav property.
            nav = _nav;

            // These are static assignments, so a page constructed later also changes what this
            // instance reads when Processar is tapped.
            Evento = evento;
            Usuario = usuario;
            // Builds the whole visual tree once. Running it again would append a second set of
            // pickers to the same role stacks, so picker positions would stop matching slot ids.
            MontarTela();
        }

        void MontarTela()
        {
            // Each role with at least one slot in the event becomes one accordion section, in the
            // order that LoadObjetosAccordion adds them. FirstExpanded opens the first section that
            // is present, which is not always the receptionist one.
            var accTipos = new Accordion
            {
                FirstExpanded = true,
                DataSource = LoadObjetosAccordion()
            };

            // Called after LoadObjetosAccordion has supplied DataSource in the initializer, so all
            // present role sections exist when binding runs.
            accTipos.DataBind();

            // Only the body scrolls. Many slots in one role widen the picker rows, and many roles
            // lengthen the accordion, all inside this view.
            var scrlMid = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Margin = 0
            };

            // The submit button. Its handler validates every matched picker before any network
            // call is made.
            var btnProcessar = new Button
            {
                Text = "Processar"
            };

            btnProcessar.BackgroundColor = Color.FromHex("#7B4597");
            btnProcessar.TextColor = Color.AntiqueWhite;
            btnProcessar.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Wires the two-phase handler: validate and copy picker values first, then search.
            btnProcessar.Clicked += BtnProcessar_Clicked;

            // accBar goes into the header, above the scrollable accordion.
            vStackHeader.Children.Add(accBar);

            // The header is the first child of the page stack.
            vStackPrincipal.Children.Add(vStackHeader);

            // The accordion is the only child of the body stack.
            vStackBody.Children.Add(accTipos);

            // The body is wrapped by the ScrollView, not added to vStackPrincipal directly.
            scrlMid.Content = vStackBody;

            // The scroll view becomes the second child of the page stack, after the header.
            vStackPrincipal.Children.Add(scrlMid);

            //Vamos add a Página o StackHeader + StackBody + StackFooter
            Content = vStackPrincipal;
            // Content is the same object as vStackPrincipal, so this margin applies to that stack.
            Content.Margin = 0;

            // This background sits on vStackPrincipal and shows behind the header, body and
            // footer.
            Content.BackgroundColor = Color.FromHex("#292929");

            // The footer is filled after Content is assigned. Content refers to vStackPrincipal,
            // so the footer still shows, as its last child.
            vStackFooter.Children.Add(btnProcessar);

            vStackPrincipal.Children.Add(vStackFooter);
        }

        /// <summary>
        /// Runs in two phases. First it walks every slot, validates its matched pickers and copies
        /// their values into the slot, returning at the first empty one. Only after all slots pass
        /// does it disable the button and call the API. Validation writes into the shared Evento as
        /// it goes, so a failed run leaves values on the slots checked before the failure.
        /// </summary>
        async void BtnProcessar_Clicked(object sender, EventArgs e)
        {
            // row is the 1-based position of a picker within one role's picker row. It is reset
            // before each of the three scans.
            int row = 0;
            // Each item is checked against its own role's stacks only. The role tests below are
            // separate ifs, and an item whose Tipo matches none of them is skipped.
            foreach (ModeloEvento item in Evento.ModeloEventos)
            {
                // Credenciamento slots read the three credenciamento picker rows.
                if (item.Tipo == TipoModeloEvento.CREDENCIAMENTO)
                {
                    row = 0;
                    // Walks every child and counts its position, even after the matching picker
                    // has been found.
                    foreach (View view in stackGeneroPickersCredenciamento.Children)
                    {
                        row++;
                        // A slot is bound to the picker whose 1-based position equals its
                        // ModeloEventoId. For example, an item with ModeloEventoId 2 reads the
                        // second picker in each credenciamento row. An item whose id is 0 or
                        // larger than the role's picker count matches nothing here, and is neither
                        // checked nor filled.
                        if (item.ModeloEventoId == row)
                        {
                            // SelectedIndex is -1 until the user picks something. The first empty
                            // matched picker ends the handler with an alert while the button is
                            // still enabled.
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var picker = (Picker)view;
                            // Gênero stores the text of the chosen item. Etnia and Requisito below
                            // store the chosen index as a string instead.
                            item.Genero = picker.SelectedItem.ToString();
                        }

                    }

                    row = 0;
                    foreach (View view in stackEtniaPickersCredenciamento.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            // The index is kept, not the text: picking the third entry stores "2"
                            // in item.Etnia.
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            item.Etnia = pIndex;
                        }

                    }
                    row = 0;
                    // Every child of this row is a Picker added by AddCredenciamento, so the cast
                    // holds for each of them.
                    foreach (View view in stackRequisitosEntryCredenciamento.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            // Requisitos is required as well. A slot without it fails validation
                            // just like an empty gênero or etnia.
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Stored as an index string, the same way as Etnia. The list behind it
                            // comes from CorPele(true) in the Add method.
                            item.Requisito = pIndex;
                        }

                    }
                }

                // Hostess slots go through the same three scans, over the hostess rows, with the
                // same id-to-position rule.
                if (item.Tipo == TipoModeloEvento.HOSTESS)
                {
                    row = 0;
                    foreach (View view in stackGeneroPickersHostess.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var picker = (Picker)view;
                            // Gênero text for the hostess slot.
                            item.Genero = picker.SelectedItem.ToString();
                        }

                    }

                    row = 0;
                    foreach (View view in stackEtniaPickersHostess.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Etnia index for the hostess slot; for example, the first entry gives
                            // "0".
                            item.Etnia = pIndex;
                        }

                    }
                    row = 0;
                    foreach (View view in stackRequisitosEntryHostess.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Requisito index for the hostess slot.
                            item.Requisito = pIndex;
                        }

                    }
                }

                // Promoters slots are scanned the same way over the promoters rows.
                if (item.Tipo == TipoModeloEvento.PROMOTERS)
                {
                    row = 0;
                    foreach (View view in stackGeneroPickersPromoters.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var picker = (Picker)view;
                            // Gênero text for the promoter slot.
                            item.Genero = picker.SelectedItem.ToString();
                        }

                    }

                    row = 0;
                    foreach (View view in stackEtniaPickersPromoters.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Etnia index string for the promoter slot.
                            item.Etnia = pIndex;
                        }

                    }
                    row = 0;
                    foreach (View view in stackRequisitosEntryPromoters.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Requisito index string for the promoter slot.
                            item.Requisito = pIndex;
                        }

                    }
                }

                // Receptionist slots are scanned over the receptionist rows. Only items tagged
                // RECEPCIONISTA count here, not the bilingual ones.
                if (item.Tipo == TipoModeloEvento.RECEPCIONISTA)
                {
                    row = 0;
                    foreach (View view in stackGeneroPickersRecepcionista.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }

                            var picker = (Picker)view;
                            // Gênero text for the receptionist slot.
                            item.Genero = picker.SelectedItem.ToString();
                        }

                    }

                    row = 0;
                    foreach (View view in stackEtniaPickersRecepcionista.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Etnia index string for the receptionist slot.
                            item.Etnia = pIndex;
                        }

                    }
                    row = 0;
                    foreach (View view in stackRequisitosEntryRecepcionista.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Requisito index string for the receptionist slot.
                            item.Requisito = pIndex;
                        }

                    }
                }


                // Bilingual receptionist slots use their own rows. Positions restart at 1 here,
                // separate from the plain receptionist pickers.
                if (item.Tipo == TipoModeloEvento.RECEPCIONISTABILINGUI)
                {
                    row = 0;
                    foreach (View view in stackGeneroPickersRecepcionistaBilingui.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var picker = (Picker)view;
                            // Gênero text for the bilingual slot.
                            item.Genero = picker.SelectedItem.ToString();
                        }

                    }

                    row = 0;
                    foreach (View view in stackEtniaPickersRecepcionistaBilingui.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Etnia index string for the bilingual slot.
                            item.Etnia = pIndex;
                        }

                    }
                    row = 0;
                    foreach (View view in stackRequisitosEntryRecepcionistaBilingui.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Requisito index string for the bilingual slot.
                            item.Requisito = pIndex;
                        }

                    }
                }

                // Supervisor slots go through the last of the six role branches.
                if (item.Tipo == TipoModeloEvento.SUPERVISOR)
                {
                    row = 0;
                    foreach (View view in stackGeneroPickersSupervisor.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var picker = (Picker)view;
                            // Gênero text for the supervisor slot.
                            item.Genero = picker.SelectedItem.ToString();
                        }

                    }

                    row = 0;
                    foreach (View view in stackEtniaPickersSupervisor.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Etnia index string for the supervisor slot.
                            item.Etnia = pIndex;
                        }

                    }
                    row = 0;
                    foreach (View view in stackRequisitosEntrySupervisor.Children)
                    {
                        row++;
                        if (item.ModeloEventoId == row)
                        {
                            if (((Picker)view).SelectedIndex < 0)
                            {
                                await DisplayAlert("bellato", "Preencher todos os requisitos!", "Ok");
                                return;
                            }
                            var pIndex = ((Picker)view).SelectedIndex.ToString();
                            // Requisito index string for the supervisor slot.
                            item.Requisito = pIndex;
                        }

                    }
                }
            }


            // The button is disabled only after validation passes, so a rejected form leaves it
            // usable. sender is the Processar button wired up in MontarTela.
            Button btn = sender as Button;
            btn.IsEnabled = false;


            try
            {
                // QtdModelos is set to the total slot count across all roles. With 2 hostess and 1
                // supervisor slots, for example, it becomes 3.
                Evento.QtdModelos = Evento.ModeloEventos.Count;
                // A new client is created on each tap.
                var api = new ApiClient();
                // .Result waits for the search to finish before the code continues. Anything it
                // throws lands in the catch below.
                var result = api.PesquisarProfissionais(Evento).Result;
                // An empty Modelos list means no professional matched. That case and the catch are
                // the only paths that enable the button again.
                if (result.Modelos.Count > 0)
                {
                    // Collects the ids of the returned professionals for the media request.
                    var vIdUsers = ListarIdUsuarios(result);
                    // Loads photos and videos for those ids before the next page opens.
                    var vlstFotoVideos = await api.ListFotoVideo(vIdUsers);

                    // The event id from the search response is copied into the shared Evento
                    // before the event is passed on.
                    Evento.EventoId = result.Evento.EventoId;

                    // On success the button stays disabled. The new page gets the updated event,
                    // the matched professionals, their media, the user and the navigation object
                    // from the constructor.
                    await Navigation.PushAsync(new ModelosBriefingPage(Evento, result.Modelos, vlstFotoVideos, Usuario, nav));
                }
                else
                {
                    // Re-enabled before the alert so the user can change the choices and search
                    // again.
                    btn.IsEnabled = true;
                    await DisplayAlert("bellato", "Não encontramos profissionais que atendam suas necessidades.", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Any failure from the search, the media call or the push re-enables the button.
                // The alert then appends the exception message to the fixed text.
                btn.IsEnabled = true;

                await DisplayAlert("bellato", "Falha ao efetuar pesquisa das modelos, " + ex.Message, "Ok");
            }


        }

        /// <summary>
        /// Turns each UsuarioId into a string, keeping the order of result.Modelos. An empty
        /// Modelos gives an empty list.
        /// </summary>
        static List<string> ListarIdUsuarios(PesquisarModeloResponse result)
        {
            List<string> vIdUsers = new List<string>();

            foreach (ModeloUsuario item in result.Modelos)
            {
                vIdUsers.Add(item.UsuarioId.ToString());
            }

            return vIdUsers;
        }

        /// <summary>
        /// The calls below fix the section order: recepcionista, bilingue, promoters, hostess,
        /// credenciamento, supervisor. Roles with no slots are skipped, so the list holds zero to
        /// six sections. Each Add method appends into its role's fields, so this is meant to run
        /// once per page.
        /// </summary>
        public List<AccordionSource> LoadObjetosAccordion()
        {
            List<AccordionSource> vResult = new List<AccordionSource>();

            AddRecepcionista(vResult);

            AddRecepcionistaBilingui(vResult);

            AddPromoters(vResult);

            AddHostess(vResult);

            AddCredenciamento(vResult);

            AddSupervisor(vResult);

            return vResult;
        }

        /// <summary>
        /// Builds the receptionist section when the event has at least one RECEPCIONISTA slot.
        /// Otherwise it adds nothing, its stacks stay empty, and the click handler finds no pickers
        /// for that role.
        /// </summary>
        void AddRecepcionista(List<AccordionSource> vResult)
        {
            if (Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.RECEPCIONISTA).Count() > 0)
            {
                // The labels go in first so they sit above the picker rows that are appended after
                // the loop.
                stackGeneroRecepcionista.Children.Add(lblGeneroRecepcionista);
                stackEtniaRecepcionista.Children.Add(lblEtniaRecepcionista);

                // Adds one picker of each kind per slot. With three RECEPCIONISTA slots the loop
                // runs three times, leaving three pickers in each row; the second picker in each
                // row then serves the slot whose ModeloEventoId is 2. The Where/Count is evaluated
                // again on every pass.
                for (int i = 0; i < Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.RECEPCIONISTA).Count(); i++)
                {
                    // Each picker gets its own ItemsSource from a new helper call, and no picker
                    // is preselected, so SelectedIndex starts at -1.
                    stackGeneroPickersRecepcionista.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Gênero", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.Genero() });
                    stackEtniaPickersRecepcionista.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Etnia/Cabelo", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorCabelo() });
                    // Despite the variable name, this is the Requisitos picker. Its items come
                    // from CorPele(true), and it feeds item.Requisito in the click handler.
                    var pickerEtnia = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Requisitos", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorPele(true) };
                    stackRequisitosEntryRecepcionista.Children.Add(pickerEtnia);
                }

                // The picker rows are added under the labels, so each column reads label first,
                // then pickers.
                stackGeneroRecepcionista.Children.Add(stackGeneroPickersRecepcionista);
                stackEtniaRecepcionista.Children.Add(stackEtniaPickersRecepcionista);

                // The requisitos column gets its label and row only here, inside the same branch.
                stackRequisitoRecepcionista.Children.Add(lblRequisitosRecepcionista);
                stackRequisitoRecepcionista.Children.Add(stackRequisitosEntryRecepcionista);

                // Column order in the row is gênero, etnia, requisitos.
                stackPrincipalRecepcionista.Children.Add(stackGeneroRecepcionista);
                stackPrincipalRecepcionista.Children.Add(stackEtniaRecepcionista);
                stackPrincipalRecepcionista.Children.Add(stackRequisitoRecepcionista);

                // The header text is the role constant itself, and the content is the row built
                // above.
                var acc = new AccordionSource
                {
                    HeaderText = TipoModeloEvento.RECEPCIONISTA,
                    HeaderTextColor = Color.AntiqueWhite,
                    HeaderBackGroundColor = corRecepcionista,
                    ContentItems = stackPrincipalRecepcionista,
                };

                // Appended after any earlier sections; receptionist is always first when present.
                vResult.Add(acc);
            }
        }

        /// <summary>
        /// Follows the same steps as AddRecepcionista for RECEPCIONISTABILINGUI slots, using the
        /// bilingual fields and header colour.
        /// </summary>
        void AddRecepcionistaBilingui(List<AccordionSource> vResult)
        {
            if (Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.RECEPCIONISTABILINGUI).Count() > 0)
            {
                stackGeneroRecepcionistaBilingui.Children.Add(lblGeneroRecepcionistaBilingui);
                stackEtniaRecepcionistaBilingui.Children.Add(lblEtniaRecepcionistaBilingui);

                // One pass per bilingual slot. For example, two slots give two pickers per row.
                for (int i = 0; i < Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.RECEPCIONISTABILINGUI).Count(); i++)
                {
                    stackGeneroPickersRecepcionistaBilingui.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Gênero", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.Genero() });
                    stackEtniaPickersRecepcionistaBilingui.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Etnia/Cabelo", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorCabelo() });
                    // The Requisitos picker for this slot, with items from CorPele(true).
                    var pickerEtnia = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Requisitos", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorPele(true) };
                    stackRequisitosEntryRecepcionistaBilingui.Children.Add(pickerEtnia);
                }

                // The picker rows go under their labels after the loop.
                stackGeneroRecepcionistaBilingui.Children.Add(stackGeneroPickersRecepcionistaBilingui);
                stackEtniaRecepcionistaBilingui.Children.Add(stackEtniaPickersRecepcionistaBilingui);

                stackRequisitoRecepcionistaBilingui.Children.Add(lblRequisitosRecepcionistaBilingui);
                stackRequisitoRecepcionistaBilingui.Children.Add(stackRequisitosEntryRecepcionistaBilingui);

                stackPrincipalRecepcionistaBilingui.Children.Add(stackGeneroRecepcionistaBilingui);
                stackPrincipalRecepcionistaBilingui.Children.Add(stackEtniaRecepcionistaBilingui);
                stackPrincipalRecepcionistaBilingui.Children.Add(stackRequisitoRecepcionistaBilingui);

                // The header shows the RECEPCIONISTABILINGUI constant on the bilingual colour.
                var acc = new AccordionSource
                {
                    HeaderText = TipoModeloEvento.RECEPCIONISTABILINGUI,
                    HeaderTextColor = Color.AntiqueWhite,
                    HeaderBackGroundColor = corRecepcionistaBilingui,
                    ContentItems = stackPrincipalRecepcionistaBilingui,
                };

                vResult.Add(acc);
            }
        }

        /// <summary>
        /// Same construction for PROMOTERS slots. This section comes after the receptionist ones
        /// when they are present.
        /// </summary>
        void AddPromoters(List<AccordionSource> vResult)
        {
            if (Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.PROMOTERS).Count() > 0)
            {
                stackGeneroPromoters.Children.Add(lblGeneroPromoters);
                stackEtniaPromoters.Children.Add(lblEtniaPromoters);

                // One pass per promoter slot. A single slot gives one picker in each row.
                for (int i = 0; i < Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.PROMOTERS).Count(); i++)
                {
                    stackGeneroPickersPromoters.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Gênero", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.Genero() });
                    stackEtniaPickersPromoters.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Etnia/Cabelo", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorCabelo() });
                    // The Requisitos picker for this promoter slot.
                    var pickerEtnia = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Requisitos", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorPele(true) };
                    stackRequisitosEntryPromoters.Children.Add(pickerEtnia);
                }

                stackGeneroPromoters.Children.Add(stackGeneroPickersPromoters);
                stackEtniaPromoters.Children.Add(stackEtniaPickersPromoters);

                stackRequisitoPromoters.Children.Add(lblRequisitosPromoters);
                stackRequisitoPromoters.Children.Add(stackRequisitosEntryPromoters);

                stackPrincipalPromoters.Children.Add(stackGeneroPromoters);
                stackPrincipalPromoters.Children.Add(stackEtniaPromoters);
                stackPrincipalPromoters.Children.Add(stackRequisitoPromoters);

                // The header shows the PROMOTERS constant on the promoters colour.
                var acc = new AccordionSource
                {
                    HeaderText = TipoModeloEvento.PROMOTERS,
                    HeaderTextColor = Color.AntiqueWhite,
                    HeaderBackGroundColor = corPromoters,
                    ContentItems = stackPrincipalPromoters,
                };

                vResult.Add(acc);
            }
        }

        /// <summary>
        /// Same construction for HOSTESS slots. It is skipped completely when the event has none.
        /// </summary>
        void AddHostess(List<AccordionSource> vResult)
        {

            if (Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.HOSTESS).Count() > 0)
            {
                stackGeneroHostess.Children.Add(lblGeneroHostess);
                stackEtniaHostess.Children.Add(lblEtniaHostess);

                // One pass per hostess slot.
                for (int i = 0; i < Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.HOSTESS).Count(); i++)
                {
                    stackGeneroPickersHostess.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Gênero", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.Genero() });
                    stackEtniaPickersHostess.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Etnia/Cabelo", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorCabelo() });
                    // The Requisitos picker for this hostess slot.
                    var pickerEtnia = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Requisitos", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorPele(true) };
                    stackRequisitosEntryHostess.Children.Add(pickerEtnia);
                }

                stackGeneroHostess.Children.Add(stackGeneroPickersHostess);
                stackEtniaHostess.Children.Add(stackEtniaPickersHostess);

                stackRequisitoHostess.Children.Add(lblRequisitosHostess);
                stackRequisitoHostess.Children.Add(stackRequisitosEntryHostess);

                stackPrincipalHostess.Children.Add(stackGeneroHostess);
                stackPrincipalHostess.Children.Add(stackEtniaHostess);
                stackPrincipalHostess.Children.Add(stackRequisitoHostess);

                // The header shows the HOSTESS constant on the hostess colour.
                var acc = new AccordionSource
                {
                    HeaderText = TipoModeloEvento.HOSTESS,
                    HeaderTextColor = Color.AntiqueWhite,
                    HeaderBackGroundColor = corHostess,
                    ContentItems = stackPrincipalHostess,
                };

                vResult.Add(acc);
            }
        }

        /// <summary>
        /// Same construction for CREDENCIAMENTO slots. It comes fifth in the section order.
        /// </summary>
        void AddCredenciamento(List<AccordionSource> vResult)
        {
            if (Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.CREDENCIAMENTO).Count() > 0)
            {
                stackGeneroCredenciamento.Children.Add(lblGeneroCredenciamento);
                stackEtniaCredenciamento.Children.Add(lblEtniaCredenciamento);

                // One pass per credenciamento slot.
                for (int i = 0; i < Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.CREDENCIAMENTO).Count(); i++)
                {
                    stackGeneroPickersCredenciamento.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Gênero", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.Genero() });
                    stackEtniaPickersCredenciamento.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Etnia/Cabelo", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorCabelo() });
                    // The Requisitos picker for this credenciamento slot, with items from
                    // CorPele(true).
                    var pickerEtnia = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Requisitos", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorPele(true) };
                    stackRequisitosEntryCredenciamento.Children.Add(pickerEtnia);
                }

                stackGeneroCredenciamento.Children.Add(stackGeneroPickersCredenciamento);
                stackEtniaCredenciamento.Children.Add(stackEtniaPickersCredenciamento);

                stackRequisitoCredenciamento.Children.Add(lblRequisitosCredenciamento);
                stackRequisitoCredenciamento.Children.Add(stackRequisitosEntryCredenciamento);

                stackPrincipalCredenciamento.Children.Add(stackGeneroCredenciamento);
                stackPrincipalCredenciamento.Children.Add(stackEtniaCredenciamento);
                stackPrincipalCredenciamento.Children.Add(stackRequisitoCredenciamento);

                // The header shows the CREDENCIAMENTO constant on the credenciamento colour.
                var acc = new AccordionSource
                {
                    HeaderText = TipoModeloEvento.CREDENCIAMENTO,
                    HeaderTextColor = Color.AntiqueWhite,
                    HeaderBackGroundColor = corCredenciamento,
                    ContentItems = stackPrincipalCredenciamento,
                };

                vResult.Add(acc);
            }
        }

        /// <summary>
        /// Same layout for SUPERVISOR slots. It is the last section added, so when it is the only
        /// role present, FirstExpanded opens it.
        /// </summary>
        void AddSupervisor(List<AccordionSource> vResult)
        {
           // Only SUPERVISOR slots are counted. The section exists only when at least one of them
           // is present.
           if (Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.SUPERVISOR).Count() > 0)
            {
                stackGeneroSupervisor.Children.Add(lblGeneroSupervisor);
                stackEtniaSupervisor.Children.Add(lblEtniaSupervisor);

                // One pass per supervisor slot; each pass adds three pickers, one to each row.
                for (int i = 0; i < Evento.ModeloEventos.Where(x => x.Tipo == TipoModeloEvento.SUPERVISOR).Count(); i++)
                {
                    stackGeneroPickersSupervisor.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Gênero", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.Genero() });
                    stackEtniaPickersSupervisor.Children.Add(new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Etnia/Cabelo", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorCabelo() });
                    // The Requisitos picker for this supervisor slot.
                    var pickerEtnia = new Picker { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 120, TextColor = Color.White, Title = "Requisitos", BackgroundColor = Color.Gray, ItemsSource = Helper.PickersData.CorPele(true) };
                    stackRequisitosEntrySupervisor.Children.Add(pickerEtnia);
                }

                // The picker rows go under their labels, matching the other roles.
                stackGeneroSupervisor.Children.Add(stackGeneroPickersSupervisor);
                stackEtniaSupervisor.Children.Add(stackEtniaPickersSupervisor);

                stackRequisitoSupervisor.Children.Add(lblRequisitosSupervisor);
                stackRequisitoSupervisor.Children.Add(stackRequisitosEntrySupervisor);

                stackPrincipalSupervisor.Children.Add(stackGeneroSupervisor);
                stackPrincipalSupervisor.Children.Add(stackEtniaSupervisor);
                stackPrincipalSupervisor.Children.Add(stackRequisitoSupervisor);

                // The header shows the SUPERVISOR constant on the supervisor colour.
                var acc = new AccordionSource
                {
                    HeaderText = TipoModeloEvento.SUPERVISOR,
                    HeaderTextColor = Color.AntiqueWhite,
                    HeaderBackGroundColor = corSupervisor,
                    ContentItems = stackPrincipalSupervisor,
                };

                // Appended last, after every other role that is present.
                vResult.Add(acc);
            }
        }
    }


}
