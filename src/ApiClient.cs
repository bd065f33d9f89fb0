/*
 * ApiClient wraps one shared HttpClient and exposes async methods that each call one backend REST
 * endpoint. Read methods build an absolute URI from the base url, a path from ListaAPIs and a
 * user-id query, then deserialize the JSON body into a model or list. Save methods serialize their
 * argument to JSON, POST it to a path relative to the client's BaseAddress, and unwrap a
 * ResponseDTO envelope by its Sucesso flag. Image upload goes through CrossFileUploader instead of
 * the HttpClient. Failure handling differs per method: some return null, some return an empty
 * object, some throw.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Collections.Generic;
using Plugin.FileUploader;
using Plugin.FileUploader.Abstractions;
using bellato.Model;
using System.Linq;
using bellato.API;
using System.Text;

namespace bellato
{
    public sealed class ApiClient
    {
        /// <summary>
        /// Always returns true, so the "if (!ConnectedInternet)" guard at the top of every method
        /// below never takes its early return.
        /// </summary>
        public bool ConnectedInternet
        {
            get
            {
                return true;
            }

        }

        /// <summary>
        /// One instance serves every call. Its BaseAddress is set once in the constructor, and the
        /// relative paths passed to PostAsync resolve against it.
        /// </summary>
        HttpClient client = new HttpClient();
		/// <summary>
		/// The environment variable wins when set, and the fallback is used only when it is null.
		/// The concatenated GET URIs and the relative POST paths both need this to end in '/', as
		/// the fallback does. Without the slash, Uri resolution replaces the last path segment of
		/// the base.
		/// </summary>
		private string url = Environment.GetEnvironmentVariable("BELLATO_API_URL") ?? "https://backend.example/server/API/";

		public ApiClient()
        {
            // A value that is not an absolute URI makes new Uri throw UriFormatException, so the
            // ApiClient cannot be constructed.
            client.BaseAddress = new Uri(url);
		}

        /// <summary>
        /// GETs the login path with the email as a query value and reads the body as a JSON
        /// boolean. Any exception, including a body that is not a boolean, yields false.
        /// </summary>
        public async Task<Boolean> EsqueciMinhaSenha(string email)
        {
            if(!ConnectedInternet)
            {
                return false;
            }
            try
            {                
                // A null email throws NullReferenceException here, which the catch below turns
                // into false.
                string emailString = email.ToString();
                string uri = url + ListaAPIs.LOGIN_API + "?email=" + Uri.EscapeDataString(emailString);

                var response = await client.GetAsync(new Uri(uri));
                // The status code is not checked. An error page or non-boolean body fails to
                // deserialize and lands in the catch.
                return JsonConvert.DeserializeObject<Boolean>(response.Content.ReadAsStringAsync().Result);
            }
            catch (Exception e)
            {
                return false;
            }
            

        }

        /// <summary>
        /// POSTs the credentials as JSON to the same LOGIN_API path that EsqueciMinhaSenha reaches
        /// by GET. Returns the server's user only when it carries a positive UsuarioId, otherwise
        /// null.
        /// </summary>
        public async Task<Usuario> Login(string email, string senha)
        {
            if (!ConnectedInternet)
            {
                return null;
            }
            var usuario = new Usuario()
            {
                Email = email,
                Senha = senha
            };

            try
            {
                var httpContent = new StringContent(JsonConvert.SerializeObject(usuario), Encoding.UTF8, "application/json");
                var resultadoObj = JsonConvert.DeserializeObject<Usuario>((await client.PostAsync(ListaAPIs.LOGIN_API, httpContent)).Content.ReadAsStringAsync().Result);
                if (resultadoObj != null && resultadoObj.UsuarioId > 0)
                {
                    // Keeps only terms whose st flag is true. A null Termos list makes Where
                    // throw, and the catch rethrows that exception.
                    resultadoObj.Termos = resultadoObj.Termos.Where(x => x.st).ToList();
                    return resultadoObj;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
		}

        /// <summary>
        /// Copies Mensagem, Objeto and Sucesso into a new envelope. A reply with Sucesso false is
        /// still returned along with its message, and null is returned only when the body
        /// deserializes to null.
        /// </summary>
        public async Task<ResponseDTO<Usuario>> SaveUsuario(Usuario usuario)
        {

            if (!ConnectedInternet)
			{
                return null;
			}
            try
            {
                var str = JsonConvert.SerializeObject(usuario);
                var httpContent = new StringContent(str, Encoding.UTF8, "application/json");
                var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<Usuario>>((await client.PostAsync(ListaAPIs.USUARIO_API, httpContent)).Content.ReadAsStringAsync().Result);
                if (resultadoObj != null)
                {
                    var resp = new ResponseDTO<Usuario>();
                    resp.Mensagem = resultadoObj.Mensagem;
                    resp.Objeto = resultadoObj.Objeto;
                    resp.Sucesso = resultadoObj.Sucesso;
                    return resp;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the saved term on Sucesso and null otherwise. A body that deserializes to null
        /// throws NullReferenceException at the Sucesso check, which is rethrown.
        /// </summary>
        public async Task<TermoUsuario> SaveTermoUsuario(TermoUsuario termoUsuario)
        {

            if (!ConnectedInternet)
			{
                return null;
			}
            try
            {
                

                var str = JsonConvert.SerializeObject(termoUsuario);
                var httpContent = new StringContent(str, Encoding.UTF8, "application/json");
                var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<TermoUsuario>>((await client.PostAsync(ListaAPIs.TERMOUSUARIO_API, httpContent)).Content.ReadAsStringAsync().Result);
                if (resultadoObj.Sucesso)
                {
					return resultadoObj.Objeto;
				}
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the model record for modeloUsuario.UsuarioId. Only a record with
        /// ModeloUsuarioId &gt; 0 counts as found, so an empty or default object becomes null.
        /// </summary>
        public async Task<ModeloUsuario> GetModeloUsuario(ModeloUsuario modeloUsuario)
        {
            if (!ConnectedInternet)
            {
                return null;
            }

            // This initial instance is always overwritten by the deserialized result before it is
            // read.
            ModeloUsuario resultadoObj = new ModeloUsuario();
            try
            {
                var iduser = modeloUsuario.UsuarioId;
                string stringiduser = iduser.ToString();
                string uri = url + ListaAPIs.MODELOUSUARIO_API + "?usuarioId=" + stringiduser;

                // Waits on .Result instead of awaiting, so the method finishes synchronously.
                // Request failures arrive wrapped in an AggregateException.
                var response = client.GetAsync(new Uri(uri)).Result;
                resultadoObj = JsonConvert.DeserializeObject<ModeloUsuario>(response.Content.ReadAsStringAsync().Result);
                if (resultadoObj != null && resultadoObj.ModeloUsuarioId > 0)
                {
					return resultadoObj;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// After the connectivity check this never returns null and never throws. A failed reply or
        /// any exception yields a new empty ModeloUsuario, so callers cannot spot failure by null.
        /// </summary>
        public async Task<ModeloUsuario> SaveModeloUsuario(ModeloUsuario modeloUsuario)
        {

            if (!ConnectedInternet)
			{
                return null;
			}
            try
            {
                

                var str = JsonConvert.SerializeObject(modeloUsuario);
                var httpContent = new StringContent(str, Encoding.UTF8, "application/json");
                var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<ModeloUsuario>>((await client.PostAsync(ListaAPIs.MODELOUSUARIO_API, httpContent)).Content.ReadAsStringAsync().Result);
                if (resultadoObj.Sucesso)
                {
					return resultadoObj.Objeto;
				}
                else
                    return new ModeloUsuario();
            }
            catch (Exception ex)
            {
                return new ModeloUsuario();
            }
        }

        /// <summary>
        /// Same pattern as GetModeloUsuario, but awaited, with found meaning ContratanteUsuarioId
        /// &gt; 0.
        /// </summary>
        public async Task<ContratanteUsuario> GetContratanteUsuario(ContratanteUsuario contratanteUsuario)
        {

            if (!ConnectedInternet)
            {
                return null;
            }

            ContratanteUsuario resultadoObj = new ContratanteUsuario();
            try
            {
                var iduser = contratanteUsuario.UsuarioId;
                string stringiduser = iduser.ToString();
                string uri = url + ListaAPIs.CONTRATANTEUSUARIO_API +"?usuarioId="+stringiduser;

                var response = await client.GetAsync(new Uri(uri));
                resultadoObj = JsonConvert.DeserializeObject<ContratanteUsuario>(response.Content.ReadAsStringAsync().Result);
                if (resultadoObj != null && resultadoObj.ContratanteUsuarioId > 0)
                {
					return resultadoObj;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the saved record on Sucesso and null on a failed reply. Exceptions propagate.
        /// </summary>
        public async Task<ContratanteUsuario> SaveContratanteUsuario(ContratanteUsuario contratanteUsuario)
        {
            if (!ConnectedInternet)
			{
                return null;
			}
            try
            {


                var str = JsonConvert.SerializeObject(contratanteUsuario);
                var httpContent = new StringContent(str, Encoding.UTF8, "application/json");
                var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<ContratanteUsuario>>((await client.PostAsync(ListaAPIs.CONTRATANTEUSUARIO_API, httpContent)).Content.ReadAsStringAsync().Result);
                if (resultadoObj.Sucesso)
                {
					return resultadoObj.Objeto;
				}
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uploads a local file to Upload/user/PostUserImage under the base url and wraps the
        /// outcome in a ResponseDTO with a FotoVideoDTO that describes the image.
        /// </summary>
        public async Task<ResponseDTO<FotoVideoDTO>> UploadImagem(string imageUrl, int ordem, int usuarioId)
        {
            if (!ConnectedInternet)
			{
                return null;
			}

            // The upload item name is the order number followed by a new GUID. For ordem 2 it is
            // "2" plus the 36-character GUID text, so repeated uploads with the same order get
            // distinct names.
            string stringOrdem = ordem + Guid.NewGuid().ToString();
            try
            {
                var uploadResult = await CrossFileUploader.Current.UploadFileAsync(url + "Upload/user/PostUserImage",
                new FilePathItem(stringOrdem, imageUrl));
                // Success means status 201 only. The uploader's Message fills both Mensagem and
                // pathUri, so the server's reply text is taken as the remote path. The DTO is
                // built even when the status is not 201.
                return new ResponseDTO<FotoVideoDTO>()
                {
                    Mensagem = uploadResult.Message,
                    Sucesso = uploadResult.StatusCode == 201,
                    Objeto = new FotoVideoDTO()
					{
                        pathLocal = imageUrl,
						dtCriacao = DateTime.Now,
						Ordem = ordem,
						pathUri = uploadResult.Message,
						st = true,
						UsuarioId = usuarioId
					}
                };
            }
            catch (Exception ex)
            {
                // Any exception becomes Sucesso false with the exception text and no Objeto.
                return new ResponseDTO<FotoVideoDTO>()
                {
                    Mensagem = ex.Message,
                    Sucesso = false
                };
            }
        }

		/// <summary>
		/// Sends one user id as the "usuarios" parameter of the same endpoint that ListFotoVideo
		/// queries with several ids.
		/// </summary>
		public async Task<List<FotoVideoDTO>> GetFotoVideo(FotoVideoDTO fotoVideo)
		{

			if (!ConnectedInternet)
			{
				return null;
			}

			try
			{


                var str = fotoVideo.UsuarioId.ToString();
				string uri = url + ListaAPIs.FOTOVIDEO_API + "?usuarios=" + str;

                // Blocks on .Result for both the request and the body read.
                var resultadoObj = JsonConvert.DeserializeObject<List<FotoVideoDTO>>(client.GetAsync(new Uri(uri)).Result.Content.ReadAsStringAsync().Result);
				if (resultadoObj != null)
				{
                    return resultadoObj;
				}
				else
					return null;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Fetches photos and videos for several users in one request by joining the ids with ';'.
		/// </summary>
		public async Task<List<FotoVideoDTO>> ListFotoVideo(List<string> lstIds)
		{

			if (!ConnectedInternet)
			{
				return null;
			}

			try
			{
				var ids = string.Empty;
                // A null lstIds throws here and is rethrown. The ids are not escaped, so an id
                // containing ';' would split into two.
                foreach(var itemId in lstIds)
                {
                    ids += itemId + ";";
                }

                

				// The trailing ';' is stripped. For ["3","7"], ids is "3;7;" and the query becomes
				// "3;7". An empty list asks for no users.
				string uri = url + ListaAPIs.FOTOVIDEO_API + "?usuarios=" + ids.TrimEnd(';');

				var resultadoObj = JsonConvert.DeserializeObject<List<FotoVideoDTO>>(client.GetAsync(new Uri(uri)).Result.Content.ReadAsStringAsync().Result);
				if (resultadoObj != null)
				{
					return resultadoObj;
				}
				else
					return null;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}



        /// <summary>
        /// POSTs the whole list and returns the server's saved copy. A failed reply is turned into
        /// an exception.
        /// </summary>
        public async Task<List<FotoVideoDTO>> SaveFotoVideo(List<FotoVideoDTO> fotoVideo)
        {

            if (!ConnectedInternet)
            {
                return null;
            }

            // Holds the serialized payload so that any error message can include it. It stays
            // empty if serialization itself fails, and the message then starts with ":".
            string linhaErro = "";

            try
            {
                var str = JsonConvert.SerializeObject(fotoVideo);
                var httpContent = new StringContent(str, Encoding.UTF8, "application/json");

				linhaErro = str;

                var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<List<FotoVideoDTO>>>((await client.PostAsync(ListaAPIs.FOTOVIDEO_API, httpContent)).Content.ReadAsStringAsync().Result);
                // A reply with Sucesso false throws with the server message. The catch below wraps
                // it again, giving "payload:server message" with the first exception as inner.
                if (resultadoObj.Sucesso)
                {
					return resultadoObj.Objeto;
                }
                else
                    throw new Exception(resultadoObj.Mensagem);
                    
            }
            catch (Exception ex)
            {
                // Wraps every failure, including HTTP and deserialization errors, prefixing the
                // JSON that was sent.
                throw new Exception(linhaErro + ":" + ex.Message, ex);
            }
        }

		/// <summary>
		/// Lists logo/video records for logoVideo.UsuarioId. Only the UsuarioId of the argument is
		/// used.
		/// </summary>
		public async Task<List<LogoVideoDTO>> GetLogoVideo(LogoVideoDTO logoVideo)
		{

			if (!ConnectedInternet)
			{
				return null;
			}


			try
			{
				var str = logoVideo.UsuarioId.ToString();
				string uri = url + ListaAPIs.LOGOVIDEO_API +"?usuarioId=" + str;

				var response = await client.GetAsync(new Uri(uri));

				var resultadoObjLogoVideo = JsonConvert.DeserializeObject<List<LogoVideoDTO>>(response.Content.ReadAsStringAsync().Result);
				if (resultadoObjLogoVideo != null)
				{
                    return resultadoObjLogoVideo;
				}
				else
					return null;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns the saved list on Sucesso. A failed reply throws with the server's Mensagem,
		/// which the catch rethrows.
		/// </summary>
		public async Task<List<LogoVideoDTO>> SaveLogoVideo(List<LogoVideoDTO> logoVideo)
		{

			if (!ConnectedInternet)
			{
				return null;
			}

			try
			{
				var str = JsonConvert.SerializeObject(logoVideo);
				var httpContent = new StringContent(str, Encoding.UTF8, "application/json");

				var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<List<LogoVideoDTO>>>((await client.PostAsync(ListaAPIs.LOGOVIDEO_API, httpContent)).Content.ReadAsStringAsync().Result);
				if (resultadoObj.Sucesso)
				{
					return resultadoObj.Objeto;
				}
				else
					throw new Exception(resultadoObj.Mensagem);

			}
			catch (Exception ex)
			{
                throw ex;
			}
		}

		/// <summary>
		/// Lists experience records for experiencia.UsuarioId by GET.
		/// </summary>
		public async Task<List<ExperienciaModelo>> GetExperiencia(ExperienciaModelo experiencia)
		{

			if (!ConnectedInternet)
			{
				return null;
			}

			try
			{

				var str = experiencia.UsuarioId.ToString();
				string uri = url + ListaAPIs.EXPERIENCIA_API + "?usuarioId=" + str;

				var response = await client.GetAsync(new Uri(uri));
				var resultadoObjExperiencia = JsonConvert.DeserializeObject<List<ExperienciaModelo>>(response.Content.ReadAsStringAsync().Result);
				if (resultadoObjExperiencia != null)
				{
					return resultadoObjExperiencia;
				}
				else
					return null;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Same envelope handling as SaveLogoVideo: Sucesso returns Objeto, anything else throws
		/// with the server message.
		/// </summary>
		public async Task<List<ExperienciaModelo>> SaveExperiencia(List<ExperienciaModelo> experiencia)
		{

			if (!ConnectedInternet)
			{
				return null;
			}

			try
			{
				var str = JsonConvert.SerializeObject(experiencia);
				var httpContent = new StringContent(str, Encoding.UTF8, "application/json");

				var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<List<ExperienciaModelo>>>((await client.PostAsync(ListaAPIs.EXPERIENCIA_API, httpContent)).Content.ReadAsStringAsync().Result);
				if (resultadoObj.Sucesso)
				{
					return resultadoObj.Objeto;
				}
				else
					throw new Exception(resultadoObj.Mensagem);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Lists portfolio entries for portifolio.UsuarioId by GET.
		/// </summary>
		public async Task<List<PortifolioContratante>> GetPortifolio(PortifolioContratante portifolio)
		{

			if (!ConnectedInternet)
			{
				return null;
			}

			try
			{

				var str = portifolio.UsuarioId.ToString();
				string uri = url + ListaAPIs.PORTIFOLIO_API  + "?usuarioId=" + str;

				var response = await client.GetAsync(new Uri(uri));
				var resultadoObjPortifolio = JsonConvert.DeserializeObject<List<PortifolioContratante>>(response.Content.ReadAsStringAsync().Result);
				if (resultadoObjPortifolio != null)
				{
                    return resultadoObjPortifolio;
				}
				else
					return null;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Same envelope handling as SaveLogoVideo, posting to PORTIFOLIO_API.
		/// </summary>
		public async Task<List<PortifolioContratante>> SavePortifolio(List<PortifolioContratante> portifolio)
		{

			if (!ConnectedInternet)
			{
				return null;
			}

			try
			{
				var str = JsonConvert.SerializeObject(portifolio);
				var httpContent = new StringContent(str, Encoding.UTF8, "application/json");

				var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<List<PortifolioContratante>>>((await client.PostAsync(ListaAPIs.PORTIFOLIO_API, httpContent)).Content.ReadAsStringAsync().Result);
				if (resultadoObj.Sucesso)
				{
					return resultadoObj.Objeto;
				}
				else
					throw new Exception(resultadoObj.Mensagem);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// POSTs the event as the search criteria and returns the envelope's Objeto whatever
		/// Sucesso says. A failed search returns whatever Objeto deserialized to.
		/// </summary>
		public async Task<PesquisarModeloResponse> PesquisarProfissionais(EventoDTO request)
        {

            if (!ConnectedInternet)
			{
                return null;
			}
			try
			{

				var str = JsonConvert.SerializeObject(request);
				var httpContent = new StringContent(str, Encoding.UTF8, "application/json");

				// Blocks on .Result, so the search runs synchronously inside this async method.
				var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<PesquisarModeloResponse>>(client.PostAsync(ListaAPIs.PESQUISARMODELO_API, httpContent).Result.Content.ReadAsStringAsync().Result);
                return resultadoObj.Objeto;                  

			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// Fetches agenda entries for a user id. The query key here is lowercase "usuarioid",
		/// unlike the other endpoints.
		/// </summary>
		public async Task<List<AgendaDTO>> GetAgenda(int usuarioId)
		{

			if (!ConnectedInternet)
			{
				return null;
			}

			try
			{

              var str = usuarioId.ToString();
				string uri = url + ListaAPIs.AGENDA_API + "?usuarioid=" + str;
                // The token source starts its 15-second countdown when constructed and cancels
                // GetAsync when it expires. The cancellation surfaces through .Result as an
                // AggregateException and is rethrown.
                var timeout = new CancellationTokenSource(new TimeSpan(0, 0, 15));
				var response = client.GetAsync(new Uri(uri), timeout.Token).Result;
				var resultadoObjAgenda = JsonConvert.DeserializeObject<List<AgendaDTO>>(response.Content.ReadAsStringAsync().Result);
				if (resultadoObjAgenda != null)
				{
                    return resultadoObjAgenda;
				}
				else
					return null;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Same error handling as SaveFotoVideo: a failed reply throws with the server message, and
        /// the catch prefixes the posted JSON.
        /// </summary>
        public async Task<EventoDTO> SaveEvento(EventoDTO evento)
        {

            if (!ConnectedInternet)
            {
                return null;
            }

            string linhaErro = "";
            try
            {
                var str = JsonConvert.SerializeObject(evento);
                var httpContent = new StringContent(str, Encoding.UTF8, "application/json");
                linhaErro = str;
                var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<EventoDTO>>((await client.PostAsync(ListaAPIs.EVENTO_API, httpContent)).Content.ReadAsStringAsync().Result);
                if (resultadoObj.Sucesso)
                {
                    return resultadoObj.Objeto;
                }
                else
                    throw new Exception(resultadoObj.Mensagem);

            }
            catch (Exception ex)
            {
                throw new Exception (linhaErro + ":" + ex.Message, ex);
            }
        }

        /// <summary>
        /// Wraps the id in an IdUsuarioRequest and POSTs it to PAYMENT_API. Returns the token on
        /// Sucesso and null on a failed reply.
        /// </summary>
        public async Task<UsuarioToken> GetUsuarioToken(int idusuario)
        {
            if (!ConnectedInternet)
            {
                return null;
            }

            try
            {
                var usuario = new IdUsuarioRequest()
                {
                    idusuario = idusuario
                };


                var str = JsonConvert.SerializeObject(usuario);
                var httpContent = new StringContent(str, Encoding.UTF8, "application/json");
                var resultadoObj = JsonConvert.DeserializeObject<ResponseDTO<UsuarioToken>>(client.PostAsync(ListaAPIs.PAYMENT_API, httpContent).Result.Content.ReadAsStringAsync().Result);
                if (resultadoObj.Sucesso)
                {
                    return resultadoObj.Objeto;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                // Rewraps any exception with the same message, keeping the original as the inner
                // exception.
                throw new Exception(ex.Message, ex);
            }
        }

    }
}
