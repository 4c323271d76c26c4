/*
 * Runs the highscores panel end to end against a ServidorHighscores started on a free loopback
 * port. Iniciar seeds that server with real HTTP form posts, and the scene is built with the same
 * link. Abrir clicks a button and then runs a tenth of a second of frames so the request can be
 * answered before texts are read. Each test owns its server, and Dispose stops it before the base
 * class restores the console and deletes the prefs file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HighscoresTestes : Teste
{
    readonly int porta = PortaLivre();
    ServidorHighscores servidor;

    string Link { get { return "http://127.0.0.1:" + porta + "/highscores.php"; } }

    public override void Dispose()
    {
        if (servidor != null) servidor.Parar();
        base.Dispose();
    }
    /// <summary>
    /// Binding to port 0 makes the system pick an unused port, which is read back and then released
    /// so the server can bind it.
    /// </summary>
    static int PortaLivre()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }
    /// <summary>
    /// Each entry is split on ':' into name, hash and points and posted as a form, and
    /// EnsureSuccessStatusCode stops the test on a failed seed; with no entries it still starts an
    /// empty server that answers requests.
    /// </summary>
    void Iniciar(params string[] jogadores) // nome:hash:pontos
    {
        servidor = new ServidorHighscores(porta);
        using HttpClient http = new HttpClient();
        foreach (string[] j in jogadores.Select(j => j.Split(':')))
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "nome", j[0] }, { "hash", j[1] }, { "pontos", j[2] } });
            http.PostAsync(Link, form).Result.EnsureSuccessStatusCode();
        }
    }
    static void Abrir(string botao = "AbrirHighscores")
    {
        Clicar(botao);
        Mundo.Rodar(0.1f);
    }
    static void Digitar(string nome)
    {
        Object.FindObjectsOfType<InputField>().First().text = nome;
    }
    static string Texto(string nome)
    {
        return GameObject.Find(nome).GetComponent<Text>().text;
    }

    [Fact]
    public void Tabela_de_sempre_e_da_semana()
    {
        // Ana posts 5 and then 3 under hash a, so the all-time table keeps her best, 5, which
        // ranks below Bia's 9.
        Iniciar("Ana:a:5", "Bia:b:9", "Ana:a:3");
        Cena c = Menu(false, Link);
        Abrir();
        Assert.Equal("Bia\nAna", Texto("Nomes"));
        Assert.Equal("9\n5", Texto("Pontos"));
        // The button of the tab being shown is turned off; after switching to ThisWeek the first
        // tab becomes clickable again.
        Assert.False(c.highscores.botoes[0].GetComponent<Button>().interactable);
        // All seeds were posted moments ago, so the weekly table still ranks the same two players.
        Abrir("ThisWeek");
        Assert.Equal("1.\n2.", Texto("Ranks"));
        Assert.False(c.highscores.botoes[1].GetComponent<Button>().interactable);
        Assert.True(c.highscores.botoes[0].GetComponent<Button>().interactable);
    }

    [Fact]
    public void Depois_da_rodada_manda_o_recorde_com_o_nome_salvo()
    {
        Iniciar("Bia:b:1");
        Memoria.Escrever("nome", "Ana");
        Cena c = Jogando(false, Link);
        // Two Score calls give 2 points, which beats Bia's 1, so the round posted under the saved
        // name Ana ranks first.
        c.jogo.Score();
        c.jogo.Score();
        c.jogo.GameOver();
        Mundo.Quadro();
        Abrir();
        Assert.Equal("Ana\nBia", Texto("Nomes"));
        Assert.Equal("1. Ana", Texto("MeuRank"));
        Assert.Equal("2", Texto("MeuScore"));
    }

    [Fact]
    public void Sem_nome_salvo_pede_um_nome_de_tres_letras()
    {
        Iniciar();
        Cena c = Jogando(false, Link);
        c.jogo.GameOver();
        Mundo.Quadro();
        Abrir();
        Assert.Equal("Enter your name to start competing on the highscores.", Texto("Instrucao"));
        // Two letters are rejected with an error, while three are posted and also saved in Memoria
        // under nome.
        Digitar("Al");
        Abrir("Enviar");
        Assert.Equal("Name is too short.", Texto("Erro"));
        Digitar("Ana");
        Abrir("Enviar");
        Assert.Equal("Ana", Texto("Nomes"));
        Assert.Equal("Ana", Memoria.Ler<string>("nome"));
    }

    [Fact]
    public void Muda_o_nome_e_esquece_o_nome_de_outro_jogador()
    {
        Iniciar("Carla:c:4");
        Memoria.Escrever("nome", "Ana");
        Menu(false, Link);
        Abrir();
        Abrir("AlterName");
        Assert.Equal("Change your name that appears on the highscores.", Texto("Instrucao"));
        Digitar("Bia");
        Abrir("Enviar");
        // The rename posts this player as Bia, who sorts below Carla's 4.
        Assert.Equal("Carla\nBia", Texto("Nomes"));
        Abrir("AlterName");
        // Carla belongs to hash c, so the server answers mensagem=2; afterwards the saved name is
        // deleted and the table stays as it was.
        Digitar("Carla");
        Abrir("Enviar");
        Assert.False(Memoria.Existe("nome"));
        Assert.Equal("Carla\nBia", Texto("Nomes"));
    }

    [Fact]
    public void Aviso_de_carregando_pisca_enquanto_o_servidor_nao_responde()
    {
        // This listener accepts connections but never replies, which keeps the request pending
        // while frames run.
        TcpListener mudo = new TcpListener(IPAddress.Loopback, porta);
        mudo.Start();
        Cena c = Menu(false, Link);
        Clicar("AbrirHighscores");
        Transparencia aviso = GameObject.Find("Carregando").GetComponent<Transparencia>();
        for (int i = 0; i < 70; i++) Mundo.Quadro();
        Assert.Equal(1, aviso.fade);
        // After 70 frames the loading notice is mid-blink, rising at 1 alpha per second and lying
        // between 0.05 and 0.5.
        Assert.InRange(aviso.alfa, 0.05f, 0.5f);
        mudo.Stop();
    }

    [Fact]
    public void Servidor_fora_mostra_o_erro()
    {
        // No server listens on this port, so the connection fails, the error text appears and the
        // loading notice is gone.
        Menu(false, Link);
        Abrir();
        Assert.StartsWith("Unable to connect to server.", Texto("AvisoErro"));
        Assert.Null(GameObject.Find("Carregando"));
    }

    [Fact]
    public void Nome_debug_liga_e_desliga_o_modo_debug()
    {
        Iniciar();
        Memoria.Escrever("nome", "Ana");
        Cena c = Menu(false, Link);
        Abrir();
        Abrir("AlterName");
        // This name switches jogo.testando on and closes the highscores panel; Debug Mode Off
        // switches it back.
        Digitar("Debug Mode On");
        Abrir("Enviar");
        Assert.True(c.jogo.testando);
        Assert.False(c.highscores.gameObject.activeSelf);
        Abrir();
        Abrir("AlterName");
        Digitar("Debug Mode Off");
        Abrir("Enviar");
        Assert.False(c.jogo.testando);
    }
}
