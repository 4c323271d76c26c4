// Stand-in do Unity: WWW e WWWForm por HTTP de verdade (System.Net.Http).
// Uma corrotina que devolve um WWW segue quando o pedido termina (Mundo.Quadro).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();
        public void AddField(string campo, string valor) { campos.Add(new KeyValuePair<string, string>(campo, valor)); }
        public void AddField(string campo, int valor) { AddField(campo, valor.ToString()); }
    }

    public class WWW
    {
        readonly Task tarefa;
        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public bool isDone { get { return tarefa.IsCompleted; } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            HttpRequestMessage pedido = new HttpRequestMessage((form == null) ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null) pedido.Content = new FormUrlEncodedContent(form.campos);
            tarefa = Pedir(pedido);
            Mundo.pedidos.Add(this);
        }
        async Task Pedir(HttpRequestMessage pedido)
        {
            try
            {
                HttpResponseMessage r = await Rede.cliente.SendAsync(pedido);
                text = await r.Content.ReadAsStringAsync();
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine.Networking
{
    internal static class Rede
    {
        /// <summary>
        /// Requests made through this client give up after 10 seconds, unlike Unity's WWW, which
        /// sets no timeout.
        /// </summary>
        internal static readonly HttpClient cliente = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
    }
}
