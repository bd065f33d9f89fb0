using System;
using System.Collections.Generic;

namespace bellato.Model
{
    /// <summary>
    /// Account of a person; Termos holds the terms the user has accepted.
    /// </summary>
    public class Usuario
    {
        public int UsuarioId { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Senha { get; set; }
        public string Telefone { get; set; }
        public string Celular { get; set; }
        public string CPF { get; set; }
        public bool st { get; set; }
        public DateTime dtcriacao { get; set; }
        public List<TermoUsuario> Termos { get; set; }
    }
}
