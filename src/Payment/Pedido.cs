/*
 * Models a payment order as a tree of plain property classes: identifiers, status and timestamps,
 * an Amount, item and address lists, a Customer, events, receivers and links. Nested types are
 * reused across levels: Amount appears on the order and on each Receiver, while Address and Links
 * appear on both the order and its Customer. Nothing here computes or validates values.
 */
using System.Collections.Generic;

namespace bellato.Payment
{
    public class Pedido
    {
        public string id { get; set; }

        public string ownId { get; set; }

        public string status { get; set; }

        public string platform { get; set; }

        /// <summary>
        /// Timestamps are raw strings, not DateTime, so no parsing or time zone handling happens
        /// here.
        /// </summary>
        public string createdAt { get; set; }

        public string updatedAt { get; set; }

        public Amount amount { get; set; }

        public List<Item> items { get; set; }

        public List<Address> addresses { get; set; }

        public Customer customer { get; set; }

        /// <summary>
        /// payments, escrows, refunds and entries are lists of object, so their elements keep
        /// whatever runtime type was assigned and no shape is enforced.
        /// </summary>
        public List<object> payments { get; set; }

        public List<object> escrows { get; set; }

        public List<object> refunds { get; set; }

        public List<object> entries { get; set; }

        public List<Event> events { get; set; }

        public List<Receiver> receivers { get; set; }

        /// <summary>
        /// The leading underscore is part of the property name, and any name-based serializer would
        /// match it exactly.
        /// </summary>
        public Links _links { get; set; }

        /// <summary>
        /// Splits an amount into shipping, addition, discount and items parts; no code here checks
        /// that they add up to Amount.total.
        /// </summary>
        public class Subtotals
        {
            public int shipping { get; set; }

            public int addition { get; set; }

            public int discount { get; set; }

            public int items { get; set; }
        }

        /// <summary>
        /// All money fields are int, so they hold whole numbers only; currency is a separate string
        /// and is never applied to the numbers here.
        /// </summary>
        public class Amount
        {
            public int paid { get; set; }

            public int total { get; set; }

            public int fees { get; set; }

            public int refunds { get; set; }

            public int liquid { get; set; }

            public int otherReceivers { get; set; }

            public string currency { get; set; }

            public Subtotals subtotals { get; set; }
        }

        public class Item
        {
            public string product { get; set; }

            public int price { get; set; }

            public string detail { get; set; }

            public int quantity { get; set; }

            public string category { get; set; }
        }

        public class Address
        {
            public string streetNumber { get; set; }

            public string street { get; set; }

            public string city { get; set; }

            public string complement { get; set; }

            public string district { get; set; }

            public string zipCode { get; set; }

            public string state { get; set; }

            public string type { get; set; }

            public string country { get; set; }
        }

        public class Self
        {
            public string href { get; set; }
        }

        public class HostedAccount
        {
            public string redirectHref { get; set; }
        }

        public class Links
        {
            public Self self { get; set; }
            public HostedAccount hostedAccount { get; set; }
        }

        /// <summary>
        /// Repeats the order-level id, ownId, createdAt and _links pattern and reuses the shared
        /// Address and Links types.
        /// </summary>
        public class Customer
        {
            public string id { get; set; }

            public string ownId { get; set; }

            public string fullname { get; set; }

            public string createdAt { get; set; }

            public string birthDate { get; set; }

            public string email { get; set; }

            public Phone phone { get; set; }

            public TaxDocument taxDocument { get; set; }

            public List<Address> addresses { get; set; }

            public ShippingAddress shippingAddress { get; set; }

            public Links _links { get; set; }
        }

        public class Event
        {
            public string type { get; set; }

            public string createdAt { get; set; }

            public string description { get; set; }
        }

        public class MoipAccount
        {
            public string id { get; set; }

            public string login { get; set; }

            public string fullname { get; set; }
        }

        /// <summary>
        /// Reuses Amount, so each receiver carries the full Amount shape including subtotals;
        /// feePayor is a plain flag with no logic attached.
        /// </summary>
        public class Receiver
        {
            public MoipAccount moipAccount { get; set; }

            public string type { get; set; }

            public Amount amount { get; set; }

            public bool feePayor { get; set; }
        }

        public class PayCheckout
        {
            public string redirectHref { get; set; }
        }

        public class PayCreditCard
        {
            public string redirectHref { get; set; }
        }

        public class PayBoleto
        {
            public string redirectHref { get; set; }
        }

        public class PayOnlineBankDebitItau
        {
            public string redirectHref { get; set; }
        }

        /// <summary>
        /// Groups four payment-option types, each holding only a redirectHref string.
        /// </summary>
        public class Checkout
        {
            public PayCheckout payCheckout { get; set; }

            public PayCreditCard payCreditCard { get; set; }

            public PayBoleto payBoleto { get; set; }

            public PayOnlineBankDebitItau payOnlineBankDebitItau { get; set; }
        }
    }
}
