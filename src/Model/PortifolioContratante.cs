/*
 * Portfolio entry held in ContratanteUsuario.Portifolios: event name, year, owner UsuarioId, st
 * flag and creation time.
 */
using System;

namespace bellato.Model
{
    public class PortifolioContratante
    {
        public bool st { get; set; }
        public int PortifolioId { get; set; }
        public string Evento { get; set; }
        public int Ano { get; set; }
        public int UsuarioId { get; set; }
        public DateTime dtCriacao { get; set; }
    }
}
