/*
 * Builds a scrolling dashboard for a hiring user entirely in code: a photo row, a name block, a
 * company section and a portfolio list, plus toolbar menu items. The constructor stores the user
 * in static state, starts MontarTela, and then either opens the profile modal or shows a one-time
 * help popup. MontarTela lays out the fixed containers, then awaits the photo, profile and
 * portfolio loads in that order. Each loader stores the ApiClient reply in a static property and
 * calls the Montar method that rebuilds its own section. When the profile or photo modal reports
 * back, TriggerPage or LoadFoto redraws the page from the new data.
 */
using bellato.Component;
using bellato.Model;
using ImageCircle.Forms.Plugin.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardContratarPage : ContentPage
    {
        /// <summary>
        /// Base address that LoadImagenSource puts in front of each image's pathUri to build the
        /// photo URL.
        /// </summary>
        public static string pathURL = "http://media.example/server/fotos/";

        /// <summary>
        /// Declared on this page but never raised in this class; the page only subscribes to the
        /// handlers of the modals it opens.
        /// </summary>
        public event EventHandler ModeloHandler;

        /// <summary>
        /// The user, photos, profile and portfolio are static, so every instance of this page
        /// shares them and each new page or reload overwrites what the previous one stored.
        /// </summary>
        public static Usuario Usuario { get; set; }
        public static List<LogoVideoDTO> Imagens { get; set; }
        public static ContratanteUsuario Contratante { get; set; }
        public static List<PortifolioContratante> Portifolios { get; set; }

        /// <summary>
        /// Created with fixed sizes but never added to any layout or given a source in this class.
        /// </summary>
        private Image imgFoto2 = new Image() { HeightRequest = 180, WidthRequest = 150 };
        /// <summary>
        /// Round profile photo placed in the middle column of the photo row; LoadFoto sets its
        /// Source and a tap on it opens the photo modal.
        /// </summary>
        private CircleImage imgFoto = new CircleImage()
        {
            HeightRequest = 150,
            WidthRequest = 150,
            Aspect = Aspect.AspectFill,
            HorizontalOptions = LayoutOptions.Center,
            BorderColor = Color.White,
            BorderThickness = 3
        };
        private ScrollView scroll = new ScrollView();
        /// <summary>
        /// Root vertical stack inside the ScrollView; MontarTela adds every section to it in
        /// display order.
        /// </summary>
        private StackLayout stPrincipalV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            Padding = 0,
            Spacing = 0,
            Margin = 0
        };

        /// <summary>
        /// Empty 50-unit block that MontarTela adds last, so it sits at the bottom of the scroll
        /// content, below the portfolio.
        /// </summary>
        private StackLayout stTopV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 50,
            Padding = 0,
            Spacing = 0,
            Margin = 0
        };

        /// <summary>
        /// Photo row of three columns, left boxes, centre photo, right boxes, all 150 units high.
        /// </summary>
        private StackLayout stFotoH = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 150,
            Padding = 0,
            Spacing = 0,
            Margin = new Thickness(5, 5, 5, 0)
        };
        private StackLayout stFotoHV1 = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 150,
            WidthRequest = 90,
            BackgroundColor = Color.White,
            Padding = 0,
            Spacing = 0,
            Margin = 0
        };
        private StackLayout stFotoHV2 = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 150,
            BackgroundColor = Color.White

        };
        private StackLayout stFotoHV3 = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 150,
            BackgroundColor = Color.White,
            Padding = 0,
            Spacing = 0,
            Margin = 0
        };

        /// <summary>
        /// The four 75-unit boxes stack two per side column; they hold no content and serve only as
        /// tap targets that open the profile modal.
        /// </summary>
        private StackLayout stFotoHVEC = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 75,
            WidthRequest = 100
        };
        private StackLayout stFotoHVEB = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 75,
            WidthRequest = 100
        };
        private StackLayout stFotoHVDC = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 75,
            WidthRequest = 90,

        };
        private StackLayout stFotoHVDB = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HeightRequest = 75,
            WidthRequest = 90
        };


        /// <summary>
        /// Holds the name, start date and phone labels that MontarDados rebuilds.
        /// </summary>
        private StackLayout stDadosV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.White,
            Padding = 0,
            Spacing = 0,
            Margin = new Thickness(5, 0, 5, 5)
        };


        /// <summary>
        /// Title bar of the company section, holding the bold "Contratante" label.
        /// </summary>
        private StackLayout stMedidaTituloH = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = 28,
            VerticalOptions = LayoutOptions.StartAndExpand,
            BackgroundColor = Color.White,
            Padding = 0,
            Spacing = 0,
            Margin = new Thickness(5, 0, 5, 0)
        };

        /// <summary>
        /// Company section: a 150-wide left column of captions beside a filling right column of
        /// values, filled by MontarMedidas.
        /// </summary>
        private StackLayout stMedidasH = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = 140,
            VerticalOptions = LayoutOptions.StartAndExpand,
            BackgroundColor = Color.White,
            Padding = 0,
            Spacing = 0,
            Margin = new Thickness(5, 0, 5, 5)
        };
        private StackLayout stMedidasEsquerdaV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            WidthRequest = 150,
            HeightRequest = 200,
            Padding = 0,
            Spacing = 0,
            Margin = 0
        };
        private StackLayout stMedidasDireitaV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = 200,
            Padding = 0,
            Spacing = 0,
            Margin = 0
        };

        private StackLayout stMedidasV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            VerticalOptions = LayoutOptions.StartAndExpand
        };


        /// <summary>
        /// Title bar of the portfolio section; tapping it opens the profile modal.
        /// </summary>
        private StackLayout stExpTituloH = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = 28,
            VerticalOptions = LayoutOptions.StartAndExpand,
            BackgroundColor = Color.White,
            Padding = 0,
            Spacing = 0,
            Margin = new Thickness(5, 0, 5, 0)
        };

        private StackLayout stExpH = new StackLayout()
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand,
            BackgroundColor = Color.White,
            Padding = 0,
            Spacing = 0,
            Margin = new Thickness(5, 0, 5, 5)
        };
        /// <summary>
        /// Portfolio entries go only in this left column; MontarExperiencias never writes to
        /// stExpDireitaV, which stays empty.
        /// </summary>
        private StackLayout stExpEsquerdaV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            WidthRequest = 250,
            Padding = 0,
            Spacing = 0,
            Margin = 0,
            HorizontalOptions = LayoutOptions.CenterAndExpand
        };
        private StackLayout stExpDireitaV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        private StackLayout stExpV = new StackLayout()
        {
            Orientation = StackOrientation.Vertical
        };




        /// <summary>
        /// When first is true the profile modal opens at once and the help popup is deferred to
        /// TriggerPage, which runs after the modal has saved.
        /// </summary>
        public DashboardContratarPage(Usuario usuario, bool first = false)
        {
            InitializeComponent();


            Usuario = usuario;
            // The back button is hidden so this dashboard acts as the root of its navigation stack
            // while the toolbar stays visible.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, true);

            if (usuario.Termos != null)
            {
                // MontarTela is async void, so the constructor does not wait for it; OpenModelo or
                // LoadHelp below can run while the network loads are still pending.
                MontarTela();
                // Toolbar items are added only if the user has at least one term whose TipoTermo
                // is "1"; otherwise the page has no menu.
                MontarMenus(usuario != null && usuario.Termos != null && usuario.Termos.Where(x => x.TipoTermo == "1").Count() > 0);
            }

            if(first){
                OpenModelo();
            }else{
                LoadHelp("Esse é o seu Painel de Controle! \r\nAqui você terá acesso ao seu perfil e ao menu.", "DashboardContratarPage");
            }
        }

        /// <summary>
        /// Shows a help message once per key: the lookup finds a stored item after the first visit,
        /// so later calls do nothing.
        /// </summary>
        private async void LoadHelp(string _message, string nameKey)
        {
            var item = await App.Database.GetItemChaveAsync(nameKey);
            if (item == null)
            {
                // The marker is saved before the popup is pushed, so the message counts as seen
                // even if the user dismisses it at once.
                await App.Database.SaveItemAsync(new TodoItem()
                {
                    Done = true,
                    Name = nameKey,
                    Notes = _message
                });

                BasicPopup popup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(popup);
            }
        }
        private async void MontarTela()
        {
            // imgFoto is placed here and added again by LoadFoto on every successful photo load;
            // adding a view already in stFotoHV2 leaves it where it is.
            stFotoHV2.Children.Add(imgFoto);
            // Left and right columns each get their two tap-target boxes before the three columns
            // are placed in the photo row.
            stFotoHV1.Children.Add(stFotoHVEC);
            stFotoHV1.Children.Add(stFotoHVEB);
            stFotoHV3.Children.Add(stFotoHVDC);
            stFotoHV3.Children.Add(stFotoHVDB);

            stFotoH.Children.Add(stFotoHV1);
            stFotoH.Children.Add(stFotoHV2);
            stFotoH.Children.Add(stFotoHV3);

            // Sections are appended in display order: photo row, name block, company title and
            // body, portfolio title and body, bottom spacer.
            stPrincipalV.Children.Add(stFotoH);
            stPrincipalV.Children.Add(stDadosV);

            Label lblContratante = new Label() { Text = "Contratante", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 20, HeightRequest = 25 };
            stMedidaTituloH.Children.Add(lblContratante);
            stPrincipalV.Children.Add(stMedidaTituloH);

            // Captions and values live in separate columns, so rows line up only because every
            // label in MontarMedidas has the same HeightRequest of 30.
            stMedidasH.Children.Add(stMedidasEsquerdaV);
            stMedidasH.Children.Add(stMedidasDireitaV);

            stMedidasV.Children.Add(stMedidasH);

            stPrincipalV.Children.Add(stMedidasV);

            Label lblPortifolio = new Label() { Text = "Portifólio", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 20, HeightRequest = 25 };
            stExpTituloH.Children.Add(lblPortifolio);
            stPrincipalV.Children.Add(stExpTituloH);


            stExpV.Children.Add(stExpEsquerdaV);
            stExpV.Children.Add(stExpDireitaV);

            stExpH.Children.Add(stExpV);

            stPrincipalV.Children.Add(stExpH);

            stPrincipalV.Children.Add(stTopV);

            // The page content is set before any await, so the empty layout appears at once and
            // each section fills in as its load returns.
            scroll.Content = stPrincipalV;
            this.Content = scroll;


            // Taps are wired only after this await, so touching the photo before the image list
            // has arrived does nothing.
            await LoadFotosList();
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                ClickFoto();
            };

            // The same recognizer is attached to the photo and to the row that contains it, so a
            // tap anywhere in the row opens the photo modal.
            imgFoto.GestureRecognizers.Add(tapGestureRecognizer);
            stFotoH.GestureRecognizers.Add(tapGestureRecognizer);

            await LoadModelo();
            // MontarDados runs after LoadModelo so that Contratante is set. If Contratante is
            // still null it returns and leaves the name, start date and phone block empty until
            // TriggerPage fills it once the profile modal has saved.
            MontarDados();
            await LoadExperiencias();

            // One recognizer is shared by the side boxes, the company columns and the portfolio
            // area, so any of them opens the profile editor.
            var tapAbrirModelo = new TapGestureRecognizer();
            tapAbrirModelo.Tapped += (s, e) =>
            {
                OpenModelo();
            };

            stMedidasDireitaV.GestureRecognizers.Add(tapAbrirModelo);
            stMedidasEsquerdaV.GestureRecognizers.Add(tapAbrirModelo);
            stFotoHVDB.GestureRecognizers.Add(tapAbrirModelo);
            stFotoHVDC.GestureRecognizers.Add(tapAbrirModelo);
            stFotoHVEB.GestureRecognizers.Add(tapAbrirModelo);
            stFotoHVEC.GestureRecognizers.Add(tapAbrirModelo);
            stExpTituloH.GestureRecognizers.Add(tapAbrirModelo);
            stExpH.GestureRecognizers.Add(tapAbrirModelo);
        }

        /// <summary>
        /// Opens the profile editor as a modal; when it reports back, its sender is taken as the
        /// updated user and the page reloads.
        /// </summary>
        private async void OpenModelo()
        {
            ContratantePage Page = new ContratantePage(Usuario, true);
            Page.ModeloHandler += (o, args) =>
            {
                try
                {
                    // The try catches a failed cast of the sender to Usuario; TriggerPage is not
                    // awaited, so the handler returns as soon as TriggerPage reaches its first
                    // await.
                    Usuario = (Usuario)o;
                    TriggerPage();
                    return null;
                }
                catch (Exception ex)
                {
                    return null;
                }

            };
            await Navigation.PushModalAsync(Page, true);
        }

        private async Task TriggerPage()
        {
            // Only LoadModelo is awaited, so MontarDados runs with the saved profile; the other
            // loads run at the same time and each redraws its own section when its call returns.
            await LoadModelo();
            MontarDados();
            LoadExperiencias();
            LoadFotosList();
            // Calling LoadHelp here covers the first-run path, where the constructor opened the
            // modal instead of the help popup.
            LoadHelp("Esse é o seu Painel de Controle! \r\nAqui você terá acesso ao seu perfil e ao menu.", "DashboardContratarPage");
        }

        /// <summary>
        /// Rebuilds the company section from the static Contratante; both columns are cleared first
        /// so repeated reloads do not stack duplicate rows.
        /// </summary>
        private async void MontarMedidas()
        {
            // Returns with the old rows still shown when there is no user or profile, since the
            // clears come after these checks.
            if (Usuario == null) return;
            if (Contratante == null) return;

            stMedidasEsquerdaV.Children.Clear();
            stMedidasDireitaV.Children.Clear();

            Label lblEmpresa = new Label() { Text = "Empresa: ", FontAttributes = FontAttributes.Bold, FontSize = 14, TextColor = Color.Black, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stMedidasEsquerdaV.Children.Add(lblEmpresa);
            Label lblEmpresaValor = new Label() { Text = Contratante.Empresa, FontAttributes = FontAttributes.None, FontSize = 14, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stMedidasDireitaV.Children.Add(lblEmpresaValor);

            Label lblCargo = new Label() { Text = "Cargo: ", FontAttributes = FontAttributes.Bold, FontSize = 14, TextColor = Color.Black, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stMedidasEsquerdaV.Children.Add(lblCargo);
            Label lblCargoValor = new Label() { Text = Contratante.Cargo, FontAttributes = FontAttributes.None, FontSize = 14, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stMedidasDireitaV.Children.Add(lblCargoValor);

            Label lblTipoEmpresa = new Label() { Text = "Tipo Empresa: ", FontAttributes = FontAttributes.Bold, FontSize = 14, TextColor = Color.Black, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stMedidasEsquerdaV.Children.Add(lblTipoEmpresa);
            Label lblTipoEmpresaValor = new Label() { Text = Contratante.TipoEmpresa, FontAttributes = FontAttributes.None, FontSize = 14, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stMedidasDireitaV.Children.Add(lblTipoEmpresaValor);

            Label lblAutonomo = new Label() { Text = "Autônomo: ", FontAttributes = FontAttributes.Bold, FontSize = 14, TextColor = Color.Black, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stMedidasEsquerdaV.Children.Add(lblAutonomo);
            // The boolean is shown as text, e.g. true gives "Sim" and false gives "Não".
            Label lblAutonomoValor = new Label() { Text = Contratante.Autonomo ? "Sim" : "Não", FontAttributes = FontAttributes.None, FontSize = 14, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stMedidasDireitaV.Children.Add(lblAutonomoValor);
        }

        /// <summary>
        /// Uses the static Usuario's id, so it depends on the constructor or the profile modal
        /// having set Usuario first.
        /// </summary>
        private async Task LoadExperiencias()
        {
            ApiClient client = new ApiClient();
            // The field is static, so a null reply gives an empty list rather than keeping the
            // entries of a page shown earlier, perhaps to another user.
            Portifolios = await client.GetPortifolio(new PortifolioContratante { UsuarioId = Usuario.UsuarioId }) ?? new List<PortifolioContratante>();
            MontarExperiencias();
        }

        /// <summary>
        /// One label per portfolio entry, e.g. Evento "Feira" with Ano 2019 reads "Feira em 2019";
        /// an empty list leaves the column blank.
        /// </summary>
        private void MontarExperiencias()
        {
            stExpEsquerdaV.Children.Clear();
            foreach(var i in Portifolios){
                Label label = new Label { Text = $"{i.Evento} em {i.Ano.ToString()}", FontSize = 16, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalTextAlignment = TextAlignment.Start };
            
                stExpEsquerdaV.Children.Add(label);
            }
        }

        /// <summary>
        /// Fetches the profile for the current user and redraws the company section; MontarDados is
        /// not called here, so callers run it afterwards.
        /// </summary>
        private async Task LoadModelo()
        {
            ApiClient client = new ApiClient();
            // As with the portfolio, a null reply (no profile saved yet) clears the static
            // Contratante, so no earlier user's company is shown.
            Contratante = await client.GetContratanteUsuario(new ContratanteUsuario { UsuarioId = Usuario.UsuarioId });

            MontarMedidas();
        }

        /// <summary>
        /// Unlike MontarMedidas, this clears the block before checking for data, so a missing
        /// profile leaves the name, date and phone area empty.
        /// </summary>
        private async void MontarDados()
        {
            stDadosV.Children.Clear();
            if (Usuario == null) return;
            if (Contratante == null) return;

            // Only the first letter is forced to upper case and the rest is kept as stored, e.g.
            // "ana paula" becomes "Ana paula" and "jOAO" becomes "JOAO".
            Label lblNome = new Label() { Text = Usuario.Nome.ToLower().Substring(0, 1).ToUpper() + Usuario.Nome.Substring(1), FontAttributes = FontAttributes.Bold, FontSize = 24, TextColor = Color.Black, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center, HeightRequest = 45 };
            stDadosV.Children.Add(lblNome);
            Label lblDesde = new Label() { Text = $"Desde: {Contratante.dtcriacao}", FontAttributes = FontAttributes.None, TextColor = Color.Black, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stDadosV.Children.Add(lblDesde);
            Label lblFone = new Label() { Text = $"Fone: {Usuario.Telefone}", FontAttributes = FontAttributes.Italic, TextColor = Color.Black, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Start, HeightRequest = 30 };
            stDadosV.Children.Add(lblFone);
        }


        /// <summary>
        /// A null reply is stored as an empty list, so later code can read Imagens.Count without a
        /// null check.
        /// </summary>
        private async Task LoadFotosList()
        {
            ApiClient client = new ApiClient();
            var imagens = await client.GetLogoVideo(new LogoVideoDTO { UsuarioId = Usuario.UsuarioId });
            if (imagens != null)
                Imagens = imagens;
            else
                Imagens = new List<LogoVideoDTO>();
            LoadFoto();
        }
        /// <summary>
        /// With no images, imgFoto keeps whatever Source it already had; with images, a random one
        /// is shown each time this runs.
        /// </summary>
        private async void LoadFoto()
        {
            try
            {
                if (Imagens != null && Imagens.Count > 0)
                {
                    imgFoto.Source = LoadImageSource();
                    stFotoHV2.Children.Add(imgFoto);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Opens the photo and video editor with the current list; its ModalHandler sender is taken
        /// as the replacement list and the photo is redrawn from it.
        /// </summary>
        private async void ClickFoto()
        {
            FotosVideosContratarPage Page = new FotosVideosContratarPage(Imagens, Usuario);
            Page.ModalHandler += (o, args) =>
            {
                Imagens = (List<LogoVideoDTO>)o;
                LoadFoto();
                return null;
            };
            await Navigation.PushModalAsync(Page, true);
        }

        /// <summary>
        /// Picks one image at random by sorting a copy of the list on random keys and taking the
        /// first; with three images each has the same chance.
        /// </summary>
        private UriImageSource LoadImageSource()
        {
            try
            {
                var rnd = new Random();
                var imagens = Imagens.ToList().OrderBy(item => rnd.Next());
                var url = LoadImagenSource(imagens.FirstOrDefault());
                // The image is cached for five days, as the TimeSpan is five days with zero hours,
                // minutes and seconds.
                return new UriImageSource
                {
                    Uri = new Uri(url),
                    CachingEnabled = true,
                    CacheValidity = new TimeSpan(5, 0, 0, 0)
                };
            }
            catch (Exception ex) { return null; }
        }
        /// <summary>
        /// Joins the base path and the item's pathUri; a null item gives just the base path.
        /// </summary>
        private string LoadImagenSource(LogoVideoDTO it)
        {

            var url = pathURL + it?.pathUri;
            return url;
        }
        /// <summary>
        /// Adds six toolbar items: agenda, check-in &amp; out and briefing as primary icons, the
        /// other three in the secondary overflow menu.
        /// </summary>
        private void MontarMenus(bool Trabalhar)
        {
            if (Trabalhar)
            {
                ToolbarItem ItemAgenda = new ToolbarItem { Text = "agenda", Icon = "icAgendaOff.png", Order = ToolbarItemOrder.Primary };
                ItemAgenda.Clicked += ItemAgenda_Clicked;

                ToolbarItem ItemChecks = new ToolbarItem { Text = "check-in & out", Icon = "icCheckOff.png", Order = ToolbarItemOrder.Primary };
                ItemChecks.Clicked += ItemChecks_Clicked;

                ToolbarItem ItemAvisoJobs = new ToolbarItem { Text = "avisos de job", Icon = "icAvisoOff.png", Order = ToolbarItemOrder.Secondary };
                ItemAvisoJobs.Clicked += ItemAvisoJobs_Clicked;

                ToolbarItem ItemDicasTendencias = new ToolbarItem { Text = "dicas de tendências", Icon = "icDicasTendencias.png", Order = ToolbarItemOrder.Secondary };
                ItemDicasTendencias.Clicked += ItemDicasTendencias_Clicked;

                ToolbarItem ItemAvaliacoes = new ToolbarItem { Text = "avaliações", Icon = "icAvaliacaoOff.png", Order = ToolbarItemOrder.Secondary };
                ItemAvaliacoes.Clicked += ItemAvaliacoes_Clicked;

                ToolbarItem ItemBriefing = new ToolbarItem { Text = "briefing", Icon = "icBriefingOn.png", Order = ToolbarItemOrder.Primary };
                ItemBriefing.Clicked += ItemBriefing_Clicked;


                this.ToolbarItems.Add(ItemAgenda);
                this.ToolbarItems.Add(ItemChecks);
                this.ToolbarItems.Add(ItemAvisoJobs);
                this.ToolbarItems.Add(ItemDicasTendencias);
                this.ToolbarItems.Add(ItemAvaliacoes);
                this.ToolbarItems.Add(ItemBriefing);
            }
        }

        /// <summary>
        /// Passed to ContratarPage by the briefing item; this class never assigns it.
        /// </summary>
        public INavigation Nav { get; private set; }
        /// <summary>
        /// Each toolbar handler pushes a new page instance onto the navigation stack, so repeated
        /// clicks stack repeated pages.
        /// </summary>
        private async void ItemBriefing_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ContratarPage(Usuario, Nav), true);
        }
        private async void ItemChecks_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChecksContratantePage());
        }
        private async void ItemAgenda_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AgendaContratantePage());
        }
        private async void ItemAvisoJobs_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AvisosDeJobsContratantePage());
        }
        private async void ItemDicasTendencias_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DicasTendenciasPage());
        }
        /// <summary>
        /// Opens the terms page for the current user; MontarMenus does not attach this handler to
        /// any toolbar item.
        /// </summary>
        private async void ItemTermos_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TermosPage(Usuario, false), true);
        }
        private async void ItemAvaliacoes_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AvaliacoesContratantePage());
        }
    }
}
