// Stand-in for the app's backend server and the card gateway: what each route does, on data kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using bellato.Model;
using bellato.Payment;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Backend
{
    public class Data
    {
        readonly object sync = new object();
        readonly string uploads;
        readonly Random random = new Random();
        int lastId;
        readonly List<Usuario> usuarios = new List<Usuario>();
        readonly List<TermoUsuario> termos = new List<TermoUsuario>();
        readonly List<ModeloUsuario> modelos = new List<ModeloUsuario>();
        readonly List<ContratanteUsuario> contratantes = new List<ContratanteUsuario>();
        readonly List<ExperienciaModelo> experiencias = new List<ExperienciaModelo>();
        readonly List<PortifolioContratante> portifolios = new List<PortifolioContratante>();
        readonly List<FotoVideoDTO> fotos = new List<FotoVideoDTO>();
        readonly List<LogoVideoDTO> logos = new List<LogoVideoDTO>();
        readonly List<EventoDTO> eventos = new List<EventoDTO>();
        readonly Dictionary<string, Pedido> pedidos = new Dictionary<string, Pedido>();

        public Data(string uploads) { this.uploads = uploads; }

        static ResponseDTO<T> Resposta<T>(T objeto, bool sucesso = true, string mensagem = "OK") =>
            new ResponseDTO<T> { Objeto = objeto, Sucesso = sucesso, Mensagem = mensagem };

        static T Copia<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        Usuario UsuarioPorEmail(string email) =>
            usuarios.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

        // ---- account and terms ----

        public object Login(Usuario login)
        {
            lock (sync)
            {
                var usuario = UsuarioPorEmail(login.Email);
                if (usuario == null || usuario.Senha != login.Senha) return new Usuario();
                usuario.Termos = termos.Where(t => t.UsuarioId == usuario.UsuarioId && t.st).ToList();
                return usuario;
            }
        }

        public bool NovaSenha(string email)
        {
            lock (sync)
            {
                var usuario = UsuarioPorEmail(email);
                if (usuario == null) return false;
                usuario.Senha = new string(Enumerable.Range(0, 8).Select(_ => "abcdefghjkmnpqrstuvwxyz23456789"[random.Next(31)]).ToArray());
                // The new password is only written to the console and no e-mail is sent, so it has
                // to be read from the backend's output to log in again.
                Console.WriteLine($"[backend] e-mail to {usuario.Email}: your new password is {usuario.Senha}");
                return true;
            }
        }

        public object SaveUsuario(Usuario usuario)
        {
            lock (sync)
            {
                if (UsuarioPorEmail(usuario.Email) != null)
                    return Resposta<Usuario>(null, false, " Este e-mail já está cadastrado.");
                usuario.UsuarioId = ++lastId;
                usuario.Termos = new List<TermoUsuario>();
                usuarios.Add(usuario);
                return Resposta(usuario);
            }
        }

        public object SaveTermo(TermoUsuario termo)
        {
            lock (sync)
            {
                termo.TermoUsuarioId = ++lastId;
                termo.st = true;
                termos.Add(termo);
                return Resposta(termo);
            }
        }

        // ---- profiles: one per user ----

        public object Modelo(int usuarioId)
        {
            lock (sync) return (object)modelos.FirstOrDefault(m => m.UsuarioId == usuarioId) ?? new { };
        }

        public object SaveModelo(ModeloUsuario modelo)
        {
            lock (sync)
            {
                modelo.Usuario = null;
                modelo.ExperienciaModelos = null;
                modelo.ModeloUsuarioId = Substituir(modelos, modelo, m => m.UsuarioId == modelo.UsuarioId, m => m.ModeloUsuarioId);
                return Resposta(modelo);
            }
        }

        public object Contratante(int usuarioId)
        {
            lock (sync) return (object)contratantes.FirstOrDefault(c => c.UsuarioId == usuarioId) ?? new { };
        }

        public object SaveContratante(ContratanteUsuario contratante)
        {
            lock (sync)
            {
                contratante.Usuario = null;
                contratante.Portifolios = null;
                contratante.ContratanteUsuarioId = Substituir(contratantes, contratante, c => c.UsuarioId == contratante.UsuarioId, c => c.ContratanteUsuarioId);
                return Resposta(contratante);
            }
        }

        /// <summary>Puts item in place of the stored one that matches (keeping its id), else adds it; answers the id.</summary>
        int Substituir<T>(List<T> lista, T item, Func<T, bool> mesmo, Func<T, int> id)
        {
            int index = lista.FindIndex(x => mesmo(x));
            if (index < 0)
            {
                lista.Add(item);
                return ++lastId;
            }
            int antigo = id(lista[index]);
            lista[index] = item;
            return antigo;
        }

        // ---- experiences and portfolio: the whole list is sent; id 0 inserts, st false removes ----

        public object Experiencias(int usuarioId)
        {
            lock (sync) return experiencias.Where(e => e.UsuarioId == usuarioId && e.st).ToList();
        }

        public object SaveExperiencias(List<ExperienciaModelo> lista)
        {
            lock (sync)
            {
                foreach (var item in lista)
                    item.ExperienciaId = Linha(experiencias, item, item.ExperienciaId, item.st, e => e.ExperienciaId);
                return Resposta(Experiencias(lista.FirstOrDefault()?.UsuarioId ?? 0));
            }
        }

        public object Portifolios(int usuarioId)
        {
            lock (sync) return portifolios.Where(p => p.UsuarioId == usuarioId && p.st).ToList();
        }

        public object SavePortifolios(List<PortifolioContratante> lista)
        {
            lock (sync)
            {
                foreach (var item in lista)
                    item.PortifolioId = Linha(portifolios, item, item.PortifolioId, item.st, p => p.PortifolioId);
                return Resposta(Portifolios(lista.FirstOrDefault()?.UsuarioId ?? 0));
            }
        }

        int Linha<T>(List<T> lista, T item, int itemId, bool ativo, Func<T, int> id)
        {
            lista.RemoveAll(x => itemId != 0 && id(x) == itemId);
            if (!ativo) return itemId;
            if (itemId == 0) itemId = ++lastId;
            lista.Add(item);
            return itemId;
        }

        // ---- photos and logos: one per (user, order) ----

        public object Fotos(string usuarios)
        {
            var ids = (usuarios ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            lock (sync) return fotos.Where(f => ids.Contains(f.UsuarioId) && f.st).OrderBy(f => f.Ordem).ToList();
        }

        public object SaveFotos(List<FotoVideoDTO> lista)
        {
            lock (sync)
            {
                foreach (var foto in lista)
                    foto.FotoVideoId = Substituir(fotos, foto, f => f.UsuarioId == foto.UsuarioId && f.Ordem == foto.Ordem, f => f.FotoVideoId);
                return Resposta(Fotos((lista.FirstOrDefault()?.UsuarioId ?? 0).ToString()));
            }
        }

        public object Logos(int usuarioId)
        {
            lock (sync) return logos.Where(l => l.UsuarioId == usuarioId && l.st).OrderBy(l => l.Ordem).ToList();
        }

        public object SaveLogos(List<LogoVideoDTO> lista)
        {
            lock (sync)
            {
                foreach (var logo in lista)
                    logo.LogoVideoId = Substituir(logos, logo, l => l.UsuarioId == logo.UsuarioId && l.Ordem == logo.Ordem, l => l.LogoVideoId);
                return Resposta(Logos(lista.FirstOrDefault()?.UsuarioId ?? 0));
            }
        }

        /// <summary>Stores the sent file under a new name and answers that name.</summary>
        public async Task<string> Upload(IFormCollection form)
        {
            var file = form.Files[0];
            var name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
            Directory.CreateDirectory(uploads);
            using (var stream = File.Create(Path.Combine(uploads, name)))
                await file.CopyToAsync(stream);
            return name;
        }

        // ---- events ----

        public object Pesquisar(EventoDTO evento)
        {
            lock (sync)
            {
                GuardarEvento(evento);
                var cidade = evento.Cidade?.Split('|').Last();
                var pedidos = evento.ModeloEventos ?? new List<ModeloEvento>();
                var encontrados = modelos
                    .Where(m => m.st && pedidos.Any(p => p.Tipo == m.TipoModelo) && pedidos.Any(p => p.Genero == m.Genero)
                        && m.Estado == evento.Estado && m.Cidade == cidade)
                    .Select(Copia).ToList();
                foreach (var modelo in encontrados)
                    modelo.Usuario = new Usuario { UsuarioId = modelo.UsuarioId, Nome = usuarios.FirstOrDefault(u => u.UsuarioId == modelo.UsuarioId)?.Nome };
                return Resposta(new PesquisarModeloResponse
                {
                    Evento = evento,
                    Modelos = encontrados,
                    ModelosBackup = new List<ModeloUsuario>(),
                    dtHrSolicitacao = DateTime.Now,
                    TokenPesquisa = Guid.NewGuid().ToString("N")
                });
            }
        }

        public object SaveEvento(EventoDTO evento)
        {
            lock (sync)
            {
                GuardarEvento(evento);
                return Resposta(evento);
            }
        }

        void GuardarEvento(EventoDTO evento)
        {
            if (evento.EventoId == 0) evento.EventoId = ++lastId;
            eventos.RemoveAll(e => e.EventoId == evento.EventoId);
            eventos.Add(evento);
        }

        public object Agenda(int usuarioId)
        {
            lock (sync)
                return eventos
                    .Where(e => e.ProfissionaisSelecionados != null && e.ProfissionaisSelecionados.Any(p => p.IdUsuario == usuarioId && p.Aprovada))
                    .Select(e => new AgendaDTO { DataAgenda = e.DtHrInicial, Titulo = e.Descricao, Endereco = e.Endereco, Cidade = e.Cidade, Id = e.EventoId })
                    .ToList();
        }

        /// <summary>The payer's data and a card token made for that user (in place of the card page).</summary>
        public object Payment(IdUsuarioRequest request)
        {
            lock (sync)
            {
                var usuario = usuarios.FirstOrDefault(u => u.UsuarioId == request.idusuario);
                if (usuario == null) return Resposta<UsuarioToken>(null, false, "Usuário não encontrado.");
                return Resposta(new UsuarioToken
                {
                    Nome = usuario.Nome,
                    CPF = usuario.CPF,
                    Telefone = usuario.Telefone,
                    DataNascimento = modelos.FirstOrDefault(m => m.UsuarioId == usuario.UsuarioId)?.DataNascimento ?? default,
                    Token = "CARD-" + usuario.UsuarioId + "-" + Guid.NewGuid().ToString("N")
                });
            }
        }

        // ---- card gateway: it stores orders and never pays ----

        public static Pagamento.Error Erro(string code, string description) =>
            new Pagamento.Error { code = code, path = "", description = description };

        public object Pedido(Pedido pedido)
        {
            lock (sync)
            {
                pedido.id = "ORD-" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
                pedido.status = "CREATED";
                pedido.createdAt = DateTime.UtcNow.ToString("o");
                pedido.amount = pedido.amount ?? new Pedido.Amount { currency = "BRL" };
                pedido.amount.total = (pedido.items ?? new List<Pedido.Item>()).Sum(i => i.price * i.quantity)
                    + (pedido.amount.subtotals?.shipping ?? 0);
                pedidos[pedido.id] = pedido;
                return pedido;
            }
        }

        public object Pagar(string pedidoId, Pagamento pagamento)
        {
            lock (sync)
            {
                if (!pedidos.TryGetValue(pedidoId ?? "", out var pedido))
                    return new { errors = new[] { Erro("ORD-404", $"Pedido {pedidoId} não encontrado") } };
                pagamento.id = "PAY-" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
                // Every payment comes back CANCELLED with a PAY-001 error, whatever card data is
                // sent, where a real gateway decides card by card.
                pagamento.status = "CANCELLED";
                pagamento.amount = new Pagamento.Amount { total = pedido.amount.total, currency = pedido.amount.currency };
                pagamento.errors = new List<Pagamento.Error> { Erro("PAY-001", "pagamento não autorizado pela operadora do cartão") };
                return pagamento;
            }
        }
    }
}
