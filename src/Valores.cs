/*
 * Splits a URL-encoded query string into a dictionary. Pairs with no '=' or an empty key are
 * skipped, and a repeated key keeps its last value.
 */
using System.Collections.Generic;
using System.Net;

public static class Valores
{
    // "nome0=Ana&pontos0=12&eu=0" vira um dicionário.
    public static Dictionary<string, string> Query(string texto)
    {
        Dictionary<string, string> valores = new Dictionary<string, string>();
        foreach(string par in texto.Split('&'))
        {
            int i = par.IndexOf('=');
            if(i > 0) valores[WebUtility.UrlDecode(par.Substring(0, i))] = WebUtility.UrlDecode(par.Substring(i + 1));
        }
        return valores;
    }
}
