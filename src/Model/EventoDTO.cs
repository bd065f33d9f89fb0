/*
 * Carries one event: its schedule, place, model count, status, the requested model profiles, the
 * selected professionals and four pricing fields. Each pricing field is a double set from outside.
 * None is computed here, so nothing keeps ValorTotal in step with ValorSemEncargos, TaxasAdmin or
 * EncargosFiscais.
 */
using System;
using System.Collections.Generic;

namespace bellato.Model
{
    public class EventoDTO
    {
        public int EventoId { get; set; }
        public string Descricao { get; set; }
        public DateTime dtCriacao { get; set; }
        public bool st { get; set; }
        public DateTime DtHrInicial { get; set; }
        public int QtdModelos { get; set; }
        /// <summary>
        /// Plain int with no enum or range check, so any value is accepted.
        /// </summary>
        public int StatusEvento { get; set; }
        public string Cidade { get; set; }
        public string Estado { get; set; }
        public int UsuarioId { get; set; }
        public DateTime DtHrFinal { get; set; }
        public string LocalEvento { get; set; }
        public string Endereco { get; set; }
        public string Uniforme { get; set; }
        public string AlimentacaoLocal { get; set; }
        public string ObservacoesAdicionais { get; set; }
        public virtual Usuario Usuario { get; set; }
        public List<ModeloEvento> ModeloEventos { get; set; }
        public double ValorSemEncargos { get; set; }
        public double TaxasAdmin { get; set; }
        public double EncargosFiscais { get; set; }
        public double ValorTotal { get; set; }

        public List<ProfissionaisEvento> ProfissionaisSelecionados { get; set; }
    }
}
