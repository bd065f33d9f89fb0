/*
 * Loads a model user's profile (body measurements, colour choices, birth date, gender, model type,
 * state and city) from the API into sliders and pickers, lets the user edit it, and saves it back.
 * The constructor fills the picker sources, stores the user and binds the page to itself, then
 * starts MontarTela and LoadHelp without awaiting them. MontarTela fills the controls, fetches the
 * photo list, and only then wires the buttons and the photo tap. Usuario, modeloUsuarioId,
 * ModeloUsuario and fromPopup are static, so every ModeloPage instance shares them and each new
 * page overwrites them.
 */
using bellato.Component;
using bellato.Helper;
using bellato.Model;
using Plugin.FileUploader;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModeloPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsLoading; it is changed through the property so that the change
        /// notification fires.
        /// </summary>
        private Boolean isLoading;
        public event EventHandler ModalHandler;
        /// <summary>
        /// Invoked with the user and EventArgs.Empty when the page is left by the back action or
        /// after a successful save.
        /// </summary>
        public Func<object, object, object> ModeloHandler { get; internal set; }
        public static Usuario Usuario { get; set; }
        /// <summary>
        /// Zero until MontarTela finds an existing record; BtnSalvar_Clicked copies it into the
        /// record it sends.
        /// </summary>
        public static int modeloUsuarioId { get; set; }
        /// <summary>
        /// LoadImagenSource appends a photo's pathUri to this base URL.
        /// </summary>
        public static string pathURL = "http://media.example/server/fotos/";
        public List<FotoVideoDTO> Imagens { get; set; }
        /// <summary>
        /// Null when the user has no record yet; it is later set to the record built on save and is
        /// passed to ExperienciaPage.
        /// </summary>
        public static ModeloUsuario ModeloUsuario { get; set; }
        /// <summary>
        /// After a successful save, true pops this modal and false pushes DashboardTrabalharPage.
        /// </summary>
        public static bool fromPopup { get; set; }
        public ModeloPage(Usuario usuario, bool _fromPopup = false)
        {
            InitializeComponent();
            fromPopup = _fromPopup;

            // Must run before MontarTela, because MontarTela selects picker items and indexes that
            // only exist once ItemsSource is set.
            LoadPickers();

            Usuario = usuario;
            IsLoading = false;

            // Lets the XAML bind to IsLoading on this page.
            this.BindingContext = this;

            // Reset here because the field is static and would otherwise carry another page's id
            // into a save.
            modeloUsuarioId = 0;
            // Async void and not awaited, so the constructor returns before the data arrives;
            // MontarTela catches its own exceptions.
            MontarTela();

            LoadHelp("Insira aqui os seus dados com atenção.", "ModeloPage");
        }

        private async void LoadHelp(string _message, string nameKey)
        {
            // The saved item marks this key as shown, so the popup appears only the first time a
            // key is seen.
            if(await App.Database.GetItemChaveAsync(nameKey) == null)
            {
                TodoItem item = new TodoItem();
                item.Done = true;
                item.Name = nameKey;
                item.Notes = _message;

                await App.Database.SaveItemAsync(item);

                BasicPopup popup = new BasicPopup(_message);

                await Navigation.PushPopupAsync(popup);
            }
        }

        private void LoadPickers()
        {
            // Colour pickers are stored by position, not by text, so reordering these lists
            // changes what saved records mean.
            pcOlhos.ItemsSource = PickersData.CorOlhos();
            pcCabelo.ItemsSource = PickersData.CorCabelo();
            pcPele.ItemsSource = PickersData.CorPele(false);
            pcEstado.ItemsSource = EstadoHelper.Estado();
            pcTipoModelo.ItemsSource = PickersData.TipoModelo();
            pcGenero.ItemsSource = PickersData.Genero();
        }

        private async void MontarTela()
        {
            IsLoading = true;
            ApiClient api = new ApiClient();
            try
            {
                ModeloUsuario modeloUsuario = await api.GetModeloUsuario(new ModeloUsuario { UsuarioId = Usuario.UsuarioId });
                if (modeloUsuario != null)
                {
                    SDAltura.Value = Convert.ToDouble(modeloUsuario.Altura);
                    SDBusto.Value = Convert.ToDouble(modeloUsuario.BustoTorax);
                    SDCalcado.Value = Convert.ToDouble(modeloUsuario.Calcado);
                    SDCintura.Value = Convert.ToDouble(modeloUsuario.Cintura);
                    SDManequim.Value = Convert.ToDouble(modeloUsuario.Manequim);
                    SDPeso.Value = Convert.ToDouble(modeloUsuario.Peso);
                    SDQuadril.Value = Convert.ToDouble(modeloUsuario.Quadril);
                    // The stored number is a list index, so a CorCabelo of 2 selects the third
                    // hair colour.
                    pcCabelo.SelectedIndex = Convert.ToInt32(modeloUsuario.CorCabelo);
                    pcOlhos.SelectedIndex = Convert.ToInt32(modeloUsuario.CorOlhos);
                    pcPele.SelectedIndex = Convert.ToInt32(modeloUsuario.CorPele);
                    dtNascimento.Date = Convert.ToDateTime(modeloUsuario.DataNascimento);
                    modeloUsuarioId = modeloUsuario.ModeloUsuarioId;
                    pcGenero.SelectedItem = modeloUsuario.Genero;
                    pcTipoModelo.SelectedItem = modeloUsuario.TipoModelo;
                    pcEstado.SelectedItem = modeloUsuario.Estado;
                    // Called directly so that pcCidade has the state's cities before the saved
                    // city is selected from them.
                    pcEstado_SelectedIndexChanged(pcEstado, EventArgs.Empty);
                    pcCidade.SelectedItem = modeloUsuario.Cidade;
                }
                else
                {
                    // With no saved record, the state defaults to SP and its cities are loaded.
                    pcEstado.SelectedItem = "SP";
                    pcEstado_SelectedIndexChanged(pcEstado, EventArgs.Empty);
                }

                List<FotoVideoDTO> imgs = await api.GetFotoVideo(new FotoVideoDTO { UsuarioId = Usuario.UsuarioId });
                if (imgs != null)
                {
                    Imagens = imgs;
                }
                else
                {
                    Imagens = new List<FotoVideoDTO>();
                }

                LoadFoto();

                LoadClickPhoto();

                // The handlers are attached only after loading succeeds; if anything above throws,
                // the buttons stay unwired.
                btnSalvar.Clicked += BtnSalvar_Clicked;
                btnVoltar.Clicked += BtnVoltar_Clicked;
                btnExperiencia.Clicked += BtnExperiencia_Clicked;

                // Birth dates range from 1 January 1980 up to exactly 18 years before today.
                dtNascimento.MinimumDate = new DateTime(1980, 1, 1);
                dtNascimento.MaximumDate = DateTime.Now.AddYears(-18);


                ModeloUsuario = modeloUsuario;
            }
            catch (Exception ex)
            {
                // The third DisplayAlert argument is the cancel button text.
                await DisplayAlert("bellato", "Problemas ao carregar seus dados, {" + ex.Message + "}", "tente sair e entrar novamente.");
            }
            // Reached on success and on failure, so the loading state always clears here.
            IsLoading = false;
        }

        private async void BtnExperiencia_Clicked(object sender, EventArgs e)
        {
            ApiClient api = new ApiClient();
            List<ExperienciaModelo> experiencias = await api.GetExperiencia(new ExperienciaModelo { UsuarioId = Usuario.UsuarioId });
            // Attaches the experiences to the current record, creating one for this user if none
            // is loaded; with no experiences, it only makes sure a record exists.
            if (experiencias != null && experiencias.Count > 0)
            {
                (ModeloUsuario = ModeloUsuario ?? new ModeloUsuario { UsuarioId = Usuario.UsuarioId }).ExperienciaModelos = experiencias;
            }
            else if (ModeloUsuario == null)
            {
                ModeloUsuario = new ModeloUsuario();
                ModeloUsuario.UsuarioId = Usuario.UsuarioId;
            }

            await Navigation.PushModalAsync(new ExperienciaPage(ModeloUsuario));
        }

        private async void BtnVoltar_Clicked(object sender, EventArgs e)
        {
            ModeloHandler?.Invoke(Usuario, EventArgs.Empty);
            await Navigation.PopModalAsync();
        }

        private async void BtnSalvar_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            try
            {
                // Builds a fresh record from the controls instead of editing ModeloUsuario, so
                // properties not set here, such as ExperienciaModelos, keep their defaults.
                ModeloUsuario modeloUsuario = new ModeloUsuario();
                modeloUsuario.UsuarioId = Usuario.UsuarioId;
                modeloUsuario.Altura = Convert.ToDecimal(SDAltura.Value);
                // Convert.ToInt16 rounds to the nearest integer, with halves going to even, so a
                // weight of 62.5 is saved as 62 even though the label shows 62.5.
                modeloUsuario.BustoTorax = Convert.ToInt16(SDBusto.Value);
                modeloUsuario.Calcado = Convert.ToInt16(SDCalcado.Value);
                modeloUsuario.Cintura = Convert.ToInt16(SDCintura.Value);
                modeloUsuario.Peso = Convert.ToInt16(SDPeso.Value);
                modeloUsuario.Quadril = Convert.ToInt16(SDQuadril.Value);
                modeloUsuario.Manequim = Convert.ToInt16(SDManequim.Value);
                // SelectedIndex is -1 when nothing is chosen, and that value is stored as it is.
                modeloUsuario.CorCabelo = Convert.ToInt16(pcCabelo.SelectedIndex);
                modeloUsuario.CorOlhos = Convert.ToInt16(pcOlhos.SelectedIndex);
                modeloUsuario.CorPele = Convert.ToInt16(pcPele.SelectedIndex);
                modeloUsuario.DataNascimento = dtNascimento.Date;
                // A picker with no selection makes ToString throw; the catch below shows that as
                // an alert.
                modeloUsuario.Genero = pcGenero.SelectedItem.ToString();
                modeloUsuario.TipoModelo = pcTipoModelo.SelectedItem.ToString();
                modeloUsuario.Cidade = pcCidade.SelectedItem.ToString();
                modeloUsuario.Estado = pcEstado.SelectedItem.ToString();
                modeloUsuario.Imagem = "";
                modeloUsuario.LinkYoutube = "";
                modeloUsuario.Outros = "";
                modeloUsuario.st = true;
                modeloUsuario.dtcriacao = DateTime.Now;
                // Zero means no existing record was loaded; otherwise it is the id loaded in
                // MontarTela.
                modeloUsuario.ModeloUsuarioId = modeloUsuarioId;
                ApiClient api = new ApiClient();
                ModeloUsuario result = await api.SaveModeloUsuario(modeloUsuario);
                // A null result or a zero id counts as a failed save.
                if (result == null || result.ModeloUsuarioId == 0)
                {
                    IsLoading = false;
                    await DisplayAlert("bellato", "Problemas ao salvar seus dados.", "Ok");
                }
                else
                {
                    IsLoading = false;
                    await DisplayAlert("bellato", "Dados salvo com sucesso!", "Ok");

                    ModeloHandler?.Invoke(Usuario, EventArgs.Empty);

                    if(fromPopup)
                    {
                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        await Navigation.PushAsync(new DashboardTrabalharPage(Usuario, false));
                    }
                }

                // Caches the record built above, not result, whether or not the save succeeded.
                ModeloUsuario = modeloUsuario;

            }
            catch (Exception ex)
            {
                IsLoading = false;
                await DisplayAlert("bellato", "Problemas ao salvar seus dados, {" + ex.Message + "}", "tente novamente");
            }
        }

        private void SldAltura_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            double value = e.NewValue;
            // The slider holds centimetres and the label shows metres in the current culture, for
            // example 175 becomes 1.75.
            lblAltura.Text = String.Format("{0:N2}", value / 100.0);
        }

        private void SDPeso_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            lblPeso.Text = String.Format("{0:F1}", e.NewValue);
        }

        private void SDBusto_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            lblBusto.Text = String.Format("{0:N0}", e.NewValue);
        }

        private void SDCintura_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            lblCintura.Text = String.Format("{0:N0}", e.NewValue);
        }

        private void SDQuadril_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            lblQuadril.Text = String.Format("{0:N0}", e.NewValue);
        }

        private void SDManequim_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The label shows odd sizes 37 to 43 as the even size below, so 41 displays as 40; the
            // saved value still comes from the raw slider value, so 41 is saved.
            int value = Convert.ToInt32(e.NewValue);

            if (value == 37)
                value = 36;
            else if (value == 39)
                value = 38;
            else if (value == 41)
                value = 40;
            else if (value == 43)
                value = 42;

            lblManequim.Text = String.Format("{0:N0}", value);
        }

        private void SDCalcado_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            lblCalcado.Text = String.Format("{0:N0}", e.NewValue);
        }

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }

            set
            {
                // There is no equality check, so every assignment raises PropertyChanged.
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string name)
        {
            // The local copy keeps the handler from turning null between the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void pcEstado_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender must be a Picker with a selected item, or ToString throws.
            Picker pc = (Picker)sender;
            // The descending sort, the append and the final reverse put São Paulo(SP) first and
            // the rest in ascending order: Santos and Campinas become Santos, Campinas, São
            // Paulo(SP), then São Paulo(SP), Campinas, Santos.
            List<string> cidades = Cidades.ListCidades(pc.SelectedItem.ToString()).OrderByDescending(x => x).ToList();
            if (pc.SelectedItem.ToString() == "SP")
            {
                cidades.Add("São Paulo(SP)");
            }
            pcCidade.ItemsSource = cidades.AsEnumerable().Reverse().ToList();
        }

        private void LoadFoto()
        {
            // An empty list leaves the current image in place.
            if (Imagens != null && Imagens.Count > 0)
            {
                this.imgAleatoria.Source = LoadImageSource();
            }
        }

        private async void ClickFoto()
        {
            FotosVideosPage fv = new FotosVideosPage(Imagens, Usuario);

            // FotosVideosPage hands back the updated photo list as the first argument, which
            // replaces Imagens and redraws the image.
            fv.ModalHandler += (o, args) =>
            {
                this.Imagens = (List<FotoVideoDTO>)o;
                LoadFoto();
                return null;
            };

            await Navigation.PushModalAsync(fv, true);
        }

        private void LoadClickPhoto()
        {
            // Tapping the image opens the photo editor; this runs only after a successful load.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                ClickFoto();
            };
            this.imgAleatoria.GestureRecognizers.Add(tapGestureRecognizer);
        }

        private UriImageSource LoadImageSource()
        {
            Random rnd = new Random();
            // Ordering by a random key shuffles the list, so FirstOrDefault picks one random photo
            // each time.
            var imagens = Imagens.ToList().OrderBy(item => rnd.Next());
            // The image is cached for five days.
            var img = new UriImageSource
            {
                Uri = new Uri(LoadImagenSource(imagens.FirstOrDefault())),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5, 0, 0, 0)
            };

            return img;
        }

        private string LoadImagenSource(FotoVideoDTO it)
        {
            // A null item yields just the base URL.
            var pathUri = it?.pathUri;

            return pathURL + pathUri;
        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back button follows the same path as btnVoltar; returning true stops
            // the default back navigation.
            this.BtnVoltar_Clicked(this, null);
            return true;
        }

    }
}
