/*
 * Same shape as FotoVideoDTO: Ordem, local path, URI, owner UsuarioId, st flag and creation time,
 * keyed by LogoVideoId.
 */
using System;

namespace bellato.Model
{
    public class LogoVideoDTO
    {
        public int LogoVideoId { get; set; }
        public int Ordem { get; set; }
        public string pathLocal { get; set; }
        public string pathUri { get; set; }
        public int UsuarioId { get; set; }
        public bool st { get; set; }
        public DateTime dtCriacao { get; set; }
    }
}
