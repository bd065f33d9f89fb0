/*
 * Builds a new list of the 27 two-letter codes of the Brazilian states and the Federal District,
 * in a fixed order, on every call.
 */
using System.Collections.Generic;

namespace bellato.Helper
{
    public class EstadoHelper
    {
        public static List<string> Estado()
        {
            // A fresh list per call lets callers change it without affecting later calls.
            var list = new List<string>();
            // The order follows the full state names rather than the codes, which is why AP
            // precedes AM and PR precedes PE.
            list.Add("AC");
            list.Add("AL");
            list.Add("AP");
            list.Add("AM");
            list.Add("BA");
            list.Add("CE");
            list.Add("DF");
            list.Add("ES");
            list.Add("GO");
            list.Add("MA");
            list.Add("MT");
            list.Add("MS");
            list.Add("MG");
            list.Add("PA");
            list.Add("PB");
            list.Add("PR");
            list.Add("PE");
            list.Add("PI");
            list.Add("RJ");
            list.Add("RN");
            list.Add("RS");
            list.Add("RO");
            list.Add("RR");
            list.Add("SC");
            list.Add("SP");
            list.Add("SE");
            list.Add("TO");
            return list;
        }
    }
}
