/*
 * Tests the hirer's event wizard end to end: briefing, staffing totals, requirement search,
 * approval or replacement of workers, payment, and the direct payment client. Workers is an xUnit
 * class fixture, built once for WizardTests and shared by all its tests, so searches run against
 * the same registered workers. HirerAtBriefing builds a new hirer for each test, and
 * AskForTwoReceptionists takes that hirer from the briefing to the search results. A "#n" suffix
 * on a control name addresses the nth control with that name.
 */
using System;
using Xunit;

namespace Tests
{
    /// <summary>Two workers with profiles and photos in one city, registered once through the app's pages.</summary>
    public class Workers
    {
        /// <summary>
        /// These field initializers run before the constructor body, so both emails exist before
        /// Create registers them.
        /// </summary>
        public string First = AppRun.NewEmail("nina"), Second = AppRun.NewEmail("olga");

        public Workers()
        {
            Create(First, "Nina Prado");
            Create(Second, "Olga Reis");
            // The third worker is registered in a different city and is not kept. The search test
            // relies on her being absent from Sorocaba results.
            Create(AppRun.NewEmail("paula"), "Paula Elsewhere", "Mairinque(SP)");
        }

        static void Create(string email, string nome, string cidade = "Sorocaba(SP)")
        {
            var phone = AppRun.Start();
            phone.Register(email, nome: nome);
            phone.CloseHelp();
            phone.Run("tap Trabalhar");
            phone.CloseHelp();
            phone.Run("tap Aceitar Termo");
            phone.CloseHelp();
            phone.Run("pick pcTipoModelo Recepcionista", "pick pcGenero Feminino", "pick pcCabelo Loiro", "pick pcPele Branco (a)",
                "pick pcCidade " + cidade, "pick dtNascimento 1995-05-01", "tap imgAleatoria");
            phone.CloseHelp();
            // Salvar is tapped twice, once for the photo page and once for the profile, and
            // "answer Ok" dismisses the save alert.
            phone.Run("tap imagem1", "tap Salvar", "tap Salvar", "answer Ok");
        }
    }

    public class WizardTests : IClassFixture<Workers>
    {
        readonly Workers workers;
        public WizardTests(Workers workers) { this.workers = workers; }

        /// <summary>A new hirer on BriefingPage, having described an event in the given city.</summary>
        static Host.Phone HirerAtBriefing(string cidade = "Sorocaba(SP)")
        {
            var phone = AppRun.NewUserWithRole(AppRun.NewEmail("rui"), "Contratar");
            phone.Run("type txtEmpresa Eventos Brasil", "type txtCargo Produtor", "pick pcTipoEmpresa Serviços", "tap Salvar", "answer Ok");
            phone.CloseHelp();
            phone.Run("tap briefing");
            phone.CloseHelp();
            // The event starts and ends on the same day, 30 days from today, so it stays in the
            // future whenever the tests run.
            phone.Run("type txtDescricao Lançamento Carro", "pick pcDataInicial " + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"),
                "pick pcDataFinal " + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"), "pick pcHoraInicial 09:00", "pick pcHoraFinal 18:00",
                "type txtLocal Pavilhão", "type txtEndereco Av. Norte, 500", "pick pcCidade " + cidade, "tap Continuar");
            return phone;
        }

        /// <summary>From BriefingPage: two receptionists, two shifts at 250, both blond, white and female.</summary>
        static string AskForTwoReceptionists(Host.Phone phone) =>
            phone.Run("tap Recepcionista", "pick pcQuantidadeRecepcionista 2", "pick pcQtdTurnosRecepcionista 2",
                "type txtCachesRecepcionista 250", "tap Processar", "tap Prosseguir")
            + phone.CloseHelp()
            + phone.Run("pick Gênero#1 Feminino", "pick Gênero#2 Feminino", "pick Etnia/Cabelo#1 Loiro", "pick Etnia/Cabelo#2 Loiro",
                "pick Requisitos#1 Branco (a)", "pick Requisitos#2 Branco (a)", "tap Processar")
            + phone.CloseHelp();

        [Fact]
        public void SearchListsTheWorkersOfTheCityWithTheirPhotos()
        {
            var phone = HirerAtBriefing();
            // The concatenated output from AskForTwoReceptionists must show that the search
            // reached the results page.
            Assert.Contains("page: ModelosBriefingPage", AskForTwoReceptionists(phone));
            var list = phone.Run("show");
            Assert.Contains("Label \"Nina Prado\"", list);
            Assert.Contains("Label \"Olga Reis\"", list);
            // Paula matches the requirements but lives in Mairinque(SP), so her absence shows that
            // the search filters by the briefing's city.
            Assert.DoesNotContain("Paula", list);
            Assert.Matches("Image source=http://photos.example/server/fotos/[0-9a-f]{32}\\.png", list);
        }

        [Fact]
        public void ContinuingNeedsEveryApprovalThenSavesTheEventIntoTheWorkersAgenda()
        {
            var phone = HirerAtBriefing();
            AskForTwoReceptionists(phone);
            // Approving only the first worker must be refused. The second Run dismisses that
            // alert, approves the other worker and reaches BrowserPage.
            Assert.Contains("alert: bellato: Você precisa aprovar todos os profissionais.", phone.Run("tap aprovada.png#1", "tap Continuar"));
            Assert.Contains("page: BrowserPage", phone.Run("answer Ok", "tap aprovada.png#2", "tap Continuar"));

            phone = AppRun.Start();
            // Logging in as the second fixture worker checks that the approved event was written
            // into her agenda.
            phone.Login(workers.Second);
            phone.CloseHelp();
            var agenda = phone.Run("tap agenda") + phone.CloseHelp() + phone.Run("show");
            Assert.Contains("page: AgendaPage", agenda);
            Assert.Contains("Label \"Lançamento Carro\"", agenda);
        }

        [Fact]
        public void ARejectedWorkerIsReplacedWhileOthersRemainAndTheShiftsAndFeeAreSaved()
        {
            var phone = HirerAtBriefing();
            phone.Run("tap Recepcionista", "pick pcQuantidadeRecepcionista 1", "pick pcQtdTurnosRecepcionista 2",
                "type txtCachesRecepcionista 250", "tap Processar", "tap Prosseguir");
            phone.CloseHelp();
            phone.Run("pick Gênero Feminino", "pick Etnia/Cabelo Loiro", "pick Requisitos Negro (a)", "tap Processar");
            phone.CloseHelp();
            // The first rejection brings in a replacement labelled SUBSTITUTA. A second rejection
            // finds no one else and raises the alert.
            Assert.Contains("Label \"SUBSTITUTA\"", phone.Run("tap reprovada.png", "show"));
            Assert.Contains("alert: bellato: Não há outros profissionais para substituir.", phone.Run("tap reprovada.png"));
            Assert.Contains("page: BrowserPage", phone.Run("answer Ok", "tap aprovada.png", "tap Continuar"));
            // Assert.Single with a predicate returns the only approved worker. Her shift count (2)
            // and fee (250.0) must match the values picked on the briefing.
            var aprovada = Assert.Single(((bellato.BrowserPage)phone.TopPage()).Evento.ProfissionaisSelecionados, p => p.Aprovada);
            Assert.Equal((2, 250.0), (aprovada.Turno, aprovada.Valor));
        }

        [Fact]
        public void FinalizeShowsTheGatewayRefusal()
        {
            var phone = HirerAtBriefing();
            AskForTwoReceptionists(phone);
            phone.Run("tap aprovada.png#1", "tap aprovada.png#2", "tap Continuar");
            var output = phone.Run("tap Finalizar");
            Assert.Contains("alert: bellato: Erros ao processar o pagamento,pagamento não autorizado pela operadora do cartão.", output);
            // After the gateway refuses the payment, the Finalizar button is still there, so the
            // user can try again.
            Assert.Contains("Button btnProcessar \"Finalizar\"", phone.Run("answer Ok", "show"));
        }

        [Fact]
        public void TheGatewayIsAskedForThePriceOnceAndAFailedOrderIsAnError()
        {
            var token = new bellato.Model.UsuarioToken { Nome = "Rui Souza", CPF = "12345678901", Telefone = "11999997777", Token = "CARD-1" };
            var usuario = new bellato.Model.Usuario { Email = "rui@mail.example" };
            // The client is called directly, bypassing the UI. The amount sent, 63000, must come
            // back as the order total.
            Assert.Equal(63000, new bellato.Payment.Pay().CadastrarAsync(token, usuario, 63000).Result.amount.total);

            var gateway = Environment.GetEnvironmentVariable("BELLATO_PAY_URL");
            // Port 9 on the loopback address is used as a gateway address where the request is
            // expected to fail, so the result must carry errors rather than throw.
            Environment.SetEnvironmentVariable("BELLATO_PAY_URL", "http://127.0.0.1:9/v2/");
            // The finally block restores the original value, even if it was unset, so later tests
            // see the configured gateway.
            try { Assert.NotEmpty(new bellato.Payment.Pay().CadastrarAsync(token, usuario, 63000).Result.errors); }
            finally { Environment.SetEnvironmentVariable("BELLATO_PAY_URL", gateway); }
        }

        [Fact]
        public void BriefingTotalsAddShiftsFeesAndCharges()
        {
            var phone = HirerAtBriefing();
            // Selecting Hostess with an empty fee must raise the missing-fee alert before any
            // totals are computed.
            Assert.Contains("alert: bellato: Informe o cachê por turno.", phone.Run("tap Hostess", "pick pcQuantidadeHostess 1", "type txtCachesHostess", "tap Processar"));
            var totals = phone.Run("answer Ok", "tap Recepcionista", "pick pcQuantidadeRecepcionista 2", "pick pcQtdTurnosRecepcionista 2",
                "type txtCachesRecepcionista 250", "type txtCachesHostess 100",
                "tap Processar", "show");
            // The numbers trace as follows: 2 receptionists × 2 shifts × 250 = 1,000, plus the
            // hostess fee of 100, gives 1,100. Then 20% of 1,100 is 220 and 6% is 66, so 1,100 +
            // 220 + 66 = 1,386.
            Assert.Contains("Total Cachês: ¤1,100.00 Taxa adm 20%: ¤220.00 Encargos 6%: ¤66.00 Total Geral: ¤1,386.00", totals);
        }

        [Fact]
        public void RequirementsMustAllBeChosenAndASearchMayFindNobody()
        {
            // Itu(SP) has no fixture workers, so a complete set of requirements should find
            // nobody.
            var phone = HirerAtBriefing("Itu(SP)");
            phone.Run("tap Recepcionista", "pick pcQuantidadeRecepcionista 1", "type txtCachesRecepcionista 250", "tap Processar", "tap Prosseguir");
            phone.CloseHelp();
            // Only Gênero is chosen here, so the incomplete requirements are refused before any
            // search runs.
            Assert.Contains("alert: bellato: Preencher todos os requisitos!", phone.Run("pick Gênero Feminino", "tap Processar"));
            var output = phone.Run("answer Ok", "pick Etnia/Cabelo Loiro", "pick Requisitos Branco (a)", "tap Processar");
            Assert.Contains("alert: bellato: Não encontramos profissionais que atendam suas necessidades.", output);
        }
    }
}
