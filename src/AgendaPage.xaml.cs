/*
 * Builds the user's agenda screen in code. The constructor creates four stack layouts, stores the
 * user and starts a one-time help popup. It then assembles the header, scrollable body and footer,
 * fetches the user's agenda entries, and renders one row per entry plus a back button. The layouts
 * are fields so that LoadObjetos and the list overload of LoadObjetosItens fill the same
 * instances, and they must exist before either runs. The parameterless LoadObjetosItens turns the
 * API result into AgendaDTO objects and hands them to the list overload.
 */
using System;
using System.Collections.Generic;
using bellato.Component;
using bellato.Helper;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage : ContentPage
    {
        /// <summary>
        /// Static, so the user passed to the most recent AgendaPage constructor is shared by every
        /// instance; LoadObjetosItens reads its UsuarioId.
        /// </summary>
        public static Usuario Usuario { get; set; }

        StackLayout stPrincipal;
        StackLayout stCabecalho;
        ScrollView scrollCorpo;
        StackLayout stCorpo;
        StackLayout stRodape;

        public AgendaPage(Usuario usuario)
        {
            // The layouts are built before InitializeComponent, and LoadObjetos later puts
            // stPrincipal in as the page Content.
            stPrincipal = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Margin = new Thickness(5, 10, 5, 10),
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            // Header strip of fixed height 50 that receives the title label in LoadObjetos.
            stCabecalho = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Margin = new Thickness(2, 2, 2, 2),
                Spacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("292929")
            };

            // The body layout sits inside scrollCorpo, so a long list of entries scrolls while the
            // header and footer, which are siblings of the scroll view, stay in place.
            scrollCorpo = new ScrollView();
            stCorpo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Margin = new Thickness(2, 2, 2, 2),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("292929")
            };


            // The footer receives the Voltar button only when the list overload of
            // LoadObjetosItens runs.
            stRodape = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Margin = new Thickness(2, 2, 2, 2),
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("292929")
            };

            InitializeComponent();
            // Must be set before LoadObjetosItens, which reads Usuario.UsuarioId.
            Usuario = usuario;
            // LoadHelp is async void and is not awaited, so layout building continues while the
            // database lookup is still pending.
            this.LoadHelp("Confira aqui a lista de seus eventos fechados.", "AgendaPage");
            // Builds the skeleton first, so stCorpo and stRodape are already part of the page
            // Content when rows and the button are added.
            LoadObjetos();

            LoadObjetosItens();
        }

        void LoadObjetosItens()
        {
            var api = new ApiClient();
            // .Result waits for the API task here, so the constructor does not return until the
            // agenda has been fetched.
            var agenda = api.GetAgenda(Usuario.UsuarioId).Result;
            List<AgendaDTO> dataagenda = new List<AgendaDTO>();
            // When the API yields null, the list overload is skipped, so neither rows nor the
            // Voltar button are added.
            if (agenda != null)
            {
                foreach (var item in agenda)
                {
                    // Copies only the five fields that the rows display.
                    dataagenda.Add(new AgendaDTO { Cidade = item.Cidade, DataAgenda = item.DataAgenda, Endereco = item.Endereco, Id = item.Id, Titulo = item.Titulo });
                }
                LoadObjetosItens(dataagenda);
            }
        }

        /// <summary>
        /// Shows the message once per key. On the first visit no item is stored, so it saves one
        /// under nameKey and pushes the popup; on later visits the lookup finds that item and
        /// nothing is shown.
        /// </summary>
        private async void LoadHelp(string _message, string nameKey)
        {
            var item = await App.Database.GetItemChaveAsync(nameKey);

            if (item == null)
            {
                // The item is saved before the popup is pushed, so the help counts as seen even if
                // showing the popup does not complete.
                await App.Database.SaveItemAsync(new TodoItem { Done = true, Name = nameKey, Notes = _message });

                BasicPopup basicPopup = new BasicPopup(_message);
                await this.Navigation.PushPopupAsync(basicPopup, true);
            }
        }

        void LoadObjetos()
        {
            stPrincipal.Children.Add(stCabecalho);
            scrollCorpo.Content = stCorpo;
            stPrincipal.Children.Add(scrollCorpo);
            stPrincipal.Children.Add(stRodape);             

            // Replaces any content set by InitializeComponent with the code-built layout.
            this.Content = stPrincipal;

            var titulo = new Label
            {
                TextColor = Color.FromHex("#7B4597"),
                FontSize = 22,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(2, 2, 2, 2),
                Text = "Sua agenda"
            };

            stCabecalho.Children.Add(titulo);
        }

        void LoadObjetosItens(List<AgendaDTO> lst)
        {
            foreach (var item in lst)
            {
                // Each entry becomes a horizontal row of height 100, with a 100-wide date box on
                // the left and a details box filling the remaining width.
                StackLayout stCorpoItem = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Margin = new Thickness(4, 4, 4, 4),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 100
                };

                StackLayout stCorpoImagem = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = 0,
                    Margin = new Thickness(1, 1, 1, 1),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.Beige,
                    HeightRequest = 100,
                    WidthRequest = 100
                };
                StackLayout stCorpoDados = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = 0,
                    Margin = new Thickness(1, 1, 1, 1),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BackgroundColor = Color.Beige,
                    HeightRequest = 100
                   
                };

                stCorpoItem.Children.Add(stCorpoImagem);
                stCorpoItem.Children.Add(stCorpoDados);

                var labelDiaMes = new Label
                {
                    TextColor = Color.Black,
                    Text = item.DataAgenda.Day.ToString(),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(3, 5, 0, 0)
                };

                var labelDiaSemana = new Label
                {
                    TextColor = Color.Black,
                    Text = new System.Globalization.CultureInfo("pt-Br").DateTimeFormat.GetDayName(item.DataAgenda.DayOfWeek),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 0)
                };

                var labelMesExtenso = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    Text = MesExtenso.Mes(item.DataAgenda.Month),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(3, 0, 0, 5)
                };

                stCorpoImagem.Children.Add(labelDiaMes);
                stCorpoImagem.Children.Add(labelDiaSemana);
                stCorpoImagem.Children.Add(labelMesExtenso);

                var labelHora = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 14,
                    Text = item.DataAgenda.Hour.ToString() + ":" + item.DataAgenda.Minute.ToString("00"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 3)
                };

                var labelTitulo = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    Text = item.Titulo,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3, 0, 0, 0)
                };

                var labelEndereco = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 12,
                    Text = item.Endereco,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(3, 0, 0, 0)
                };

                var labelCidade = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 14,
                    Text = item.Cidade,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(3, 0, 0, 0)
                };

                stCorpoDados.Children.Add(labelHora);
                stCorpoDados.Children.Add(labelTitulo);
                stCorpoDados.Children.Add(labelEndereco);
                stCorpoDados.Children.Add(labelCidade);

                // Rows are appended in list order, so the display order follows the order the API
                // returned.
                stCorpo.Children.Add(stCorpoItem);
            }

            // Added once after the loop, so an empty but non-null list still gets the button.
            Button btn = new Button
            {
                Text = "Voltar"
            };
            btn.BackgroundColor = Color.FromHex("#7B4597");
            btn.BorderRadius = 5;
            btn.TextColor = Color.White;
            btn.FontSize = 16;
            btn.HorizontalOptions = LayoutOptions.StartAndExpand;
            btn.Clicked += BtnVoltar_Clicked;
            stRodape.Children.Add(btn);
        }

        async void BtnVoltar_Clicked(object sender, EventArgs e)
        {
            // Removes this page from the navigation stack, returning to the page beneath it.
            await Navigation.PopAsync();
        }
    }
}
