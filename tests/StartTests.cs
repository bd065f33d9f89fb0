/*
 * Checks the login and registration screens against input errors, and checks that a page's help
 * popup appears only on the first visit.
 */
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LoginRefusesMalformedEmail()
        {
            var phone = AppRun.Start();
            var output = phone.Run("type txtEmail x", "type txtSenha 123456", "tap btnLogin");
            Assert.Contains("alert: bellato: E-mail em formato incorreto!", output);
        }

        [Fact]
        public void HelpPopupShowsOnlyTheFirstTime()
        {
            var phone = AppRun.Start();
            // The first visit to CadastrarPage shows its help popup. After it is dismissed and the
            // user goes back, a second visit must render the page with no popup at all.
            var first = phone.Run("tap Cadastrar-se");
            Assert.Contains("page: CadastrarPage", first);
            Assert.Contains("popup: Cadastre-se para ter acesso ao bellato.", first);
            phone.Run("tap OK");
            phone.Run("back");
            var again = phone.Run("tap Cadastrar-se");
            Assert.Contains("page: CadastrarPage", again);
            Assert.DoesNotContain("popup:", again);
        }

        [Fact]
        public void RegisterRefusesDifferingPasswords()
        {
            var phone = AppRun.Start();
            // "tap OK" dismisses the registration help popup before any fields are typed.
            phone.Run("tap Cadastrar-se", "tap OK");
            var output = phone.Run("type txtNome Ana Lima", "type txtEmail ana@mail.example", "type txtCpf 12345678901",
                "type txtTelefone 1133334444", "type txtSenha segredo1", "type txtConfirmarSenha segredo2", "tap Salvar");
            // Every field is valid except that the two passwords differ, so this alert is the only
            // expected error.
            Assert.Contains("alert: bellato: Senhas não conferem", output);
        }
    }
}
