/*
 * One requested profile line in EventoDTO.ModeloEventos: Tipo, Genero, Etnia, Quantidade,
 * Requisito, QtdTurnos and ValorCache, none checked or computed here.
 */
namespace bellato.Model
{
    public class ModeloEvento
    {
        public int ModeloEventoId { get; set; }
        public string Tipo { get; set; }
        public string Genero { get; set; }
        public string Etnia { get; set; }
        public int Quantidade { get; set; }
        public string Requisito { get; set; }
        public int QtdTurnos { get; set; }
        public double ValorCache { get; set; }
    }
}
