/*
 * Plain data holder for one agenda entry: date and time, title, address, city and integer id.
 */
using System;

namespace bellato.Model
{
    public class AgendaDTO
    {
        public DateTime DataAgenda { get; set; }

        public string Titulo { get; set; }

        public string Endereco { get; set; }

        public string Cidade { get; set; }

        public int Id { get; set; }
       
    }
}
