/*
 * Builds in code a page where the user lists events they took part in, each with a year, and saves
 * them for the user passed to the constructor. The constructor stores the user, lays out the
 * controls and draws the current list. Adding and removing change the user's ExperienciaModelos
 * list in memory, and each change redraws the list from that list. Nothing is sent to the server
 * until Salvar; Voltar closes the modal page without sending. A one-time help popup is shown the
 * first time the page opens.
 */
using bellato.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using bellato.Component;
using Rg.Plugins.Popup.Extensions;
using System.Collections.Generic;
using Plugin.Media;

namespace bellato
{
	
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExperienciaPage : ContentPage
    {
        /// <summary>
        /// Root layout set as the page content in MontarTela; it holds the input row, the list and
        /// the footer, in that order.
        /// </summary>
        StackLayout stackPrincipalV = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Padding = 5,
            Margin = 0,
            Spacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };

        /// <summary>
        /// Holds one row per visible entry; LoadListagem empties and refills it after every change.
        /// </summary>
        StackLayout stackListagem = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Padding = 5,
            Margin = 0,
            Spacing = 0,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
        };

        /// <summary>
        /// Entry fields are fields rather than locals because MontarTela places them and the add
        /// and Completed handlers read and reset them later.
        /// </summary>
        CustomRenderer.MyEntry txtNome = new CustomRenderer.MyEntry
        {
            Text = "",
            Keyboard = Keyboard.Text,
            Placeholder = "nome do evento",
            TextColor = Color.AntiqueWhite,
            PlaceholderColor = Color.FromHex("#7B4597"),
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand,
        };

        CustomRenderer.MyEntry txtAno = new CustomRenderer.MyEntry
        {
            Text = "2010",
            Keyboard = Keyboard.Numeric,
            Placeholder = "ano do evento",
            TextColor = Color.AntiqueWhite,
            PlaceholderColor = Color.FromHex("#7B4597"),
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            WidthRequest = 60,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand,
        };

        /// <summary>
        /// Static, so every instance of this page shares the user most recently passed to a
        /// constructor, and the handlers act on that user.
        /// </summary>
        private static ModeloUsuario Usuario { get; set; }

        public ExperienciaPage(ModeloUsuario usuario)
        {
            InitializeComponent();
            try
            {
                // A null user ends the constructor here, so no layout is built, no handlers are
                // attached and no help popup is shown.
                if (usuario == null) return;

                Usuario = usuario;

                // The list must exist before LoadListagem enumerates it and before the add handler
                // appends to it.
                if (Usuario.ExperienciaModelos == null)
                {
                    Usuario.ExperienciaModelos = new List<ExperienciaModelo>();
                }

                MontarTela();

                LoadListagem();
                txtNome.Completed += TxtNome_Completed;
                txtAno.Completed += TxtAno_Completed;
            }
            catch (Exception ex)
            {
            }

            LoadHelp("Registre aqui os eventos que você participou, organize-os por ano.", "ExperienciaPage");
        }
        #region quick message
        /// <summary>
        /// Shows the message only once per key: if no item is stored under nameKey, it saves one
        /// and then opens the popup, so later visits find the key and show nothing.
        /// </summary>
        async void LoadHelp(string _message, string nameKey)
        {

            if (await App.Database.GetItemChaveAsync(nameKey) == null)
            {

                await App.Database.SaveItemAsync(new TodoItem
                {
                    Done = true,
                    Name = nameKey,
                    Notes = _message
                });

                BasicPopup popup = new BasicPopup(_message);
                await Navigation.PushPopupAsync(popup, true);

            }
        }
        #endregion
        /// <summary>
        /// Pressing the keyboard's done key in the year field adds the entry, just like the
        /// Adicionar button.
        /// </summary>
        private void TxtAno_Completed(object sender, EventArgs e)
        {
            BtnAdicionarExperiencia_Clicked(sender, e);
        }

        /// <summary>
        /// Done in the name field moves on to the year, so the two Completed handlers together let
        /// the user type a name, then a year, and add.
        /// </summary>
        private void TxtNome_Completed(object sender, EventArgs e)
        {
            this.txtAno.Focus();
        }

        /// <summary>
        /// Lays out a top row (name, year, Adicionar), the list area, and a footer with Voltar on
        /// the left and Salvar on the right.
        /// </summary>
        private void MontarTela()
        {
            StackLayout stackHorizon = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Margin = new Thickness(5,20,5,0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,

            };

            Button btnAdicionar = new Button
            {

                FontSize = 12,
                Text = "Adicionar",
                BackgroundColor = Color.FromHex("#7B4597"),
                BorderRadius = 5,
                TextColor = Color.White,
            };
            btnAdicionar.Clicked += BtnAdicionarExperiencia_Clicked;

            stackHorizon.Children.Add(txtNome);
            stackHorizon.Children.Add(txtAno);
            stackHorizon.Children.Add(btnAdicionar);

            Button btnSalvar = new Button
            {

                Text = "Salvar",
                BackgroundColor = Color.FromHex("#7B4597"),
                BorderRadius = 5,
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };
            btnSalvar.Clicked += BtnSalvar_Clicked;

            Button btnVoltar = new Button
            {

                Text = "Voltar",
                BackgroundColor = Color.FromHex("#7B4597"),
                BorderRadius = 5,
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            btnVoltar.Clicked += BtnVoltar_Clicked;

            StackLayout stackRodape = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 5,
                Margin = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            stackRodape.Children.Add(btnVoltar);
            stackRodape.Children.Add(btnSalvar);

            stackPrincipalV.Children.Add(stackHorizon);

            stackPrincipalV.Children.Add(stackListagem);

            stackPrincipalV.Children.Add(stackRodape);
            this.Content = stackPrincipalV;
    }

        private async void BtnSalvar_Clicked(object sender, EventArgs e)
        {
            try
            {
                // An empty list skips the API call and goes straight to closing the page.
                if (Usuario.ExperienciaModelos.Count() > 0)
                {

                    // Every entry is stamped, including those hidden by BtnRemover_Clicked with st
                    // false, because they remain in the list and are sent as well.
                    foreach (var item in Usuario.ExperienciaModelos)
                    {
                        item.dtCriacao = DateTime.Now;
                        item.UsuarioId = Usuario.UsuarioId;
                    }


                    ApiClient api = new ApiClient();

                    var retorno = await api.SaveExperiencia(Usuario.ExperienciaModelos);

                    // A null result counts as failure: the alert is shown and the return keeps the
                    // page open so the user can try again.
                    if (retorno == null)
                    {
                        await DisplayAlert("bellato", "Problemas ao salvar dados.", "Ok");
                        return;
                    }
                    else
                    {
                        await DisplayAlert("bellato", "Dados salvo com sucesso!", "Ok");
                    }
                }

                // Reached after a successful save or when there was nothing to save; a failed save
                // returns above and an exception goes to the catch, both leaving the page open.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("bellato", "Problemas ao salvar dados, " + ex.Message, "Ok");
            }
        }

        private async void BtnVoltar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void BtnAdicionarExperiencia_Clicked(object sender, EventArgs e)
        {
            short ano;
            // An entry is rejected when the year is not a whole number in the short range, is 0,
            // or the name is empty; for example "2015" gives 2015 and passes, while "abc", "0" and
            // "70000" fail. A name of only spaces passes.
            if (!short.TryParse(txtAno.Text, out ano) || (ano == 0) || string.IsNullOrEmpty(txtNome.Text))
            {
                await DisplayAlert("bellato", "Ano e nome do evento obrigatórios?", "Ok");
                return;
            }

            // New entries always have ExperienciaId 0 and st true; st is the visibility flag that
            // LoadListagem filters on.
            ExperienciaModelo experiencia = new ExperienciaModelo
            {
                Ano = ano,
                Evento = this.txtNome.Text,
                ExperienciaId = 0,
                st = true
            };

            Usuario.ExperienciaModelos.Add(experiencia);

            LoadListagem();

            // After adding, the year is reset, the name is cleared and focus returns to the name,
            // ready for the next entry.
            this.txtAno.Text = "2018";
            this.txtNome.Text = "";
            this.txtNome.Focus();
        }



        void LoadListagem()
        {
            try
            {
                // Rows are cleared first so that redrawing after an add or remove does not
                // duplicate earlier rows.
                this.stackListagem.Children.Clear();

                // Only entries with st true are drawn, so removed entries vanish from the screen
                // while staying in the list.
                foreach (ExperienciaModelo item in Usuario.ExperienciaModelos.Where(x => x.st))
                {
                    AdicionarNoStack(item);
                }
            }
            catch (Exception ex)
            {
            }
        }

        void AdicionarNoStack(ExperienciaModelo it)
        {

            try
            {
                
 
                // One fixed-height white row per entry, showing name, year and a remove button.
                var stacklistaAno = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(2),
                    Margin = 0,
                    Spacing = 0,
                    BackgroundColor = Color.White,
                    HeightRequest = 40,
                };

                var labelAno = new Label
                {
                    Text = "Em " + it.Ano,
                    WidthRequest = 100,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };

                var labelUniversidade = new Label
                {
                    Text = it.Evento ?? "",
                    WidthRequest = 300,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var btnRemover = new Button
                {
                    Text = "x",
                    CommandParameter = it,
                    FontSize = 12,
                    BackgroundColor = Color.FromHex("#7B4597"),
                    BorderRadius = 5,
                    TextColor = Color.White,
                    
                };

                btnRemover.Clicked += BtnRemover_Clicked;


                // The name label is added before the year label, so the row reads name, then "Em
                // <year>", then the remove button.
                stacklistaAno.Children.Add(labelUniversidade);
                stacklistaAno.Children.Add(labelAno);
                stacklistaAno.Children.Add(btnRemover);

                stackListagem.Children.Add(stacklistaAno);                

            }
            catch (Exception ex)
            {
            }
        }

        private void BtnRemover_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            // CommandParameter holds the entry itself, set in AdicionarNoStack, so new entries
            // (all with ExperienciaId 0) are told apart.
            var item = btn.CommandParameter as ExperienciaModelo;
            if (item != null)
            {
                // Removal only clears the flag; the entry stays in Usuario.ExperienciaModelos, and
                // the redraw that follows hides it.
                item.st = false;

                this.LoadListagem();
            }            
        }

    }
}
