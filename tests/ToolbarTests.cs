/*
 * Runs one theory per toolbar item for each role. Each case opens the item from the role's
 * dashboard, expects the named page and its help text, and then expects no popup on a second
 * visit.
 */
using Xunit;

namespace Tests
{
    public class ToolbarTests
    {
        /// <summary>
        /// Item labels are tapped exactly as written, so spacing such as "check-in &amp;out" and
        /// "check-in &amp; out" must match each role's toolbar text.
        /// </summary>
        [Theory]
        [InlineData("Trabalhar", "agenda", "AgendaPage", "Confira aqui a lista de seus eventos fechados.")]
        [InlineData("Trabalhar", "check-in &out", "ChecksPage", "No local do evento, faça o seu check-in e check-out por aqui.")]
        [InlineData("Trabalhar", "avisos de job", "AvisosDeJobsPage", "Sempre que for selecionado (a) você receberá um Aviso de Job")]
        [InlineData("Trabalhar", "dicas de tendências", "DicasTendenciasPage", "Tendências do mercado de eventos e dicas para o seu dia a dia.")]
        [InlineData("Trabalhar", "avaliações", "AvaliacoesPage", "Acompanhe as avaliações de seus contratantes")]
        [InlineData("Contratar", "agenda", "AgendaContratantePage", "Controle os seus castings fechados aqui na agenda.")]
        [InlineData("Contratar", "check-in & out", "ChecksContratantePage", "Registre aqui o início e o término do turno de sua equipe.")]
        [InlineData("Contratar", "avisos de job", "AvisosDeJobsContratantePage", "Aqui ficará salvo um histórico das suas convocações enviadas.")]
        [InlineData("Contratar", "avaliações", "AvaliacoesContratantePage", "Confira aqui as avaliações recebidas pelos seus prestadores.")]
        public void ToolbarPagesOpenWithTheirHelpOnce(string role, string item, string page, string help)
        {
            var phone = AppRun.NewUserWithRole(AppRun.NewEmail("leo"), role);
            // "tap Voltar" moves off the page NewUserWithRole ends on, and CloseHelp clears the
            // help that appears when the dashboard opens. This leaves the toolbar free to tap.
            phone.Run("tap Voltar");
            phone.CloseHelp();
            var first = phone.Run("tap " + item);
            Assert.Contains("page: " + page, first);
            Assert.Contains("popup: " + help, first);
            // Dismissing the help and going back sets up the second visit, whose output must have
            // no popup.
            phone.Run("tap OK", "back");
            Assert.DoesNotContain("popup:", phone.Run("tap " + item));
        }
    }
}
