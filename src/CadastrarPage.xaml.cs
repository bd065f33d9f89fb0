using System;
using bellato.Model;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace bellato
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CadastrarPage : ContentPage
	{
		public CadastrarPage()
		{
			InitializeComponent();
            btnSalvar.Clicked += BtnSalvar_Clicked;
            // Completed handlers are attached after InitializeComponent, because the entries must
            // exist before their events are hooked.
            LoadCompleteds();
            // LoadHelp is async void, so the constructor returns before the database lookup
            // finishes and the popup appears afterwards.
            LoadHelp("Cadastre-se para ter acesso ao bellato.", "CadastrarPage");
        }

        /// <summary>
        /// Focus chain: name, email, CPF, phone, mobile, password, confirm password, then submit.
        /// </summary>
        private void LoadCompleteds()
        {
            txtNome.Completed += TxtNome_Completed;
            txtEmail.Completed += TxtEmail_Completed;
            txtCpf.Completed += TxtCpf_Completed;
            txtTelefone.Completed += TxtTelefone_Completed;
            txtCelular.Completed += TxtCelular_Completed;
            txtSenha.Completed += TxtSenha_Completed;
            txtConfirmarSenha.Completed += TxtConfirmarSenha_Completed;
        }

        private void TxtConfirmarSenha_Completed(object sender, EventArgs e)
        {
            // Pressing Enter on the confirm-password field submits the form; null is passed as
            // EventArgs, which the handler never reads.
            BtnSalvar_Clicked(this, null);
        }

        private void TxtSenha_Completed(object sender, EventArgs e)
        {
            txtConfirmarSenha.Focus();
        }

        private void TxtCelular_Completed(object sender, EventArgs e)
        {
            txtSenha.Focus();
        }

        private void TxtTelefone_Completed(object sender, EventArgs e)
        {
            txtCelular.Focus();
        }

        private void TxtCpf_Completed(object sender, EventArgs e)
        {
            txtTelefone.Focus();
        }

        private void TxtEmail_Completed(object sender, EventArgs e)
        {
            txtCpf.Focus();
        }

        private void TxtNome_Completed(object sender, EventArgs e)
        {
            txtEmail.Focus();
        }

        async void LoadHelp(string _message, string nameKey)
        {
            var chavealerta = await App.Database.GetItemChaveAsync(nameKey);

            if (chavealerta == null)
            {
                await App.Database.SaveItemAsync(new TodoItem() { Done = true, Name = nameKey, Notes = _message });

                var popup = new Component.BasicPopup(_message);
                //exibe popup
                await Navigation.PushPopupAsync(popup, true);
            }
        }

        async void BtnSalvar_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The mobile field is optional; the first failing check shows its alert and ends
                // the method.
                if (string.IsNullOrEmpty(txtEmail.Text) || string.IsNullOrEmpty(txtNome.Text) || string.IsNullOrEmpty(txtSenha.Text) || string.IsNullOrEmpty(txtTelefone.Text))
                {
                    await DisplayAlert("bellato", "Dados obrigátorios não preenchidos", "Ok");
                    return;
                }

                if (txtSenha.Text != txtConfirmarSenha.Text)
                {
                    await DisplayAlert("bellato", "Senhas não conferem", "Ok");
                    return;
                }

                // Runs after the match check, so "abc12" typed twice passes the comparison and
                // then fails here, because 5 < 6.
                if (txtSenha.Text.Length < 6)
                {
                    await DisplayAlert("bellato", "A senha deve ser de no mínimo 6 caracteres.", "Ok");
                    return;
                }

                // Only length is checked: an 11-character CPF passes, and so does a 14-character
                // formatted value; the content is not validated.
                if (string.IsNullOrEmpty(txtCpf.Text) || txtCpf.Text.Length < 11)
                {
                    await DisplayAlert("bellato", "Cpf ou Cnpj em formato incorreto.", "Ok");
                    return;
                }

                if (!emailValidator.IsValid)
                {
                    await DisplayAlert("bellato", "E-mail em formato incorreto!", "Ok");
                    return;
                }

                // The button stays disabled while the request is awaited, so it cannot be pressed
                // again, and every exit path below re-enables it.
                this.btnSalvar.IsEnabled = false;
                this.btnSalvar.Text = "Aguarde...";

                var usuario = new Usuario();
                // Zero is a placeholder; the id the server assigns is copied in after a successful
                // save.
                usuario.UsuarioId = 0;
                usuario.Nome = txtNome.Text;
                usuario.Senha = txtSenha.Text;
                usuario.Telefone = txtTelefone.Text;
                usuario.Celular = txtCelular.Text;
                usuario.CPF = txtCpf.Text;
                usuario.Email = txtEmail.Text;
                usuario.st = true;
                usuario.dtcriacao = DateTime.Now;

                var api = new ApiClient();

                var result = await api.SaveUsuario(usuario);

                // A null result means no response object came back, which is handled apart from a
                // failure reported by the server.
                if (result == null)
                {
                    this.btnSalvar.IsEnabled = true;
                    this.btnSalvar.Text = "Salvar";

                    await DisplayAlert("bellato", "Problemas ao salvar dados.", "Ok");
                    return;
                }
                else
                {
                    this.btnSalvar.IsEnabled = true;
                    this.btnSalvar.Text = "Salvar";

                    if (result.Sucesso)
                    {
                        await DisplayAlert("bellato", "Dados salvo com sucesso!", "Ok");

                        // Copying the server id gives DashboardPage the stored user rather than
                        // the unsaved one.
                        usuario.UsuarioId = result.Objeto.UsuarioId;

                        await Navigation.PushAsync(new DashboardPage(usuario));
                    }
                    else
                    {
                        await DisplayAlert("bellato", "Problemas ao salvar dados." + result.Mensagem, "Ok");
                        return;
                    }
                }
            }
            catch
            {
                // Any exception from the request, the alerts or navigation ends here and restores
                // the button.
                this.btnSalvar.IsEnabled = true;
                this.btnSalvar.Text = "Salvar";

                await DisplayAlert("bellato", "Problemas ao salvar dados. Tente novamente mais tarde.", "Ok");
            }
        }
	}
}
