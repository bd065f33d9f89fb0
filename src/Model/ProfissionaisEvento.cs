/*
 * One professional listed through EventoDTO.ProfissionaisSelecionados. Altura, Manequim and Idade
 * are strings here, unlike the numeric fields on ModeloUsuario, so values copied between the two
 * need conversion.
 */
using System.Collections.Generic;

namespace bellato.Model
{
    public class ProfissionaisEvento
    {
        public string Nome { get; set; }
        public List<string> Images { get; set; }
        public string Altura { get; set; }
        public string Manequim { get; set; }
        public string Idade { get; set; }
        public string Outros { get; set; }
        public int IdUsuario { get; set; }
        public string Tipo { get; set; }
        public double Valor { get; set; }
        public int Turno { get; set; }
        public string CaracteristicasDaSelecao { get; set; }
        public bool Aprovada { get; set; }
    }
}
