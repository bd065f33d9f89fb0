/*
 * Runs a sign-in screen that binds to itself, so a loading flag can be shown while work runs. The
 * constructor wires the buttons, the Enter key on both entries and a tap on the forgot-password
 * label, then fills the email box from a locally stored record keyed "email". Signing in checks
 * the email validator and both fields, then calls the API login. On success it stores the email
 * once, clears the form and goes either to terms handling or to the dashboard. Password recovery
 * sends the typed email to the API and reports the result.
 */
using CustomRenderer;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using bellato.Model;
using bellato.Helper;

namespace bellato
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage, INotifyPropertyChanged
    {
        bool isLoading;

        public LoginPage()
        {
            // The page is its own binding source, so XAML bindings such as IsLoading resolve
            // against this instance.
            BindingContext = this;

            IsLoading = true;

            InitializeComponent();

            imgPaper.Source = Imagens.FundoAleatorio();

            NavigationPage.SetHasNavigationBar(this, false);

            btnLogin.Clicked += BtnLogin_Clicked;

            btnCadastrar.Clicked += BtnCadastrar_Clicked;

            txtEmail.Completed += TxtEmail_Completed;

            txtSenha.Completed += TxtSenha_Completed;

            IsLoading = false;

            // Not awaited: the stored email appears in txtEmail whenever the database read
            // finishes, which can be after the constructor has returned.
            LoadLogin();

            TapGestureRecognizer _tapGesture = new TapGestureRecognizer();
            _tapGesture.Tapped += (s, e) => { EsqueciMinhaSenha(); };
            lblEsqueciMinhaSenha.GestureRecognizers.Add(_tapGesture);

        }

        /// <summary>
        /// An email must already be typed; otherwise the user only gets a prompt and the API is not
        /// called. The loading flag is cleared only after the result alert is dismissed.
        /// </summary>
        async void EsqueciMinhaSenha()
        {
            if (string.IsNullOrEmpty(txtEmail.Text))
            {
                await DisplayAlert("bellato", "Escreva seu endereço de email e depois toque em esqueci minha senha!", "Ok");
                return;
            }

            IsLoading = true;

            ApiClient api = new ApiClient();
            if (await api.EsqueciMinhaSenha(txtEmail.Text))
            {
                await DisplayAlert("bellato", "Sua nova senha foi enviada para seu email!", "Ok");
            }
            else
            {
                await DisplayAlert("bellato", "Tentamos enviar uma nova senha para seu email, mas tivemos problemas! Entre em contato por email: atendimento@suporte.example", "Ok");
            }

            IsLoading = false;
        }

        async void LoadLogin()
        {
            // Reads the record written after a first successful login; its Notes field holds the
            // email.
            var login = await App.Database.GetItemChaveAsync("email");
            if (login != null)
            {
                txtEmail.Text = login.Notes;
            }
        }

        void TxtSenha_Completed(object sender, EventArgs e)
        {
            // Pressing Enter in the password field submits exactly as the login button does.
            BtnLogin_Clicked(sender,e);
        }

        void TxtEmail_Completed(object sender, EventArgs e)
        {
            // Enter in the email field moves focus on to the password field.
            txtSenha.Focus();
        }

        async void BtnCadastrar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CadastrarPage());
        }

        async void BtnLogin_Clicked(object sender, EventArgs e)
        {

            try
            {
                IsLoading = true;

                ApiClient api = new ApiClient();

                // Runs before the empty-field test, so a rejected format shows this alert rather
                // than the registration offer.
                if (!emailValidator.IsValid)
                {
                    IsLoading = false;
                    await DisplayAlert("bellato", "E-mail em formato incorreto!", "Ok");
                    return;
                }

                // A blank field is treated like a failed login and offers to open registration.
                if (string.IsNullOrEmpty(txtEmail.Text) || string.IsNullOrEmpty(txtSenha.Text))
                {
                    IsLoading = false;
                    bool r = await DisplayAlert("bellato", "Usuario ou senha incorretos, deseja se cadastrar?", "Sim", "Não");
                    if (r)
                    {
                        IsLoading = false;
                        await Navigation.PushAsync(new CadastrarPage());
                    }
                    return;
                }

                // A null result means the credentials were rejected; exceptions from the call go
                // to the catch below.
                var usuario = await api.Login(txtEmail.Text, txtSenha.Text);
                if (usuario == null)
                {
                    IsLoading = false;
                    var ret = await DisplayAlert("Dados?", "Usuario ou senha incorretos, deseja se cadastrar?", "Sim", "Não");
                    if (ret)
                        await Navigation.PushAsync(new CadastrarPage());
                }
                else
                {
                    IsLoading = false;

                    var login = await App.Database.GetItemChaveAsync("email");
                    // Saved only when no record exists, so a later login with another email leaves
                    // the first one stored and prefilled.
                    if (login == null)
                    {
                        await App.Database.SaveItemAsync(new TodoItem() { Done = true, Name = "email", Notes = txtEmail.Text });
                    }

                    txtEmail.Text = "";
                    txtSenha.Text = "";

                    if (usuario.Termos != null && usuario.Termos.Count > 0)
                    {
                        // True when any term has TipoTermo "1": terms of types "2" and "1" give
                        // true, only "2" gives false.
                        var exibicao = usuario.Termos.Where(x => x.TipoTermo == "1").Count() > 0;

                        DirecionarTermos.Load(usuario, exibicao, Navigation, false);
                    }
                    else
                        await Navigation.PushAsync(new DashboardPage(usuario));
                }
            }
            catch (Exception ex)
            {
                // Any failure clears the spinner and says so, leaving the form ready for another try.
                IsLoading = false;
                // The exception text is appended to the alert so the user sees the cause.
                var erro = ex.Message;
                await DisplayAlert("bellato", "Problemas ao entrar, tente novamente. " + erro, "Ok");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Hides the inherited event. Because the class lists INotifyPropertyChanged again,
        /// subscribers through that interface, such as bindings, get this event, which only
        /// RaisePropertyChanged fires.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}
