/*
 * Search result: a model list, a second ModeloUsuario list named ModelosBackup, the event searched
 * for, request time and a token string.
 */
using System;
using System.Collections.Generic;

namespace bellato.Model
{
    public class PesquisarModeloResponse
    {
        public List<ModeloUsuario> Modelos { get; set; }
        public List<ModeloUsuario> ModelosBackup { get; set; }
        public EventoDTO Evento { get; set; }
        public DateTime dtHrSolicitacao { get; set; }
        public string TokenPesquisa { get; set; }
    }
}
