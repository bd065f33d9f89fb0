/*
 * Builds a scrolling dashboard for a user in code. It shows a photo row with a circular picture,
 * the user's name, city and profile type, a measurements table and a list of experiences, plus a
 * toolbar menu when the user has a term whose TipoTermo is "0". The constructor creates the
 * layouts, and MontarTela assembles them and then loads photos, the profile (Modelo) and
 * experiences from ApiClient one after another. Each loader fills a static property that the
 * matching Montar method reads to rebuild its section. Tapping the photo opens FotosVideosPage,
 * and tapping the other areas opens ModeloPage as a modal; both send their results back through a
 * handler, after which the affected sections are rebuilt.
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
    public partial class DashboardTrabalharPage : ContentPage
    {
        #region STACK
        /// <summary>
        /// Layout tree created in the constructor and wired together in MontarTela. From top to
        /// bottom, stPrincipalV holds the photo row, the name block, the measurements title and
        /// table, the experiences title and list, and finally stTopV, which stays empty and adds 50
        /// units of space at the bottom.
        /// </summary>
        StackLayout stPrincipalV;
        StackLayout stTopV;

        /// <summary>
        /// Photo row with three columns: the left and right ones are each split into two 75-high
        /// halves, and the centre one holds the circular picture. The four halves get no children
        /// and serve only as tap targets that open the profile editor.
        /// </summary>
        StackLayout stFotoH;
        StackLayout stFotoHV1;
        StackLayout stFotoHV2;
        StackLayout stFotoHV3;
        StackLayout stFotoHVEC;
        StackLayout stFotoHVEB;
        StackLayout stFotoHVDC;
        StackLayout stFotoHVDB;

        StackLayout stDadosV;

        StackLayout stMedidaTituloH;
        StackLayout stMedidasH;
        StackLayout stMedidasEsquerdaV;
        StackLayout stMedidasDireitaV;
        StackLayout stMedidasV;

        StackLayout stExpTituloH;
        StackLayout stExpH;
        StackLayout stExpEsquerdaV;
        StackLayout stExpDireitaV;
        StackLayout stExpV;
        #endregion
        /// <summary>
        /// These four are static, so every instance of this page shares them. The constructor and
        /// each loader overwrite them, and a newly created page therefore replaces the data of any
        /// earlier one.
        /// </summary>
        public static Usuario Usuario { get; set; }
        public static List<FotoVideoDTO> Imagens { get; set; }
        public static ModeloUsuario Modelo { get; set; }
        public static List<ExperienciaModelo> Experiencias { get; set; }
        Image imgFoto2 { set; get; }
        /// <summary>
        /// Circular picture in the centre column; LoadFoto sets its source to a randomly chosen
        /// photo of the user.
        /// </summary>
        CircleImage imgFoto { set; get; }
        /// <summary>
        /// Wraps stPrincipalV so the whole dashboard scrolls when it is taller than the screen.
        /// </summary>
        ScrollView scroll;
        public DashboardTrabalharPage(Usuario usuario, bool first = false)
        {
            imgFoto2 = new Image()
            {
                HeightRequest = 180,
                WidthRequest = 150,
            };

            // A 150×150 circle with AspectFill, so a non-square photo is cropped to fill the
            // circle rather than letterboxed.
            imgFoto = new CircleImage()
            {
                BorderColor = Color.White,
                BorderThickness = 3,
                HeightRequest = 150,
                WidthRequest = 150,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center
            };

            scroll = new ScrollView();
            stPrincipalV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0)
            };

            stTopV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 50,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0)
            };

            stFotoH = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 150,
                Margin = new Thickness(5, 5, 5, 0),
                Padding = new Thickness(0),
                Spacing = 0,
            };
            // The 90 width request keeps the left column narrow next to the 150-wide picture; the
            // right column gets the same width from its two 90-wide halves.
            stFotoHV1 = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 150,
                WidthRequest = 90,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0)
            };
            stFotoHV2 = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 150,
                BackgroundColor = Color.White,
            };
            stFotoHV3 = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 150,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0)
            };
           

            // Upper and lower halves of the left column; two halves of 75 fill the column's 150
            // height.
            stFotoHVEC = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 75,
                WidthRequest = 100
            };
            stFotoHVEB = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 75,
                WidthRequest = 100
            };

            stFotoHVDC = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 75,
                WidthRequest = 90
            };
            stFotoHVDB = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 75,
                WidthRequest = 90
            };

            // Holds the name, city and profile-type labels that MontarDados rebuilds.
            stDadosV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(5, 0, 5, 5),
                BackgroundColor = Color.White
            };


            stMedidaTituloH = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                HeightRequest = 28,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(5, 0, 5, 0)
            };
            // The 200 height leaves room for the six 30-high measurement rows (6 × 30 = 180).
            stMedidasH = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                HeightRequest = 200,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(5, 0, 5, 5)
            };
            // Caption column with a fixed 150 width, so the value column to its right starts at
            // the same x for every row.
            stMedidasEsquerdaV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                WidthRequest = 150,
                HeightRequest = 200,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0)
            };
            stMedidasDireitaV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 200,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0)
            };
            stMedidasV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand
            };




            stExpTituloH = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                HeightRequest = 28,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(5, 0, 5, 0)
            };
            stExpH = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(5, 0, 5, 5)
            };
            // Column of experience labels, 250 wide and centred horizontally within the section.
            stExpEsquerdaV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                WidthRequest = 250,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            stExpDireitaV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // Vertical, so stExpDireitaV sits under the left column instead of beside it.
            stExpV = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
            };

            // MontarTela later sets Content to the scroll view, replacing any content the XAML
            // set.
            InitializeComponent();

            // Set before MontarTela runs, because every loader reads Usuario.UsuarioId.
            Usuario = usuario;

            // Keeps the navigation bar, which carries the toolbar items from MontarMenus, but
            // removes the way back from the dashboard.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, true);
            // Without Termos the layout and menus are not built. MontarTela is async void, so the
            // constructor goes on to the next step without waiting for the server loads to finish.
            if (usuario.Termos != null)
            {
                MontarTela();
                // True when at least one term has TipoTermo "0". For example, terms of types "1"
                // and "0" give true and add the five menu items, while only "1" adds none.
                MontarMenus(usuario != null && usuario.Termos != null && usuario.Termos.Where(x => x.TipoTermo == "0").Count() > 0);
            }

            // On a first visit the profile editor opens at once and the help popup is skipped
            // here; TriggerPage shows it once the editor sends the user back.
            if (first)
            {
                OpenModelo();
            }
            else
            {
                LoadHelp("Esse é o seu Painel de Controle! \r\nAqui você terá acesso ao seu perfil e ao menu.", "DashboardTrabalharPage");
            }
        }

        /// <summary>
        /// Shows a help popup at most once per key. A local database item named after the key marks
        /// it as seen, and it is saved before the popup is pushed, so later calls with the same key
        /// find it and show nothing.
        /// </summary>
        private async void LoadHelp(string _message, string nameKey)
        {
            var message = await App.Database.GetItemChaveAsync(nameKey);
            if (message == null)
            {
                await App.Database.SaveItemAsync(new TodoItem { Done = true, Name = nameKey, Notes = _message });

                BasicPopup popup = new BasicPopup(_message);

                await Navigation.PushPopupAsync(popup);
            }
        }

        #region tela
        public event EventHandler ModeloHandler;
        /// <summary>
        /// Assembles the layout tree and shows it before any data arrives, then loads photos,
        /// profile and experiences in that order and attaches the tap handlers.
        /// </summary>
        private async void MontarTela()
        {
            // imgFoto is added here and again in LoadFoto whenever photos exist; adding a view
            // already in stFotoHV2 leaves it where it is.
            stFotoHV2.Children.Add(imgFoto);
            stFotoHV1.Children.Add(stFotoHVEC);
            stFotoHV1.Children.Add(stFotoHVEB);

            stFotoHV3.Children.Add(stFotoHVDC);
            stFotoHV3.Children.Add(stFotoHVDB);

            stFotoH.Children.Add(stFotoHV1);
            stFotoH.Children.Add(stFotoHV2);
            stFotoH.Children.Add(stFotoHV3);
            #region main
            // Children are added in display order; changing this order changes the on-screen order
            // of the sections.
            stPrincipalV.Children.Add(stFotoH);
            stPrincipalV.Children.Add(stDadosV);

            var lblMedidas = new Label() { Text = "Medidas", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 20, HeightRequest = 25 };
            stMedidaTituloH.Children.Add(lblMedidas);

            stPrincipalV.Children.Add(stMedidaTituloH);

            stMedidasH.Children.Add(stMedidasEsquerdaV);
            stMedidasH.Children.Add(stMedidasDireitaV);

            stMedidasV.Children.Add(stMedidasH);
            stPrincipalV.Children.Add(stMedidasV);

            var lblExps = new Label() { Text = "Experiências", TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 20, HeightRequest = 25 };
            stExpTituloH.Children.Add(lblExps);

            stPrincipalV.Children.Add(stExpTituloH);


            stExpV.Children.Add(stExpEsquerdaV);
            stExpV.Children.Add(stExpDireitaV);

            stExpH.Children.Add(stExpV);
            stPrincipalV.Children.Add(stExpH);

            stPrincipalV.Children.Add(stTopV);

            // The page is shown with its empty sections here, before any server data is loaded.
            scroll.Content = stPrincipalV;

            Content = scroll;

            #endregion

            // Awaited so Imagens is set before the photo tap can open FotosVideosPage with it.
            await LoadFotosList();

            // The same recognizer goes on the picture and on the whole photo row, so a tap
            // anywhere in that row can open the photo gallery.
            TapGestureRecognizer imgFotoTap = new TapGestureRecognizer();
            imgFotoTap.Tapped += (s, e) =>
            {
                ClickFoto();
            };
            imgFoto.GestureRecognizers.Add(imgFotoTap);

            stFotoH.GestureRecognizers.Add(imgFotoTap);

            // Awaited first because MontarDados reads Modelo to decide whether to add the city and
            // type labels.
            await LoadModelo();

            MontarDados();

            await LoadExperiencias();

            // One recognizer instance is shared by all these views; tapping any of them opens the
            // profile editor.
            TapGestureRecognizer tapAbrirModelo = new TapGestureRecognizer();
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
        /// Opens ModeloPage as a modal for the current user. When it sends back a user object, that
        /// object replaces Usuario and TriggerPage reloads the dashboard from the server.
        /// </summary>
        private async void OpenModelo()
        {
            ModeloPage _page = new ModeloPage(Usuario, true);
            _page.ModeloHandler += (o, args) =>
            {
                try
                {
                    // The cast throws if the page sends back something other than a Usuario; the
                    // catch then returns and the dashboard stays as it was.
                    Usuario = (Usuario)o;
                    TriggerPage();
                    return null;
                }
                catch (Exception)
                {

                    return null;
                }
            };

            await Navigation.PushModalAsync(_page);
        }
        /// <summary>
        /// LoadModelo is awaited first so that MontarDados sees the new Modelo. The other loads are
        /// started without being awaited, so they run together and may finish in any order.
        /// </summary>
        private async Task TriggerPage()
        {
            await LoadModelo();
            MontarDados();
            LoadExperiencias();
            LoadFotosList();
            // Shows the help only if its key has not been stored yet, which is the case after a
            // first visit that went straight to the editor.
            LoadHelp("Esse é o seu Painel de Controle! \r\nAqui você terá acesso ao seu perfil e ao menu.", "DashboardTrabalharPage");
        }

        /// <summary>
        /// Rebuilds a two-column table: the left column holds bold captions and the right column
        /// the matching values, one 30-high row each in the same order, so each caption lines up
        /// with its value.
        /// </summary>
        private async Task MontarMedidas()
        {
            if (Usuario == null)
            {
                return;
            }

            if (Modelo == null)
            {
                return;
            }

            // Clearing first lets this run again after an edit without stacking a second set of
            // rows.
            stMedidasEsquerdaV.Children.Clear();
            stMedidasDireitaV.Children.Clear();

            var lblAltura = new Label()
            {
                Text = "Altura: ",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasEsquerdaV.Children.Add(lblAltura);
            // N2 gives two decimal places with the current culture's group and decimal separators.
            // The N0 values below are rounded to whole numbers.
            var lblAlturaValor = new Label()
            {
                Text = string.Format("{0:N2}", Modelo.Altura / 100),
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasDireitaV.Children.Add(lblAlturaValor);

            var lblBusto = new Label()
            {
                Text = "Busto: ",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasEsquerdaV.Children.Add(lblBusto);
            var lblBustoValor = new Label()
            {
                Text = string.Format("{0:N0}", Modelo.BustoTorax),
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasDireitaV.Children.Add(lblBustoValor);

            var lblCalcado = new Label()
            {
                Text = "Calçado: ",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasEsquerdaV.Children.Add(lblCalcado);
            var lblCalcadoValor = new Label()
            {
                Text = string.Format("{0:N0}", Modelo.Calcado),
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasDireitaV.Children.Add(lblCalcadoValor);

            var lblCintura = new Label()
            {
                Text = "Cintura: ",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasEsquerdaV.Children.Add(lblCintura);
            var lblCinturaValor = new Label()
            {
                Text = string.Format("{0:N0}", Modelo.Cintura),
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasDireitaV.Children.Add(lblCinturaValor);

            var lblManequim = new Label()
            {
                Text = "Manequim: ",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasEsquerdaV.Children.Add(lblManequim);
            var lblManequimValor = new Label()
            {
                Text = string.Format("{0:N0}", Modelo.Manequim),
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasDireitaV.Children.Add(lblManequimValor);

            var lblPeso = new Label()
            {
                Text = "Peso: ",
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            stMedidasEsquerdaV.Children.Add(lblPeso);
            // F1 gives one decimal place and, unlike N, no group separators.
            var lblPesoValor = new Label()
            {
                Text = string.Format("{0:F1}", Modelo.Peso),
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30,
            };
            stMedidasDireitaV.Children.Add(lblPesoValor);
        }
        /// <summary>
        /// A null reply from the server gives an empty list, so no earlier user's experiences stay.
        /// </summary>
        private async Task LoadExperiencias()
        {
            // The query object carries only UsuarioId, which selects whose experiences the server
            // returns.
            ApiClient apiClient = new ApiClient();

            Experiencias = await apiClient.GetExperiencia(new ExperienciaModelo() { UsuarioId = Usuario.UsuarioId }) ?? new List<ExperienciaModelo>();

            MontarExperiencias();
        }
        /// <summary>
        /// Rebuilds the experience column with one label per item in the form "Evento em Ano". An
        /// empty list leaves the column blank.
        /// </summary>
        private void MontarExperiencias()
        {
            stExpEsquerdaV.Children.Clear();

            foreach (ExperienciaModelo exp in Experiencias)
            {
                var lblExperiencia = new Label()
                {
                    Text = exp.Evento + " em " + exp.Ano,
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Start
                };
                stExpEsquerdaV.Children.Add(lblExperiencia);
            }
        }
        /// <summary>
        /// A null reply (no profile saved yet) clears Modelo, so no earlier user's measurements are
        /// shown.
        /// </summary>
        private async Task LoadModelo()
        {
            // The query object carries only UsuarioId, which selects whose profile the server
            // returns.
            ApiClient apiClient = new ApiClient();

            Modelo = await apiClient.GetModeloUsuario(new ModeloUsuario() { UsuarioId = Usuario.UsuarioId });

            // Rebuilds the measurements table from the Modelo just loaded.
            await MontarMedidas();
        }
        /// <summary>
        /// Clears the block first so a refresh does not duplicate it. The name is always added,
        /// while city and profile type need a loaded Modelo.
        /// </summary>
        private async void MontarDados()
        {
            stDadosV.Children.Clear();
            if (Usuario == null)
            {
                return;
            }

            // Upper-cases the first letter and appends the rest of the name unchanged. For
            // example, "joão" gives "J" + "oão" = "João".
            var lblNome = new Label()
            {
                Text = Usuario.Nome.ToLower().Substring(0, 1).ToUpper() + Usuario.Nome.Substring(1),
                FontAttributes = FontAttributes.Bold,
                FontSize = 24,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                HeightRequest = 45
            };
            stDadosV.Children.Add(lblNome);

            if (Modelo == null)
            {
                return;
            }

            var lblCidade = new Label()
            {
                Text = Modelo.Cidade,
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.Black,
                HeightRequest = 30
            };
            stDadosV.Children.Add(lblCidade);

            var lblTipoModelo = new Label()
            {
                Text = Modelo.TipoModelo.ToString(),
                FontAttributes = FontAttributes.Italic,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.Black,
                HeightRequest = 30
            };
            stDadosV.Children.Add(lblTipoModelo);
        }
        /// <summary>
        /// Replaces Imagens with the server's list, or with an empty list when the reply is null,
        /// and then updates the picture.
        /// </summary>
        private async Task LoadFotosList()
        {
            ApiClient apiClient = new ApiClient();

            List<FotoVideoDTO> _imagens = await apiClient.GetFotoVideo(new FotoVideoDTO() { UsuarioId = Usuario.UsuarioId });
            if (_imagens != null)
            {
                Imagens = _imagens;
            }
            else
            {
                Imagens = new List<FotoVideoDTO>();
            }

            LoadFoto();
        }
        /// <summary>
        /// With at least one photo, sets the picture to a random one. With none, the picture keeps
        /// whatever source it already had. Any exception is caught and ignored.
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the gallery modal with the current photo list. When it sends back a list, that
        /// list replaces Imagens and a new random photo is shown.
        /// </summary>
        private async void ClickFoto()
        {
            FotosVideosPage _page = new FotosVideosPage(Imagens, Usuario);

            _page.ModalHandler += (o, args) =>
            {
                Imagens = (List<FotoVideoDTO>)o;
                LoadFoto();

                return null;
            };
            await Navigation.PushModalAsync(_page);
        }

        /// <summary>
        /// Builds the picture source from one randomly chosen photo. A failure, such as a URL that
        /// Uri cannot parse, returns null and leaves the picture empty.
        /// </summary>
        private UriImageSource LoadImageSource()
        {
            try
            {
                var rnd = new Random();
                // Sorting by a fresh random key per item shuffles the list, so each call may pick
                // a different photo. For example, with three photos each has a one-in-three chance
                // of coming first.
                var imagens = Imagens.ToList().OrderBy(item => rnd.Next());
                var url = LoadImagenSource(imagens.FirstOrDefault());
                // Cached images are reused for five days, because TimeSpan(5, 0, 0, 0) is 5 days.
                return new UriImageSource()
                {
                    Uri = new Uri(url),
                    CachingEnabled = true,
                    CacheValidity = new TimeSpan(5, 0, 0, 0)
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Base address that each photo's pathUri is appended to.
        /// </summary>
        public static string pathURL = "http://media-server.example/server/fotos/";
        /// <summary>
        /// A null item makes it?.pathUri null, which string concatenation treats as empty, so the
        /// base address alone is returned.
        /// </summary>
        private string LoadImagenSource(FotoVideoDTO it)
        {
            return pathURL + it?.pathUri;
        }
        #endregion

        #region menus
        /// <summary>
        /// All items use the secondary (overflow) order, which on some platforms hides their icons.
        /// </summary>
        private void MontarMenus(bool Trabalhar)
        {
            // Only users flagged by the constructor get these items; otherwise the toolbar stays
            // empty.
            if (Trabalhar)
            {
                var itemAgenda = new ToolbarItem
                {
                    Text = "agenda",
                    Icon = "icAgendaOff.png",
                    Order = ToolbarItemOrder.Secondary,
                };
                var itemChecks = new ToolbarItem
                {
                    Text = "check-in &out",
                    Icon = "icCheckOff.png",
                    Order = ToolbarItemOrder.Secondary,
                };
                var itemAvisoJobs = new ToolbarItem
                {
                    Text = "avisos de job",
                    Icon = "icAvisoOff.png",
                    Order = ToolbarItemOrder.Secondary,
                };
                var itemDicasTendencias = new ToolbarItem
                {
                    Text = "dicas de tendências",
                    Icon = "icDicasTendencias.png",
                    Order = ToolbarItemOrder.Secondary,
                };
                var itemAvaliacoes = new ToolbarItem
                {
                    Text = "avaliações",
                    Icon = "icAvaliacaoOff.png",
                    Order = ToolbarItemOrder.Secondary,
                };

                // Each handler pushes its page onto the navigation stack, so the user can come
                // back to the dashboard from it.
                itemAgenda.Clicked += ItemAgenda_Clicked;
                itemChecks.Clicked += ItemChecks_Clicked;
                itemAvisoJobs.Clicked += ItemAvisoJobs_Clicked;
                itemDicasTendencias.Clicked += ItemDicasTendencias_Clicked;
                itemAvaliacoes.Clicked += ItemAvaliacoes_Clicked;

                ToolbarItems.Add(itemAgenda);
                ToolbarItems.Add(itemChecks);
                ToolbarItems.Add(itemAvisoJobs);
                ToolbarItems.Add(itemDicasTendencias);
                ToolbarItems.Add(itemAvaliacoes);
            }
        }

        private async void ItemChecks_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChecksPage());
        }

        private async void ItemAgenda_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AgendaPage(Usuario));
        }

        private async void ItemAvisoJobs_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AvisosDeJobsPage());
        }

        private async void ItemDicasTendencias_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DicasTendenciasPage());
        }

        /// <summary>
        /// The second argument of PushAsync, true, asks for an animated transition.
        /// </summary>
        private async void ItemTermos_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TermosPage(Usuario, false), true);
        }
        private async void ItemAvaliacoes_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AvaliacoesPage());
        }
        #endregion
    }
}
