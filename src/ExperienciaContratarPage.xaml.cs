/*
 * Builds, in code, a page where a contracting user lists the events they took part in by year and
 * then saves that list through the API. The constructor creates the entry fields, builds the
 * layout in MontarTela and draws the rows in LoadListagem. Adding appends to Usuario.Portifolios
 * and redraws. Removing only flags an item, and the list is redrawn from the items still flagged
 * st true. Saving stamps every item in the list with the user id and the current time, sends the
 * whole list in one call, and closes the modal page.
 */
using bellato.Component;
using CustomRenderer;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExperienciaContratarPage : ContentPage
    {
        /// <summary>
        /// Root layout: the input row, then the list, then the Voltar/Salvar buttons. MontarTela
        /// assigns it as the page Content.
        /// </summary>
        private StackLayout stackPrincipalV;
        /// <summary>
        /// Rows are cleared and rebuilt on every LoadListagem call, so it holds only the current
        /// view of the list.
        /// </summary>
        private StackLayout stackListagem;

        private MyEntry txtNome;
        private MyEntry txtAno;

        /// <summary>
        /// Static, so every instance of this page reads and writes the last user passed to a
        /// constructor.
        /// </summary>
        private static ContratanteUsuario Usuario { get; set; }

        public ExperienciaContratarPage(ContratanteUsuario usuario)
        {
            // Fields are built before InitializeComponent so MontarTela can place them, and its
            // Content assignment replaces whatever the XAML set.
            stackPrincipalV = new StackLayout { Orientation = StackOrientation.Vertical, Padding = 5, Margin = 0, Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            stackListagem = new StackLayout { Orientation = StackOrientation.Vertical, Padding = 5, Margin = 0, Spacing = 0, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };

            txtNome = new MyEntry() { Text = "", Keyboard = Keyboard.Text, Placeholder = "nome do evento", TextColor = Color.AntiqueWhite, PlaceholderColor = Color.FromHex("#7B4597"), HorizontalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand };
            txtAno = new MyEntry() { Text = "2010", Keyboard = Keyboard.Numeric, Placeholder = "ano do evento", TextColor = Color.AntiqueWhite, PlaceholderColor = Color.FromHex("#7B4597"), HorizontalOptions = LayoutOptions.CenterAndExpand, WidthRequest = 60, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand };

            InitializeComponent();
            try
            {
                // A return inside the try leaves the constructor, so with a null user no layout is
                // built, no handlers are attached and no help popup is shown.
                if (usuario == null)
                    return;

                Usuario = usuario;

                // The add and save handlers call Count and Add on this list, so a null list is
                // replaced with an empty one first.
                if (Usuario.Portifolios == null)
                    Usuario.Portifolios = new List<PortifolioContratante>();

                MontarTela();
                LoadListagem();

                txtNome.Completed += TxtNome_Completed;
                txtAno.Completed += TxtAno_Completed;

            }
            catch (Exception)
            {
            }

            LoadHelp("Registre aqui os eventos que você participou, organize-os por ano.", "ExperienciaContratarPage");
        }

        /// <summary>
        /// Same first-visit help logic as the tips page, keyed by this page's name. The method is
        /// async void and is not awaited, so the constructor finishes before the lookup completes.
        /// </summary>
        private async void LoadHelp(String _message, String nameKey) // msg aos usuários
        {
            if (await App.Database.GetItemChaveAsync(nameKey) == null)
            {
                await App.Database.SaveItemAsync(
                    new TodoItem
                    {
                        Done = true,
                        Name = nameKey,
                        Notes = _message
                    }
                );

                BasicPopup basicElement = new BasicPopup(_message);

                await Navigation.PushPopupAsync(basicElement);
            }
        }

        /// <summary>
        /// Pressing Enter in the year field acts like pressing Adicionar.
        /// </summary>
        void TxtAno_Completed(object sender, EventArgs e)
        {
            BtnAdicionarExperiencia_Clicked(sender, e);
        }

        /// <summary>
        /// Pressing Enter in the name field moves focus to the year so entries can be typed in
        /// sequence.
        /// </summary>
        void TxtNome_Completed(object sender, EventArgs e)
        {
            txtAno.Focus();
        }

        private void MontarTela()
        {
            StackLayout stackBuscar = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 0, Margin = new Thickness(5, 20, 5, 0), Spacing = 0, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

            Button btnAdicionarExperiencia = new Button { FontSize = 12, Text = "Adicionar", BackgroundColor = Color.FromHex("#7B4597"), BorderRadius = 5, TextColor = Color.White };
            btnAdicionarExperiencia.Clicked += BtnAdicionarExperiencia_Clicked;

            stackBuscar.Children.Add(txtNome);
            stackBuscar.Children.Add(txtAno);
            stackBuscar.Children.Add(btnAdicionarExperiencia);

            Button btnSalvar = new Button { Text = "Salvar", BackgroundColor = Color.FromHex("#7B4597"), BorderRadius = 5, TextColor = Color.White, FontSize = 16, HorizontalOptions = LayoutOptions.EndAndExpand };
            btnSalvar.Clicked += BtnSalvar_Clicked;

            Button btnVoltar = new Button { Text = "Voltar", BackgroundColor = Color.FromHex("#7B4597"), BorderRadius = 5, TextColor = Color.White, FontSize = 16, HorizontalOptions = LayoutOptions.StartAndExpand };
            btnVoltar.Clicked += BtnVoltar_Clicked;

            StackLayout stackBotoes = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 5, Margin = 0, Spacing = 0, VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            stackBotoes.Children.Add(btnVoltar);
            stackBotoes.Children.Add(btnSalvar);

            stackPrincipalV.Children.Add(stackBuscar);
            stackPrincipalV.Children.Add(stackListagem);
            stackPrincipalV.Children.Add(stackBotoes);

            Content = stackPrincipalV;
        }

        /// <summary>
        /// With an empty list nothing is sent and the page just closes. An API result of null shows
        /// an error and leaves the page open. An exception shows its message and also leaves the
        /// page open.
        /// </summary>
        async void BtnSalvar_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Usuario.Portifolios.Count() > 0)
                {
                    // Items removed with the x button are still in the list with st false, so they
                    // are sent too.
                    foreach (PortifolioContratante item in Usuario.Portifolios)
                    {
                        item.dtCriacao = DateTime.Now;
                        item.UsuarioId = Usuario.UsuarioId;
                    }

                    ApiClient api = new ApiClient();
                    var _user = await api.SavePortifolio(Usuario.Portifolios);

                    if (_user == null)
                    {
                        await DisplayAlert("bellato", "Problemas ao salvar dados.", "Ok");
                        return;
                    }

                    await DisplayAlert("bellato", "Dados salvo com sucesso!", "Ok");
                }
                
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("bellato", "Problemas ao salvar dados, " + ex.Message, "Ok");
            }
        }

        async void BtnVoltar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Validation example: "2019" parses and passes. "abc" fails to parse. "0" is rejected.
        /// "40000" fails because it exceeds the short range. An empty name is rejected, but a name
        /// of only spaces is accepted.
        /// </summary>
        async void BtnAdicionarExperiencia_Clicked(object sender, EventArgs e)
        {
            short ano;
            if (!short.TryParse(txtAno.Text, out ano) || ano == 0 || String.IsNullOrEmpty(txtNome.Text))
            {
                await DisplayAlert("bellato", "Ano e nome do evento obrigatórios?", "Ok");
                return;
            }

            // PortifolioId 0 marks an item created on this page. The st true flag makes
            // LoadListagem show it.
            PortifolioContratante portifolio = new PortifolioContratante()
            {
                Ano = ano,
                Evento = txtNome.Text,
                PortifolioId = 0,
                st = true
            };

            Usuario.Portifolios.Add(portifolio);

            LoadListagem();

            // After each add, the year is reset to a default, the name is cleared and focus
            // returns to the name field for the next entry.
            txtAno.Text = "2018";
            txtNome.Text = "";
            txtNome.Focus();
        }

        private void LoadListagem()
        {
            try
            {
                stackListagem.Children.Clear();

                // Only items with st true get a row, so flagged items disappear from the view
                // while staying in the list.
                foreach (var x in Usuario.Portifolios.Where(x => x.st == true))
                    AdicionarNoStack(x);
            }
            catch (Exception)
            {
            }
        }

        private void AdicionarNoStack(PortifolioContratante it)
        {
            try
            {
                // Each row shows the event name, then "Em" and the year, then a remove button.
                StackLayout stackInfos = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 2, Margin = 0, Spacing = 0, BackgroundColor = Color.White, HeightRequest = 40 };

                Label lbAno = new Label { Text = $"Em {it.Ano}", WidthRequest = 100, HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.CenterAndExpand };
                Label lbEvento = new Label { Text = it.Evento ?? "", WidthRequest = 300, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.CenterAndExpand };
                
                // CommandParameter holds a reference to this row's item, so the remove handler can
                // flag that exact object.
                Button btnRemover = new Button { Text = "x", CommandParameter = it, FontSize = 12, BackgroundColor = Color.FromHex("#7B4597"), BorderRadius = 5, TextColor = Color.White };
                btnRemover.Clicked += BtnRemover_Clicked;

                stackInfos.Children.Add(lbEvento);
                stackInfos.Children.Add(lbAno);
                stackInfos.Children.Add(btnRemover);

                stackListagem.Children.Add(stackInfos);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removal sets st false instead of deleting the item and then redraws all rows from the
        /// list.
        /// </summary>
        private void BtnRemover_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            var item = btn.CommandParameter as PortifolioContratante;
            if (item != null)
            {
                item.st = false;

                LoadListagem();
            }
        }
    }
}
