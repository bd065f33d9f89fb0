/*
 * One experience entry for a user: event name, year, owning UsuarioId, st flag and creation time.
 */
using System;

namespace bellato.Model
{
    public class ExperienciaModelo
    {
        public bool st { get; set; }
        public int ExperienciaId { get; set; }
        public string Evento { get; set; }
        public int Ano { get; set; }
        public int UsuarioId { get; set; }
        public DateTime dtCriacao { get; set; }

    }
}
