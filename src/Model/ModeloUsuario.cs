/*
 * Profile data for a model user, tied to Usuario by UsuarioId and the Usuario reference. It holds
 * body measurements, location, birth date and a list of ExperienciaModelo entries, with no
 * validation or derived values.
 */
using System;
using System.Collections.Generic;

namespace bellato.Model
{
    public class ModeloUsuario
    {
        public int ModeloUsuarioId { get; set; }
        /// <summary>
        /// Altura is decimal while Peso and the measurements below are ints, so only height can
        /// hold fractions.
        /// </summary>
        public decimal Altura { get; set; }
        public int Peso { get; set; }
        public string Imagem { get; set; }
        public string Cidade { get; set; }
        public string Estado { get; set; }
        public string LinkYoutube { get; set; }
        public DateTime DataNascimento { get; set; }
        /// <summary>
        /// The three color fields are bare ints with no mapping defined here; any value is
        /// accepted.
        /// </summary>
        public int CorOlhos { get; set; }
        public int CorCabelo { get; set; }
        public int CorPele { get; set; }
        public int BustoTorax { get; set; }
        public int Cintura { get; set; }
        public int Quadril { get; set; }
        public int Manequim { get; set; }
        public int Calcado { get; set; }
        public string Outros { get; set; }
        public string TipoModelo { get; set; }
        public string Genero { get; set; }
        public bool st { get; set; }
        public DateTime dtcriacao { get; set; }
        public int UsuarioId { get; set; }
        public Usuario Usuario { get; set; }
        public List<ExperienciaModelo> ExperienciaModelos { get; set; }
        public bool Selecionado { get; set; }
    }
}
