/*
 * Drives the app through the Phone commands and checks its printed lines, such as "alert:",
 * "page:" and "opened:". Each test starts the app with AppRun.Start, which empties the local
 * database unless keepDatabase is set. Each account gets a unique email from NewEmail, so the
 * backend, which keeps accounts between starts, never sees one twice. Several tests register,
 * start the app again and log in, so what they check must come from the backend or from the kept
 * local database.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class AccountTests
    {
        [Fact]
        public void RegisterOpensDashboardAndRefusesAUsedEmail()
        {
            var phone = AppRun.Start();
            var email = AppRun.NewEmail("ana");
            var first = phone.Register(email);
            Assert.Contains("alert: bellato: Dados salvo com sucesso!", first);
            Assert.Contains("page: DashboardPage", first);

            // Two backs take the app from DashboardPage to the page where Register begins, so the
            // second Register runs the same steps and reaches the backend's refusal of a used
            // email.
            phone.CloseHelp();
            phone.Run("back", "back");
            var again = phone.Register(email);
            Assert.Contains("alert: bellato: Problemas ao salvar dados. Este e-mail já está cadastrado.", again);
            Assert.DoesNotContain("page: DashboardPage", again);
        }

        [Theory]
        [InlineData("", "segredo1", "12345678901", "Dados obrigátorios não preenchidos")]
        [InlineData("ana@mail.example", "abc", "12345678901", "A senha deve ser de no mínimo 6 caracteres.")]
        [InlineData("ana@mail.example", "segredo1", "1234", "Cpf ou Cnpj em formato incorreto.")]
        [InlineData("ana@mail.example", "segredo1", null, "Cpf ou Cnpj em formato incorreto.")]
        [InlineData("ana-mail.example", "segredo1", "12345678901", "E-mail em formato incorreto!")]
        public void RegisterChecksTheForm(string email, string senha, string cpf, string alert)
        {
            // Keeps the local database, since only the alert for the refused form is checked.
            var phone = AppRun.Start(keepDatabase: true);
            phone.Run("tap Cadastrar-se");
            phone.CloseHelp();
            // With a null cpf, "show" only prints the screen, so txtCpf stays empty while the
            // other lines run as usual.
            var output = phone.Run("type txtNome Ana", "type txtEmail " + email, cpf == null ? "show" : "type txtCpf " + cpf,
                "type txtTelefone 1133334444", "type txtSenha " + senha, "type txtConfirmarSenha " + senha, "tap Salvar");
            Assert.Contains("alert: bellato: " + alert, output);
        }

        [Fact]
        public void LoginWithoutTermsOpensDashboardAndRemembersTheEmail()
        {
            var email = AppRun.NewEmail("bia");
            var phone = AppRun.Start();
            phone.Register(email);
            // A new start empties the local database, so this login depends on the account the
            // backend kept.
            phone = AppRun.Start();
            Assert.Contains("alert: Dados?: Usuario ou senha incorretos, deseja se cadastrar? [Sim|Não]", phone.Login(email, "errada"));
            // Answering Sim to the wrong-password question opens the registration page.
            Assert.Contains("page: CadastrarPage", phone.Run("answer Sim"));
            phone.CloseHelp();
            phone.Run("back");
            Assert.Contains("page: DashboardPage", phone.Login(email));

            // Restarting with the local database kept shows that a successful login remembers the
            // email in txtEmail.
            phone = AppRun.Start(keepDatabase: true);
            Assert.Contains($"txtEmail text=\"{email}\"", phone.Run("show"));
        }

        [Fact]
        public void ForgotPasswordSendsANewOneThatWorks()
        {
            var email = AppRun.NewEmail("carla");
            var phone = AppRun.Start();
            phone.Register(email);
            phone = AppRun.Start();
            Assert.Contains("Escreva seu endereço de email e depois toque em esqueci minha senha!", phone.Run("tap Esqueci minha senha"));
            phone.Run("answer Ok", "type txtEmail " + email);

            // The new password arrives only on standard output, so Console.Out is captured for the
            // one tap and restored in finally, even if Run throws.
            var mail = new StringWriter();
            var console = Console.Out;
            Console.SetOut(mail);
            string output;
            try { output = phone.Run("tap Esqueci minha senha"); }
            finally { Console.SetOut(console); }
            Assert.Contains("alert: bellato: Sua nova senha foi enviada para seu email!", output);
            var senha = Regex.Match(mail.ToString(), "your new password is (\\S+)").Groups[1].Value;

            phone.Run("answer Ok");
            // Once the new password is sent, the one chosen at registration is refused, and Não
            // dismisses the question.
            Assert.Contains("Usuario ou senha incorretos", phone.Login(email, "segredo1"));
            phone.Run("answer Não");
            Assert.Contains("page: DashboardPage", phone.Login(email, senha));
        }

        [Theory]
        [InlineData("Trabalhar", "ModeloPage", "DashboardTrabalharPage")]
        [InlineData("Contratar", "ContratantePage", "DashboardContratarPage")]
        public void AcceptingTheTermsOfARoleLeadsToItsDashboard(string role, string profilePage, string dashboard)
        {
            var email = AppRun.NewEmail("dani");
            var phone = AppRun.Start();
            phone.Register(email);
            phone.CloseHelp();
            // CloseHelp's output is appended because the TermosPage line may be printed while the
            // help popups close.
            Assert.Contains("page: TermosPage", phone.Run("tap " + role) + phone.CloseHelp());
            Assert.Contains("opened: http://bellato.example/termosversaofinalmarco2018.pdf", phone.Run("tap txtTermo"));
            Assert.Contains("page: " + profilePage, phone.Run("tap Aceitar Termo") + phone.CloseHelp());
            Assert.Contains("page: " + dashboard, phone.Run("tap Voltar"));

            // After a restart, logging in goes straight to the role's dashboard, so accepting the
            // terms was saved.
            phone = AppRun.Start(keepDatabase: true);
            Assert.Contains("page: " + dashboard, phone.Login(email));
        }
    }
}
