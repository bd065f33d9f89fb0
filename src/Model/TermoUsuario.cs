/*
 * Records one term type string for a user, with creation time and st flag.
 */
using System;

namespace bellato.Model
{
    public class TermoUsuario
    {
        public int TermoUsuarioId { get; set; }
        public string TipoTermo { get; set; }
        public int UsuarioId { get; set; }
        public DateTime dtcriacao { get; set; }
        public bool st { get; set; }
    }
}
