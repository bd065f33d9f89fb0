using System;

namespace bellato.Model
{
    /// <summary>
    /// One work-site check-in and check-out; Out holds default(DateTime) until it is set.
    /// </summary>
    public class ChecksDTO
    {
        /// <summary>
        /// Descrição da Data
        /// </summary>
        public string Evento { get; set; }

        /// <summary>
        /// Hora que entrou dentro do Local de Trabalho
        /// </summary>
        public DateTime In { get; set; }

        /// <summary>
        /// Hora que saiu do Local de Trabalho
        /// </summary>
        public DateTime Out { get; set; }

        /// <summary>
        /// ID do Usuario
        /// </summary>
        public int UsuarioId { get; set; }
    }
}
