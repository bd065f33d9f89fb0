/*
 * Profile data for a contracting user, tied to a Usuario both by UsuarioId and by the Usuario
 * reference, plus a list of portfolio entries.
 */
using System;
using System.Collections.Generic;

namespace bellato.Model
{
    public class ContratanteUsuario
    {
        public int ContratanteUsuarioId { get; set; }
        public string TipoEmpresa { get; set; }
        public string Empresa { get; set; }
        public string Cargo { get; set; }
        public bool Autonomo { get; set; }
        public bool st { get; set; }
        public DateTime dtcriacao { get; set; }
        public int UsuarioId { get; set; }
        public Usuario Usuario { get; set; }

        /// <summary>
        /// Null until assigned; nothing in this class creates the list.
        /// </summary>
        public List<PortifolioContratante> Portifolios { get; set; }
    }
}
