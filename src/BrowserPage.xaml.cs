/*
 * A Xamarin.Forms page that shows a web payment form for one user and event, with a footer button
 * that submits the payment. The constructor stores the user, event and navigation, builds the
 * layout in code, and only then points the WebView at the form's address. The button handler
 * fetches a token for the user, charges the event total in cents, reports the outcome in an alert
 * and then opens the dashboard page. LoadHelp shows a popup the first time a given key is seen and
 * records that key in the local database.
 */
using bellato.Component;
using bellato.Model;
using bellato.Payment;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrowserPage : ContentPage
    {
        public int IdUsuario { get; set; }
        public Usuario Usuario { get; set; }
        public EventoDTO Evento { get; set; }
        public INavigation nav { get; private set; }

        Button btnProcessar = new Button
        {
            Text = "Finalizar",
            BackgroundColor = Color.FromHex("#7B4597"),
            TextColor = Color.AntiqueWhite,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        StackLayout stPrincipal = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Padding = 0,
            Margin = new Thickness(5, 5, 5, 5),
            Spacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        StackLayout stCorpoDoScroll = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Padding = 0,
            Margin = new Thickness(2, 2, 2, 2),
            Spacing = 0,
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        StackLayout stCabecalho = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Padding = 0,
            Spacing = 0,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.Black
        };
        ScrollView scrollCorpo = new ScrollView
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Fill
        };
        StackLayout stCorpo = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Padding = 0,
            Margin = new Thickness(2, 2, 2, 2),
            Spacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            MinimumHeightRequest = 400
        };
        StackLayout stRodape = new StackLayout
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
        BarPassoPassoContratar bar = new BarPassoPassoContratar
        {
            _passo = 5
        };
        /// <summary>
        /// The height request of 400 matches the minimum height of stCorpo, so the form keeps a
        /// usable size inside the scroll view.
        /// </summary>
        WebView wView = new WebView
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = 400
        };

        public BrowserPage(int idUsuario, int EventoId, Usuario usuario, EventoDTO evento, INavigation _nav)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            nav = _nav;
            IdUsuario = idUsuario;
            Usuario = usuario;
            Evento = evento;
            // The layout is built before the Source is set, so the WebView is already in the page
            // tree when loading starts.
            LoadObjetos();

            // EventoId is used only in this query string and is not stored on the page.
            wView.Source = "https://payments.example/server/content/PAYPAGEv1.HTML?id=" + IdUsuario + "&EventoId=" + EventoId;
        }
        /// <summary>
        /// The order of the Add calls sets the vertical order: header with the step bar, then the
        /// scrolling body holding the WebView, then the footer with the button.
        /// </summary>
        private void LoadObjetos()
        {
            stPrincipal.Children.Add(stCabecalho);

            stCabecalho.Children.Add(bar);

            scrollCorpo.Content = stCorpo;
            stPrincipal.Children.Add(scrollCorpo);

            stCorpo.BackgroundColor = Color.FromHex("#292929");
            stCorpo.Children.Add(wView);


            stPrincipal.Children.Add(stRodape);
            Content = stPrincipal;
            Content.VerticalOptions = LayoutOptions.FillAndExpand;

            // The handler is attached once, because LoadObjetos runs only from the constructor.
            btnProcessar.Clicked += BtnProcessar_Clicked;

            stRodape.Children.Add(btnProcessar);
        }

       

        private async void BtnProcessar_Clicked(object sender, EventArgs e)
        {
            ApiClient client = new ApiClient();
            try
            {

                // The button stays disabled while the payment runs, so repeated taps do not start
                // a second charge; each exit path enables it again.
                btnProcessar.IsEnabled = false;

                var usuarioToken = client.GetUsuarioToken(IdUsuario).Result;

                // With no token, the handler returns without an alert and without navigating away.
                if (usuarioToken == null)
                {
                    btnProcessar.IsEnabled = true; return;
                }
                Pay pay = new Pay();
                // The total is converted to whole cents and rounded down, for example a ValorTotal
                // of 12.345 gives 1234.5, then 1234.
                var result = pay.CadastrarAsync(usuarioToken, Usuario, 
                    (int)Math.Floor(Evento.ValorTotal * 100)).Result;

                // Only the description of the first error reaches the user.
                if (result.errors != null && result.errors.Count > 0)
                {
                    await DisplayAlert("bellato", $"Erros ao processar o pagamento,{result.errors[0].description}.", "Ok");
                    btnProcessar.IsEnabled = true; return;
                }

                await DisplayAlert("bellato", "Seu evento foi construido com sucesso, vamos confirmar seu pagamento " +
                    "e já estamos convidando os profissionais e em breve lhe avisaremos sobre o aceite deles, aguarde.", "Ok");
                btnProcessar.IsEnabled = true;
            }
            catch (Exception)
            {
                btnProcessar.IsEnabled = true;
                await DisplayAlert("bellato", "Problemas ao efetuar pagamento.", "Ok");
            }

            // Navigation is reached after the success alert or after an exception, but not after
            // either early return.
            await Navigation.PushAsync(new DashboardContratarPage(Usuario, false));
        }

        async void LoadHelp(string _message, string nameKey)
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
                var basicPopup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(basicPopup);
            }
        }
    }
}
