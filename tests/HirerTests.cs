/*
 * Tests the hirer ("Contratar") profile by driving the app through AppRun's scripted phone, which
 * takes command strings and returns the rendered output for text assertions. Each test starts from
 * a freshly registered hirer and fills in the company data, portfolio events or logo. Some tests
 * then start the app again with keepDatabase: true and log in with the same email, so their
 * assertions check what persisted rather than what is still on screen.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class HirerTests
    {
        [Fact]
        public void CompanyProfileSavesAndShowsAfterANewLogin()
        {
            var email = AppRun.NewEmail("ivo");
            var phone = AppRun.NewUserWithRole(email, "Contratar");
            // The first save uses the two-letter company "Ev" and must fail with the save-problem
            // alert. The alert is still open when the next Run begins, which is why that Run
            // starts with "answer Ok".
            Assert.Contains("alert: bellato: Problemas ao salvar dados.", phone.Run("type txtEmpresa Ev", "type txtCargo Produtor", "tap Salvar"));
            // After the alert is dismissed, this retypes a longer company name and sets the two
            // pickers. The trailing "answer Ok" dismisses the success alert that the assertions
            // below look for in this same output.
            var saved = phone.Run("answer Ok", "type txtEmpresa Eventos Brasil", "pick pcTipoEmpresa Serviços", "pick pcAutonomo Sim", "tap Salvar", "answer Ok");
            Assert.Contains("alert: bellato: Dados salvo com sucesso!", saved);
            Assert.Contains("page: DashboardContratarPage", saved);
            phone.CloseHelp();
            // Both Run calls in the array are made before the loop starts, in order: the first
            // captures the dashboard as it is, and the second re-opens the profile, saves again
            // and shows the dashboard. Assert.Single then checks that re-saving does not duplicate
            // the name or phone labels.
            foreach (var dashboardNow in new[] { phone.Run("show"), phone.Run("tap stMedidasDireitaV", "tap Salvar", "answer Ok", "show") })
            {
                Assert.Single(Regex.Matches(dashboardNow, "Label \"Maria souza\""));
                Assert.Single(Regex.Matches(dashboardNow, "Label \"Fone: 11999998888\""));
            }

            // A new app start plus a login means the labels below can only come from stored data.
            // The name "Maria souza" is never typed in this test.
            phone = AppRun.Start(keepDatabase: true);
            phone.Login(email);
            var dashboard = phone.Run("show");
            Assert.Contains("Label \"Maria souza\"", dashboard);
            Assert.Contains("Label \"Eventos Brasil\"", dashboard);
            Assert.Contains("Label \"Serviços\"", dashboard);
            Assert.Contains("Label \"Sim\"", dashboard);

            phone = AppRun.NewUserWithRole(AppRun.NewEmail("leo"), "Contratar");
            // A second hirer's dashboard, built from the back, CloseHelp and show outputs, must
            // not contain the first hirer's company, so profiles do not leak between accounts.
            Assert.DoesNotContain("Eventos Brasil", phone.Run("back") + phone.CloseHelp() + phone.Run("show"));
        }

        [Fact]
        public void PortfolioEventsAreAddedAndRemoved()
        {
            var phone = AppRun.NewUserWithRole(AppRun.NewEmail("jane"), "Contratar");
            phone.Run("tap Experiência");
            phone.CloseHelp();
            // The first event is added with "tap Adicionar", and the second is entered by
            // finishing txtAno with "done". After saving, the list is reopened and the first "x"
            // removes "Congresso Saúde", so only "Feira Moda" should remain.
            phone.Run("type txtNome Congresso Saúde", "type txtAno 2022", "tap Adicionar",
                "type txtNome Feira Moda", "type txtAno 2023", "done txtAno", "tap Salvar", "answer Ok",
                "tap Experiência", "tap x", "tap Salvar", "answer Ok", "tap Voltar");
            phone.CloseHelp();
            var dashboard = phone.Run("show");
            Assert.DoesNotContain("Congresso Saúde", dashboard);
            Assert.Contains("Label \"Feira Moda em 2023\"", dashboard);
        }

        [Fact]
        public void LogoIsUploadedAndShownOnTheDashboard()
        {
            var phone = AppRun.NewUserWithRole(AppRun.NewEmail("kaio"), "Contratar");
            phone.Run("tap imgAleatoria");
            phone.CloseHelp();
            phone.Run("tap imagem1", "tap Salvar", "tap Voltar");
            phone.CloseHelp();
            // After upload, the image points at the media host under a 32-hex-digit file name
            // instead of a local path.
            Assert.Matches("imgFoto source=http://media.example/server/fotos/[0-9a-f]{32}\\.png", phone.Run("show"));
        }
    }
}
