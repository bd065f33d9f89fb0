/*
 * Edits the hiring-side profile of a user (company, position, company type and a self-employed
 * flag) and shows one random logo or video image from the user's list. The constructor fills the
 * pickers, stores the user and binds the page to itself, then MontarTela loads the saved record
 * and the image list through ApiClient and only afterwards attaches the button handlers. The
 * static Usuario, ContratanteUsuario, contratanteUsuarioId and fromPopup are shared by every
 * instance of the page, and the id loaded here is sent back on save. IsLoading raises
 * PropertyChanged so bound views can follow the loading state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using bellato.Model;
using bellato.Component;
using Rg.Plugins.Popup.Extensions;
using bellato.Helper;
using System.ComponentModel;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContratantePage : ContentPage, INotifyPropertyChanged
    {
        public event EventHandler ModalHandler;
        /// <summary>
        /// Called with Usuario and EventArgs.Empty when leaving through Voltar or after a
        /// successful save; its return value is ignored.
        /// </summary>
        public Func<object, object, object> ModeloHandler { get; internal set; }
        public static Usuario Usuario { get; set; }
        public static int contratanteUsuarioId { get; set; }
        public List<LogoVideoDTO> Imagens { get; set; }

        public static ContratanteUsuario ContratanteUsuario { get; set; }

        private bool isLoading;

        /// <summary>
        /// Chooses, after a successful save, between closing this modal and pushing the dashboard.
        /// </summary>
        public static bool fromPopup { get; set; }

        public ContratantePage(Usuario usuario, bool _fromPopup = false)
        {
            InitializeComponent();
            fromPopup = _fromPopup;
            LoadPickers();

            Usuario = usuario;
            IsLoading = false;

            BindingContext = this;

            // Reset before loading, so a page opened for a user with no stored record saves with
            // id 0.
            contratanteUsuarioId = 0;

            // MontarTela is async void, so the constructor returns before the data arrives, and
            // the buttons get their handlers only when loading finishes.
            MontarTela();

            LoadHelp("Insira aqui os seus dados com atenção.", "ContratantePage");
        }

        /// <summary>
        /// Shows the help popup once per key: App.Database returns null for the key only until this
        /// method saves an item under it, so later visits skip the popup.
        /// </summary>
        async void LoadHelp(string _message, string nameKey)
        {
            var item = await App.Database.GetItemChaveAsync(nameKey);

            if (item == null)
            {
                await App.Database.SaveItemAsync(new TodoItem() { Done = true, Name = nameKey, Notes = _message });

                BasicPopup popup = new BasicPopup(_message);

                await Navigation.PushPopupAsync(popup, true);
            }
        }

        void LoadPickers()
        {
            pcTipoEmpresa.ItemsSource = Helper.PickersData.TipoEmpresa();
            pcAutonomo.ItemsSource = Helper.PickersData.SimNao();
        }

        /// <summary>
        /// Prefix joined with each item's pathUri to build the image address.
        /// </summary>
        public static string pathURL = "http://photo-server.example/server/fotos/";

        async void MontarTela()
        {
            IsLoading = true;

            ApiClient api = new ApiClient();

            var contr = new ContratanteUsuario() { UsuarioId = ContratantePage.Usuario.UsuarioId };
            var contratanteUsuario = await api.GetContratanteUsuario(contr);
            if (contratanteUsuario != null)
            {
                pcTipoEmpresa.SelectedItem = contratanteUsuario.TipoEmpresa;
                txtCargo.Text = contratanteUsuario.Cargo;
                txtEmpresa.Text = contratanteUsuario.Empresa;
                // Turns the boolean into the same "Sim"/"Não" text that the save compares against.
                pcAutonomo.SelectedItem = contratanteUsuario.Autonomo ? "Sim" : "Não";

                contratanteUsuarioId = contratanteUsuario.ContratanteUsuarioId;
            }

            var logoVideo = new LogoVideoDTO() { UsuarioId = ContratantePage.Usuario.UsuarioId };
            var videos = await api.GetLogoVideo(logoVideo);
            if (videos != null)
            {
                Imagens = videos;
            }
            else
            {
                // An empty list rather than null, so LoadFoto and the photos page always receive a
                // list.
                Imagens = new List<LogoVideoDTO>();
            }

            LoadFoto();
            LoadClickPhoto();

            btnSalvar.Clicked += BtnSalvar_Clicked;
            btnVoltar.Clicked += BtnVoltar_Clicked;
            btnExperiencia.Clicked += BtnExperiencia_Clicked;

            // Stays null when the service returns no record. Experience creates one when
            // it is missing.
            ContratanteUsuario = contratanteUsuario;
            IsLoading = false;
        }

        /// <summary>
        /// Loads the portfolio, attaches it to ContratanteUsuario (creating one with the user id if
        /// none was loaded), then opens the experience page modally with that object.
        /// </summary>
        private async void BtnExperiencia_Clicked(object sender, EventArgs e)
        {
            ApiClient api = new ApiClient();

            var port = new PortifolioContratante() { UsuarioId = ContratantePage.Usuario.UsuarioId };
            var lista = await api.GetPortifolio(port);
            if (lista != null && lista.Count > 0)
            {
                (ContratanteUsuario = ContratanteUsuario ?? new ContratanteUsuario { UsuarioId = ContratantePage.Usuario.UsuarioId }).Portifolios = lista;
            }
            else
            {
                // With no portfolio, an existing object keeps whatever Portifolios it already had.
                if (ContratanteUsuario == null)
                {
                    ContratanteUsuario = new ContratanteUsuario();
                    ContratanteUsuario.UsuarioId = ContratantePage.Usuario.UsuarioId;
                }
            }

            await Navigation.PushModalAsync(new ExperienciaContratarPage(ContratanteUsuario), true);
        }

        private async void BtnVoltar_Clicked(object sender, EventArgs e)
        {
            // The listener is notified before the modal is popped.
            ModeloHandler?.Invoke(Usuario, EventArgs.Empty);
            await Navigation.PopModalAsync();
        }

        private async void BtnSalvar_Clicked(object sender, EventArgs e)
        {
            // Company needs at least 3 characters (for example "AB" is rejected), position must be
            // non-empty and a company type chosen; the self-employed picker is optional, since a
            // null selection becomes false below.
            if (string.IsNullOrEmpty(txtEmpresa.Text) || txtEmpresa.Text.Length < 3 || string.IsNullOrEmpty(txtCargo.Text) || pcTipoEmpresa.SelectedIndex < 0)
            {
                await DisplayAlert("bellato", "Problemas ao salvar dados.", "Ok");
                return;
            }

            IsLoading = true;

            // A fresh object carries only the form fields, flags and the loaded id.
            ContratanteUsuario contratante = new ContratanteUsuario();

            contratante.UsuarioId = Usuario.UsuarioId;
            contratante.Empresa = txtEmpresa.Text;
            contratante.TipoEmpresa = pcTipoEmpresa.SelectedItem.ToString();
            contratante.Cargo = txtCargo.Text;
            contratante.Autonomo = pcAutonomo.SelectedItem?.ToString() == "Sim" ;
            contratante.st = true;
            contratante.dtcriacao = DateTime.Now;
            // The id read in MontarTela, or 0 when no record was loaded.
            contratante.ContratanteUsuarioId = contratanteUsuarioId;

            ApiClient api = new ApiClient();
            var result = await api.SaveContratanteUsuario(contratante);
            if (result == null)
            {
                IsLoading = false;
                await DisplayAlert("bellato", "Problemas ao salvar dados.", "Ok");
            }
            else
            {
                IsLoading = false;
                await DisplayAlert("bellato", "Dados salvo com sucesso!", "Ok");
                
                ModeloHandler?.Invoke(Usuario, EventArgs.Empty);
                if (fromPopup)
                {
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await Navigation.PushAsync(new DashboardContratarPage(Usuario, false));
                }                
            }

            // Runs after both a failed and a successful save, so the shared object always ends up
            // holding the form values.
            ContratanteUsuario = contratante;
        }

        /// <summary>
        /// Bound property; every set, even to the same value, raises PropertyChanged.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// With an empty list the image keeps its current source.
        /// </summary>
        void LoadFoto()
        {
            if (Imagens != null && Imagens.Count > 0)
            {

                imgAleatoria.Source = LoadImageSource();
            }
        }

        async void ClickFoto()
        {
            FotosVideosContratarPage contratarPage = new FotosVideosContratarPage(Imagens, Usuario);

            // The photos page passes the updated list back as o; it replaces Imagens and a new
            // random image is picked. The lambda returns null because the handler type needs a
            // return value.
            contratarPage.ModalHandler += (object o, object args) =>
            {
                Imagens = (List<LogoVideoDTO>)o;
                LoadFoto();

                return null;
            };

            await Navigation.PushModalAsync(contratarPage, true);

        }

        void LoadClickPhoto()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                ClickFoto();
            };
            imgAleatoria.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Shuffles by ordering on random keys and takes the first: for three items with keys 7, 2
        /// and 9, the one with key 2 is shown. The image is cached for 5 days.
        /// </summary>
        UriImageSource LoadImageSource()
        {
            Random rnd = new Random();
            List<LogoVideoDTO> itens = Imagens.ToList();

            var listaOrder = itens.OrderBy(item => rnd.Next());
            var imagensView = listaOrder.FirstOrDefault();

            UriImageSource retorno = new UriImageSource
            {
                Uri = new Uri(LoadImagenSource(imagensView)),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5, 0, 0, 0)
            };

            return retorno;
        }

        /// <summary>
        /// A null item adds nothing to the prefix, because concatenating null gives an empty
        /// string, so the result is pathURL alone.
        /// </summary>
        string LoadImagenSource(LogoVideoDTO it)
        {
            string urlback = it?.pathUri;
            return pathURL + urlback;
        }

        /// <summary>
        /// Returning true consumes the hardware back press; BtnVoltar_Clicked does the notification
        /// and the pop instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BtnVoltar_Clicked(this, null);
            return true;
        }
    }
}
