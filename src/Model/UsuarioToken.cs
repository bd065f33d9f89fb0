using System;

namespace bellato.Model
{
    /// <summary>
    /// Payer data and card token that the backend hands over for a payment.
    /// </summary>
    public class UsuarioToken
    {
        public string Nome { get; set; }
        public string CPF { get; set; }
        public string Telefone { get; set; }
        public DateTime DataNascimento { get; set; }
        public string Token { get; set; }
    }
}
