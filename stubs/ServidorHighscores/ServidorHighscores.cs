// Stand-in do servidor de recordes do BlockStorm (highscores.php), que não se tem aqui.
// Fala o protocolo que Highscores.cs usa, em 127.0.0.1, e guarda os recordes na memória enquanto roda.
//   GET ?tempo=T&hash=H  -> nome0=...&pontos0=...&nome1=...&eu=i (melhor de cada um; tempo 0: de sempre, senão dos últimos T segundos)
//   POST nome, hash, pontos (?mudarnome=1 quando o jogador mudou o nome) -> mensagem=0, ou mensagem=2 se o nome é de outro hash
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class ServidorHighscores
{
    readonly HttpListener ouvinte = new HttpListener();
    readonly Dictionary<string, string> nomes = new Dictionary<string, string>();
    readonly List<(string hash, DateTime quando, int pontos)> envios = new List<(string, DateTime, int)>();

    public static void Main(string[] args)
    {
        int porta = (args.Length > 0) ? int.Parse(args[0]) : 8080;
        new ServidorHighscores(porta);
        Console.WriteLine("Servidor de recordes em http://127.0.0.1:" + porta + "/highscores.php");
        Thread.Sleep(Timeout.Infinite);
    }

    public ServidorHighscores(int porta)
    {
        ouvinte.Prefixes.Add("http://127.0.0.1:" + porta + "/");
        ouvinte.Start();
        new Thread(Ouvir) { IsBackground = true }.Start();
    }

    public void Parar()
    {
        ouvinte.Close();
    }

    void Ouvir()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = ouvinte.GetContext(); }
            catch (Exception) { return; }
            string resposta;
            lock (envios)
            {
                if (c.Request.HttpMethod == "POST")
                {
                    var form = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
                    resposta = Enviar(form["nome"], form["hash"], int.Parse(form["pontos"]));
                }
                else resposta = Tabela(int.Parse(c.Request.QueryString["tempo"] ?? "0"), c.Request.QueryString["hash"]);
            }
            byte[] corpo = Encoding.UTF8.GetBytes(resposta);
            c.Response.OutputStream.Write(corpo, 0, corpo.Length);
            c.Response.Close();
        }
    }

    string Enviar(string nome, string hash, int pontos)
    {
        if (nomes.Any(n => n.Value == nome && n.Key != hash)) return "mensagem=2";
        nomes[hash] = nome;
        envios.Add((hash, DateTime.UtcNow, pontos));
        return "mensagem=0";
    }

    string Tabela(int tempo, string hash)
    {
        var melhores = envios.Where(e => tempo == 0 || e.quando > DateTime.UtcNow.AddSeconds(-tempo))
            .GroupBy(e => e.hash).Select(g => (hash: g.Key, pontos: g.Max(e => e.pontos)))
            .OrderByDescending(m => m.pontos).ToList();
        List<string> partes = new List<string>();
        for (int i = 0; i < melhores.Count; i++)
        {
            partes.Add("nome" + i + "=" + WebUtility.UrlEncode(nomes[melhores[i].hash]) + "&pontos" + i + "=" + melhores[i].pontos);
            if (melhores[i].hash == hash) partes.Add("eu=" + i);
        }
        return string.Join("&", partes);
    }
}
