using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace bellato.Helper
{
    public partial class Cidades
    {
        static List<string> todas;

        /// <summary>
        /// The municipalities of the state uf, as "Nome(UF)", from Helper/cidades.txt; the SP capital
        /// is left to the callers, which add it themselves.
        /// </summary>
        public static IEnumerable<string> ListCidades(string uf)
        {
            if (todas == null)
            {
                using (var stream = typeof(Cidades).Assembly.GetManifestResourceStream("bellato.cidades.txt"))
                using (var reader = new StreamReader(stream))
                {
                    todas = reader.ReadToEnd().Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }
            return todas.Where(x => x.EndsWith("(" + uf + ")"));
        }
    }
}
