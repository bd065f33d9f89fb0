using System;
using System.IO;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the backend stand-in once on 127.0.0.1, points the app at it, and starts the app in the platform
    /// stand-in with an empty local database of its own.
    /// </summary>
    static class AppRun
    {
        static AppRun()
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "bellato-tests-" + Guid.NewGuid()));
            Environment.SetEnvironmentVariable("BELLATO_GALLERY", Path.Combine(AppContext.BaseDirectory, "foto.png"));
            var backend = Backend.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
            backend.StartAsync().Wait();
            var url = backend.Urls.First();
            Environment.SetEnvironmentVariable("BELLATO_API_URL", url + "/server/API/");
            Environment.SetEnvironmentVariable("BELLATO_PAY_URL", url + "/v2/");
        }

        public static Phone Start(bool keepDatabase = false)
        {
            var phone = Phone.Start();
            if (!keepDatabase)
                foreach (var item in bellato.App.Database.GetItemsAsync().Result)
                    bellato.App.Database.DeleteItemAsync(item).Wait();
            phone.Take();
            return phone;
        }

        /// <summary>Runs the lines and answers what they printed.</summary>
        public static string Run(this Phone phone, params string[] lines)
        {
            var output = "";
            foreach (var line in lines) output += phone.Run(line);
            return output;
        }

        public static string NewEmail(string name) => $"{name}.{Guid.NewGuid():N}@mail.example";

        /// <summary>Registers through LoginPage and CadastrarPage; leaves the app on DashboardPage.</summary>
        public static string Register(this Phone phone, string email, string senha = "segredo1", string nome = "maria souza") =>
            phone.Run("tap Cadastrar-se") + phone.CloseHelp() + phone.Run("type txtNome " + nome, "type txtEmail " + email, "type txtCpf 12345678901",
                "type txtTelefone 11999998888", "type txtSenha " + senha, "type txtConfirmarSenha " + senha, "tap Salvar", "answer Ok");

        /// <summary>Logs in from LoginPage.</summary>
        public static string Login(this Phone phone, string email, string senha = "segredo1") =>
            phone.Run("type txtEmail " + email, "type txtSenha " + senha, "tap Entrar");

        /// <summary>Closes the help popups that are open.</summary>
        public static string CloseHelp(this Phone phone)
        {
            var output = "";
            while (phone.Run("show").StartsWith("popup:")) output += phone.Run("tap OK");
            return output;
        }

        /// <summary>A new user who chose a role and accepted its terms, at the first dashboard (the profile page on top).</summary>
        public static Phone NewUserWithRole(string email, string role)
        {
            var phone = Start();
            phone.Register(email);
            phone.CloseHelp();
            phone.Run("tap " + role);
            phone.CloseHelp();
            phone.Run("tap Aceitar Termo");
            phone.CloseHelp();
            return phone;
        }
    }
}
