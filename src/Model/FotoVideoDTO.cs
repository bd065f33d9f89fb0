/*
 * Record with an Ordem integer, a local path and a URI string, owner UsuarioId, st flag and
 * creation time.
 */
using System;

namespace bellato.Model
{
    public class FotoVideoDTO
    {
        public int FotoVideoId { get; set; }
        public int Ordem { get; set; }
        public string pathLocal { get; set; }
        public string pathUri { get; set; }
        public int UsuarioId { get; set; }
        public bool st { get; set; }
        public DateTime dtCriacao { get; set; }
    }
}
