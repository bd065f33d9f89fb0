/*
 * Tests the worker ("Trabalhar") profile by driving AppRun's scripted phone: saving measurements
 * and pickers, adding and removing experiences, and uploading a photo into a slot. Persistence is
 * checked by starting the app again with keepDatabase: true and logging in with the same email.
 */
using Xunit;

namespace Tests
{
    public class WorkerTests
    {
        [Fact]
        public void ProfileSavesAndShowsAfterANewLogin()
        {
            var email = AppRun.NewEmail("elis");
            var phone = AppRun.NewUserWithRole(email, "Trabalhar");
            var saved = phone.Run("pick SDAltura 172", "pick SDPeso 61", "pick pcOlhos Verde", "pick pcCabelo Loiro", "pick pcPele Outros (a)",
                "pick pcTipoModelo Hostess", "pick pcGenero Feminino", "pick pcEstado RJ", "pick pcCidade Niterói(RJ)",
                "pick dtNascimento 1996-03-10", "tap Salvar", "answer Ok");
            Assert.Contains("alert: bellato: Dados salvo com sucesso!", saved);
            Assert.Contains("page: DashboardTrabalharPage", saved);

            phone = AppRun.Start(keepDatabase: true);
            phone.Login(email);
            var dashboard = phone.Run("show");
            Assert.Contains("Label \"Maria souza\"", dashboard);
            Assert.Contains("Label \"Niterói(RJ)\"", dashboard);
            Assert.Contains("Label \"Hostess\"", dashboard);
            // SDAltura was picked as 172 and is shown on the dashboard as 1.72.
            Assert.Contains("Label \"1.72\"", dashboard);

            // Reopening the profile must restore each picker and the birth date from stored data,
            // not just the dashboard labels.
            var profile = phone.Run("tap stMedidasEsquerdaV", "show");
            Assert.Contains("pcCidade title=\"Cidade\" selected=\"Niterói(RJ)\"", profile);
            Assert.Contains("pcCabelo title=\"Cabelo\" selected=\"Loiro\"", profile);
            Assert.Contains("dtNascimento date=1996-03-10", profile);

            phone = AppRun.NewUserWithRole(AppRun.NewEmail("lia"), "Trabalhar");
            // A second worker must not see the first worker's city.
            Assert.DoesNotContain("Niterói(RJ)", phone.Run("back") + phone.CloseHelp() + phone.Run("show"));
        }

        [Fact]
        public void ExperiencesAreAddedAndRemoved()
        {
            var phone = AppRun.NewUserWithRole(AppRun.NewEmail("fabi"), "Trabalhar");
            phone.Run("tap Experiência");
            phone.CloseHelp();
            // Tapping Adicionar with no name and no year must be refused.
            Assert.Contains("alert: bellato: Ano e nome do evento obrigatórios?", phone.Run("tap Adicionar"));
            // Three experiences are entered, the second via "done txtAno" instead of Adicionar.
            // Then "x#3" removes the third, "Mostra Arte", before saving.
            phone.Run("answer Ok", "type txtNome Desfile Verão", "type txtAno 2019", "tap Adicionar",
                "type txtNome Feira Auto", "type txtAno 2021", "done txtAno", "type txtNome Mostra Arte", "type txtAno 2020", "tap Adicionar",
                "tap x#3", "tap Salvar", "answer Ok", "tap Voltar");
            phone.CloseHelp();
            var dashboard = phone.Run("show");
            Assert.DoesNotContain("Mostra Arte", dashboard);
            Assert.Contains("Label \"Desfile Verão em 2019\"", dashboard);
            Assert.Contains("Label \"Feira Auto em 2021\"", dashboard);

            // This second round has no CloseHelp, because the Experiência help was already
            // dismissed once. The first "x" removes "Desfile Verão", leaving only "Feira Auto".
            phone.Run("tap stExpH", "tap Experiência", "tap x", "tap Salvar", "answer Ok", "tap Voltar");
            dashboard = phone.Run("show");
            Assert.DoesNotContain("Desfile Verão", dashboard);
            Assert.Contains("Label \"Feira Auto em 2021\"", dashboard);
        }

        [Fact]
        public void PhotoIsUploadedIntoASlotAndKept()
        {
            var email = AppRun.NewEmail("gabi");
            var phone = AppRun.NewUserWithRole(email, "Trabalhar");
            phone.Run("tap imgAleatoria");
            phone.CloseHelp();
            // Before saving, slot imagem3 points at the local foto.png in the test's base
            // directory.
            Assert.Contains("imagem3 source=" + System.IO.Path.Combine(System.AppContext.BaseDirectory, "foto.png"), phone.Run("tap imagem3", "show"));
            phone.Run("tap Salvar", "tap Voltar");

            phone = AppRun.Start(keepDatabase: true);
            phone.Login(email);
            // After a new login, the dashboard photo and slot imagem3 both point at server URLs
            // with 32-hex-digit file names.
            Assert.Matches("imgFoto source=http://media-server.example/server/fotos/[0-9a-f]{32}\\.png", phone.Run("show"));
            Assert.Matches("imagem3 source=http://fotos-server.example/server/fotos/[0-9a-f]{32}\\.png", phone.Run("tap imgFoto", "show"));
        }
    }
}
