/*
 * Checks an Entry's text as an e-mail address when the behavior is attached and again on every
 * text change, and keeps the outcome in IsValid for other code to read.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace bellato.Helper
{
    /// <summary>
    /// Keeps IsValid true while the entry's text is an e-mail address.
    /// </summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        static readonly Regex emailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public bool IsValid { get; private set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
            // Checking here covers text that was set before attaching; otherwise IsValid would
            // stay false until the first edit.
            IsValid = Validar(bindable.Text);
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            IsValid = Validar(e.NewTextValue);
        }

        static bool Validar(string email)
        {
            return !string.IsNullOrEmpty(email) && emailRegex.IsMatch(email);
        }
    }
}
