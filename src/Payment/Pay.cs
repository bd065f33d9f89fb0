/*
 * Charges a card through a remote payment REST API in three steps, and defines the JSON shapes
 * those calls send and receive. CadastrarAsync builds a customer from the user's token data, posts
 * an order that embeds that customer and one item at the given price, and, if the order comes back
 * with an id, posts a payment for it using the card hash carried in the token. All requests go
 * through one HttpClient per Pay instance, whose base address and Basic authorization header are
 * set in the constructor. Errors during the HTTP calls are caught and returned as empty objects or
 * as a Pagamento whose errors list carries a message.
 */
using bellato.API;
using bellato.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace bellato.Payment
{
    /// <summary>
    /// Newtonsoft serializes these lowercase property names as written, so here and in the other
    /// model classes they must match the API's JSON field names.
    /// </summary>
    public class Card
    {
        public string brand { get; set; }
        public bool store { get; set; }
    }

    /// <summary>
    /// Request and response body for adding a card to a customer; AdicionarCartaoClienteAsync
    /// counts a response as success only when creditCard.id is set.
    /// </summary>
    public class CartaoCredito
    {
        public string method { get; set; }
        public CreditCard creditCard { get; set; }
        public Card card { get; set; }
    }

    /// <summary>
    /// Every place in this file that builds one sets type to "CPF" and puts the user's or holder's
    /// number in number.
    /// </summary>
    public class TaxDocument
    {
        public string type { get; set; }
        public string number { get; set; }
    }

    /// <summary>
    /// One phone string is cut into areaCode and number; see CriarClienteAsync for a worked split.
    /// </summary>
    public class Phone
    {
        public string countryCode { get; set; }
        public string areaCode { get; set; }
        public string number { get; set; }
    }

    public class ShippingAddress
    {
        public string city { get; set; }
        public string district { get; set; }
        public string street { get; set; }
        public string streetNumber { get; set; }
        public string zipCode { get; set; }
        public string state { get; set; }
        public string country { get; set; }
    }

    public class BillingAddress
    {
        public string city { get; set; }
        public string district { get; set; }
        public string street { get; set; }
        public string streetNumber { get; set; }
        public string zipCode { get; set; }
        public string state { get; set; }
        public string country { get; set; }
    }

    /// <summary>
    /// birthdate is filled as a yyyy-MM-dd string wherever this file builds a holder.
    /// </summary>
    public class Holder
    {
        public string fullname { get; set; }
        public string birthdate { get; set; }
        public TaxDocument taxDocument { get; set; }
        public BillingAddress billingAddress { get; set; }
        public Phone phone { get; set; }
    }

    /// <summary>
    /// PagamentoAsync fills only hash and holder, while AdicionarCartaoClienteAsync fills number,
    /// cvc and expiry; unset properties are serialized as null.
    /// </summary>
    public class CreditCard
    {
        public string hash { get; set; }
        public string id { get; set; }
        public string expirationMonth { get; set; }
        public string expirationYear { get; set; }
        public string number { get; set; }
        public string cvc { get; set; }
        public Holder holder { get; set; }
    }

    public class FundingInstrument
    {
        public string method { get; set; }
        public CreditCard creditCard { get; set; }
    }

    /// <summary>
    /// id is what AdicionarCartaoClienteAsync formats into the funding-instruments URL.
    /// </summary>
    public class Cliente
    {
        public string id { get; set; }
        public string ownId { get; set; }
        public string fullname { get; set; }
        public string email { get; set; }
        public string birthDate { get; set; }
        public TaxDocument taxDocument { get; set; }
        public Phone phone { get; set; }
        public ShippingAddress shippingAddress { get; set; }
        public FundingInstrument fundingInstrument { get; set; }
    }

    /// <summary>
    /// Used both as the body PagamentoAsync sends and as the parsed response; status, amount,
    /// events and the other read-back fields stay unset on the way out.
    /// </summary>
    public class Pagamento
    {
        public class Error
        {
            public string code { get; set; }
            public string path { get; set; }
            public string description { get; set; }
        }

        public class Amount
        {
            public int total { get; set; }
            public int gross { get; set; }
            public int fees { get; set; }
            public int refunds { get; set; }
            public int liquid { get; set; }
            public string currency { get; set; }
        }

        public class Fee
        {
            public string type { get; set; }
            public int amount { get; set; }
        }

        public class Event
        {
            public string type { get; set; }
            public string createdAt { get; set; }
        }

        public class MoipAccount
        {
            public string id { get; set; }
            public string login { get; set; }
            public string fullname { get; set; }
        }

        public class Receiver
        {
            public MoipAccount moipAccount { get; set; }
            public string type { get; set; }
            public Amount amount { get; set; }
        }

        public class Geolocation
        {
            public double latitude { get; set; }
            public double longitude { get; set; }
        }

        public class Device
        {
            public string userAgent { get; set; }
            public string ip { get; set; }
            public Geolocation geolocation { get; set; }
            public string fingerprint { get; set; }
        }

        public class Self
        {
            public string href { get; set; }
        }

        public class Order
        {
            public string href { get; set; }
            public string title { get; set; }
        }

        public class Links
        {
            public Self self { get; set; }
            public Order order { get; set; }
        }

        public string id { get; set; }
        public string status { get; set; }
        public bool delayCapture { get; set; }
        public Amount amount { get; set; }
        public int installmentCount { get; set; }
        public string statementDescriptor { get; set; }
        public FundingInstrument fundingInstrument { get; set; }
        public List<Fee> fees { get; set; }
        public List<Event> events { get; set; }
        public List<Receiver> receivers { get; set; }
        public Device device { get; set; }
        public Links _links { get; set; }
        public string createdAt { get; set; }
        public string updatedAt { get; set; }
        /// <summary>
        /// Holds errors from the response, or a single Error with only description set when
        /// CadastrarAsync or PagamentoAsync fails locally.
        /// </summary>
        public List<Error> errors { get; set; }
    }

    public class Pay
    {
        /// <summary>
        /// Static and reassigned by every constructor call, so all Pay instances share whatever
        /// values were assigned last.
        /// </summary>
        public static string Token { get; set; }
        public static string Chave { get; set; }

        /// <summary>
        /// Each Pay has its own client; all three request methods post through it, so the base
        /// address and auth header set in the constructor apply to every call.
        /// </summary>
        HttpClient client = new HttpClient();
        /// <summary>
        /// Field initializers run before the constructor body, so when the environment variable is
        /// set, its value is what the constructor assigns as BaseAddress.
        /// </summary>
        string url = Environment.GetEnvironmentVariable("BELLATO_PAY_URL") ?? "https://sandbox.moip.com.br/v2/";
        public Pay()
        {
            Pay.Token = "YOUR_MOIP_TOKEN";
            // substitua pela sua CHAVE DE API     
            Pay.Chave = "YOUR_MOIP_API_KEY";

            client.BaseAddress = new Uri(url);
            // Basic auth joins token and key with a colon and base64-encodes the UTF-8 bytes; for
            // token "a" and key "b", "a:b" becomes "YTpi" and the header is "Basic YTpi".
            var authValue = String.Format("{0}:{1}", Pay.Token, Pay.Chave);
            var encodedtoken = Convert.ToBase64String(Encoding.UTF8.GetBytes(authValue));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", encodedtoken);
        }




        /// <summary>
        /// The order of steps matters: the order body must embed the customer, and the payment URL
        /// needs the id the order step returns. price goes unchanged into the single order item.
        /// </summary>
        public async Task<Pagamento> CadastrarAsync(UsuarioToken usuariotoken, Usuario usuario, int price)
        {
            Pedido.Customer newCliente = await CriarClienteAsync(usuariotoken, usuario.Email);
            Pedido newPedido = await PedidoClienteAsync(newCliente, price);
            // Without an order there is nothing to pay, so the failure comes back as an error.
            if (newPedido.id == null)
                return new Pagamento { errors = new List<Pagamento.Error> { new Pagamento.Error { description = "pedido não criado" } } };
            // The payment step's result is passed back as is, including any errors it carries.
            Pagamento retPagamento = await PagamentoAsync(newCliente, usuariotoken, newPedido);
            return retPagamento;
        }

        /// <summary>
        /// No request happens here; the customer only reaches the API embedded in the order that
        /// PedidoClienteAsync posts.
        /// </summary>
        protected async Task<Pedido.Customer> CriarClienteAsync(UsuarioToken usuarioToken, string email)
        {
            // ownId is a new GUID on each call, so registering the same user twice yields two
            // different ownIds. Telefone must have at least two characters or Substring throws:
            // for "11987654321", areaCode is "11" and number "987654321". The shipping address is
            // fixed rather than taken from the user.
            return new Pedido.Customer()
            {
                ownId = Guid.NewGuid().ToString(),
                fullname = usuarioToken.Nome,
                email = email,
                birthDate = usuarioToken.DataNascimento.ToString("yyyy-MM-dd"),
                taxDocument = new TaxDocument()
                {
                    number = usuarioToken.CPF,
                    type = "CPF"
                },
                phone = new Phone()
                {
                    countryCode = "55",
                    areaCode = usuarioToken.Telefone.Substring(0, 2),
                    number = usuarioToken.Telefone.Substring(2)
                },
                shippingAddress = new ShippingAddress()
                {
                    city = "São Paulo",
                    street = "Rua Exemplo",
                    streetNumber = "100",
                    country = "BRA",
                    district = "Centro",
                    state = "SP",
                    zipCode = "00000000"
                }
            };
        }

        /// <summary>
        /// Posts fixed card data to the funding-instruments URL built from cliente.id, and returns
        /// the card the API echoes back.
        /// </summary>
        protected async Task<CartaoCredito> AdicionarCartaoClienteAsync(Cliente cliente)
        {
            var cartao = new CartaoCredito
            {
                method = "CREDIT_CARD",
                creditCard = new CreditCard()
                {
                    expirationYear = "2022",
                    expirationMonth = "06",
                    number = "4012001037141112",
                    cvc = "123",
                    holder = new Holder()
                    {
                        fullname = "Fulano de Tal",
                        birthdate = "1990-01-01",
                        taxDocument = new TaxDocument()
                        {
                            number = "00000000000",
                            type = "CPF"
                        },
                        phone = new Phone()
                        {
                            countryCode = "55",
                            areaCode = "11",
                            number = "900000000"
                        }
                    }
                }
            };

            try
            {
                StringContent content = new StringContent(JsonConvert.SerializeObject(cartao),
                             Encoding.UTF8, "application/json");

                var url = String.Format(ListaAPIs.MOIP_CUSTOMERFUNDINGINSTRUMENTS, cliente.id);
                // The body is read whatever the HTTP status, because nothing checks the status
                // code, so error responses are parsed too.
                var resposta = client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;

                var retCartao = JsonConvert.DeserializeObject<CartaoCredito>(resposta);

                // A response with no creditCard throws on this line; the catch below turns that
                // into the same empty result.
                if (retCartao != null && retCartao.creditCard.id != null)
                {
                    return retCartao;
                }
                else
                {
                    return new CartaoCredito();
                }
            }
            catch (Exception ex)
            {
                return new CartaoCredito();
            }
        }

        /// <summary>
        /// Builds a one-item order with quantity 1, a shipping subtotal of 0 and currency BRL, plus
        /// a fresh GUID ownId so each call creates a separate order.
        /// </summary>
        protected async Task<Pedido> PedidoClienteAsync(Pedido.Customer cliente, int price)
        {
            var pedido = new Pedido()
            {
                ownId = Guid.NewGuid().ToString(),
                amount = new Pedido.Amount()
                {
                    currency = "BRL",
                    subtotals = new Pedido.Subtotals()
                    {
                        shipping = 0
                    }
                },
                items = new List<Pedido.Item>()
                {
                    new Pedido.Item()
                    {
                        product = "Bellato - Profissionais",
                        quantity = 1,
                        detail = "Evento - Bellato",
                        price = price
                    }
                },
                customer = cliente,
            };

            try
            {
                StringContent content = new StringContent(JsonConvert.SerializeObject(pedido),
                             Encoding.UTF8, "application/json");

                // Unlike the other two endpoints, this one takes no id and is used without
                // formatting.
                var url = ListaAPIs.MOIP_ORDERS;
                var resposta = client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;

                var retPedido = JsonConvert.DeserializeObject<Pedido>(resposta);

                // An empty Pedido with a null id is how failure reaches CadastrarAsync, which
                // checks exactly that field.
                if (retPedido != null && retPedido.id != null)
                {
                    return retPedido;
                }
                else
                {
                    return new Pedido();
                }
            }
            catch (Exception ex)
            {
                return new Pedido();
            }
        }


        /// <summary>
        /// Pays the order in a single installment using the card hash from usuarioToken.Token.
        /// Holder data comes from the same token, with the same two-character phone split as
        /// CriarClienteAsync; the cliente argument is not read.
        /// </summary>
        protected async Task<Pagamento> PagamentoAsync(
            Pedido.Customer cliente, UsuarioToken usuarioToken, Pedido pedido)
        {
            var pagamento = new Pagamento()
            {
                installmentCount = 1,
                statementDescriptor = "bellato.example",
                fundingInstrument = new FundingInstrument()
                {
                    method = "CREDIT_CARD",
                    creditCard = new CreditCard()
                    {
                        hash = usuarioToken.Token,
                        holder = new Holder()
                        {
                            fullname = usuarioToken.Nome,
                            birthdate = usuarioToken.DataNascimento.ToString("yyyy-MM-dd"),
                            taxDocument = new TaxDocument()
                            {
                                type = "CPF",
                                number = usuarioToken.CPF
                            },
                            phone = new Phone()
                            {
                                areaCode = usuarioToken.Telefone.Substring(0, 2),
                                number = usuarioToken.Telefone.Substring(2),
                                countryCode = "55"
                            }
                        }
                    }
                }
            };

            try
            {
                StringContent content = new StringContent(JsonConvert.SerializeObject(pagamento),
                                 Encoding.UTF8, "application/json");

                // The order id is placed into the payment URL template with string.Format.
                string urlPagamentos = string.Format(ListaAPIs.MOIP_ORDERSPAYMENTS, pedido.id);
                var resposta = client.PostAsync(urlPagamentos, content).Result.Content.ReadAsStringAsync().Result;

                var retPagamento = JsonConvert.DeserializeObject<Pagamento>(resposta);

                // Unlike the order step, there is no id check, so an error response is still
                // returned and its errors reach the caller.
                if (retPagamento != null)
                {
                    return retPagamento;
                }
                else
                {
                    return new Pagamento();
                }
            }
            catch (Exception ex)
            {
                // An exception becomes a single Error whose description is the exception message,
                // so callers read failures the same way as API errors.
                return new Pagamento { errors = new List<Pagamento.Error> { new Pagamento.Error { description = ex.Message } } };
            }
        }
    }
}
