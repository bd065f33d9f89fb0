// Stand-in for the app's backend server (routes under /server/API/) and for the card gateway (routes under /v2/,
// a billing stand-in that never lets a payment through). Data is kept in memory while it runs.
// Start: dotnet run -- --urls http://127.0.0.1:PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using bellato.Model;
using bellato.Payment;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Backend
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            var app = Build(args);
            app.Start();
            Console.WriteLine("[backend] listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var data = new Data(Path.Combine(Path.GetTempPath(), "bellato-uploads"));
            app.UseRouting();
            var api = app.MapGroup("/server/API");
            api.MapPost("/Login", (HttpRequest r) => Handle<Usuario>(r, data.Login));
            api.MapGet("/Login", (string email) => Json(data.NovaSenha(email)));
            api.MapPost("/usuario", (HttpRequest r) => Handle<Usuario>(r, data.SaveUsuario));
            api.MapPost("/termousuario", (HttpRequest r) => Handle<TermoUsuario>(r, data.SaveTermo));
            api.MapGet("/modelousuario", (int usuarioId) => Json(data.Modelo(usuarioId)));
            api.MapPost("/modelousuario", (HttpRequest r) => Handle<ModeloUsuario>(r, data.SaveModelo));
            api.MapGet("/contratanteusuario", (int usuarioId) => Json(data.Contratante(usuarioId)));
            api.MapPost("/contratanteusuario", (HttpRequest r) => Handle<ContratanteUsuario>(r, data.SaveContratante));
            api.MapGet("/experiencia", (int usuarioId) => Json(data.Experiencias(usuarioId)));
            api.MapPost("/experiencia", (HttpRequest r) => Handle<List<ExperienciaModelo>>(r, data.SaveExperiencias));
            api.MapGet("/portifoliousuario", (int usuarioId) => Json(data.Portifolios(usuarioId)));
            api.MapPost("/portifoliousuario", (HttpRequest r) => Handle<List<PortifolioContratante>>(r, data.SavePortifolios));
            api.MapGet("/fotovideo", (string usuarios) => Json(data.Fotos(usuarios)));
            api.MapPost("/fotovideo", (HttpRequest r) => Handle<List<FotoVideoDTO>>(r, data.SaveFotos));
            api.MapGet("/logovideo", (int usuarioId) => Json(data.Logos(usuarioId)));
            api.MapPost("/logovideo", (HttpRequest r) => Handle<List<LogoVideoDTO>>(r, data.SaveLogos));
            api.MapPost("/Upload/user/PostUserImage", async (HttpRequest r) =>
                Results.Text(JsonConvert.SerializeObject(new { Message = await data.Upload(await r.ReadFormAsync()) }), "application/json", null, 201));
            api.MapPost("/pesquisarmodelo", (HttpRequest r) => Handle<EventoDTO>(r, data.Pesquisar));
            api.MapPost("/evento", (HttpRequest r) => Handle<EventoDTO>(r, data.SaveEvento));
            api.MapGet("/agenda", (int usuarioid) => Json(data.Agenda(usuarioid)));
            api.MapPost("/payment", (HttpRequest r) => Handle<IdUsuarioRequest>(r, data.Payment));

            var gateway = app.MapGroup("/v2");
            gateway.MapPost("/orders", (HttpRequest r) => Gateway<Pedido>(r, data.Pedido));
            gateway.MapPost("/orders/{id}/payments", (HttpRequest r, string id) => Gateway<Pagamento>(r, p => data.Pagar(id, p)));
            return app;
        }

        static async Task<IResult> Handle<T>(HttpRequest request, Func<T, object> handler)
        {
            var body = await new StreamReader(request.Body).ReadToEndAsync();
            return Json(handler(JsonConvert.DeserializeObject<T>(body)));
        }

        /// <summary>
        /// Any Authorization header starting with "Basic " gets through and the credentials are
        /// never checked, where a real gateway would verify them.
        /// </summary>
        static Task<IResult> Gateway<T>(HttpRequest request, Func<T, object> handler) =>
            request.Headers.Authorization.ToString().StartsWith("Basic ")
                ? Handle(request, handler)
                : Task.FromResult(Json(new { errors = new[] { Data.Erro("AUTH-001", "Autenticação necessária (Basic)") } }));

        static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");
    }
}
