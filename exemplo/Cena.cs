// Faz o papel da cena do Unity (que não acompanha o projeto): monta em código os objetos,
// os scripts com seus campos, os prefabs e a interface, e carrega a cena no Mundo do stand-in.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Cena
{
    /// <summary>
    /// These fields are public so that the host can read game state after each frame: the printout
    /// reads jogo's score and asteroids, linha's ships and circulo's rotation.
    /// </summary>
    public Jogo jogo;
    public Linha linha;
    public Highscores highscores;
    public Circulo circulo;
    public const string LINK = "https://example.com/blockstorm";

    // O endereço dos recordes vem da variável BLOCKSTORM_HIGHSCORES; o padrão é o stand-in do servidor nesta máquina.
    public Cena(bool celular = false, string link = null)
    {
        // This runs before any object is built because it clears the world's lists, resets time
        // and input and makes a new main camera. The celular flag becomes
        // Application.isMobilePlatform, which Jogo.Awake copies into Jogo.celular.
        Mundo.Reiniciar(celular);
        Transform canvas = Novo("Canvas").transform;
        // Jogo's references are all filled in below, before Mundo.Carregar, so its Awake can
        // already use audio and mudo when the stored mute flag is set.
        jogo = Novo("Jogo").AddComponent<Jogo>();
        jogo.audio = jogo.gameObject.AddComponent<AudioJogo>();
        jogo.mensagem = Texto("Mensagem", canvas, "");
        jogo.placar = Texto("Placar", canvas, "");
        jogo.recorde = Texto("Recorde", canvas, "");

        highscores = Novo("Highscores", canvas).AddComponent<Highscores>();
        highscores.jogo = jogo;
        highscores.link = link ?? Environment.GetEnvironmentVariable("BLOCKSTORM_HIGHSCORES") ?? "http://127.0.0.1:8080/highscores.php";
        jogo.highscores = highscores;
        Transform hs = highscores.transform;
        // The three text columns and the player's own two lines reach Highscores only as plain
        // Transform arrays, so the order written here is the order it receives.
        highscores.tabela = new Transform[] { Texto("Ranks", hs, "").transform, Texto("Nomes", hs, "").transform, Texto("Pontos", hs, "").transform };
        highscores.eu = new Transform[] { Texto("MeuRank", hs, "").transform, Texto("MeuScore", hs, "").transform };
        // The two buttons differ only in the period passed: 0 for all time, and 604800 for this
        // week, which is 7 days of 86400 seconds.
        highscores.botoes = new Transform[] { NovoBotao("AllTime", hs, "all time", () => highscores.CarregarHighs(0)).transform, NovoBotao("ThisWeek", hs, "this week", () => highscores.CarregarHighs(604800)).transform };
        highscores.alterName = NovoBotao("AlterName", hs, "ALTER NAME", () => highscores.Warning(3)).transform;
        NovoBotao("Menu", hs, "menu", () => jogo.Menu(true));
        highscores.aviso = Novo("Aviso", hs).transform;
        highscores.avisoNome = Novo("AvisoNome", highscores.aviso).transform;
        highscores.textosNome = new Transform[] { Texto("Instrucao", highscores.avisoNome, "").transform, Texto("Erro", highscores.avisoNome, "").transform };
        // This is the only InputField the scene builds, so the host's type command, which takes
        // the first one found, always writes into this name field.
        InputField campo = Novo("Nome", highscores.avisoNome).AddComponent<InputField>();
        campo.textComponent = Texto("Texto", campo.transform, "");
        highscores.nomeTransform = campo.textComponent.transform;
        NovoBotao("Enviar", highscores.avisoNome, "OK", () => highscores.Enviar(true));
        highscores.avisoErro = Traduzido("AvisoErro", highscores.aviso, "erro highscores").transform;
        highscores.avisoLoading = Traduzido("Carregando", highscores.aviso, "loading").transform;
        // A new Transparencia has fade 0, so the loading text keeps its alpha until something sets
        // fade.
        highscores.avisoLoading.gameObject.AddComponent<Transparencia>();
        // The panel starts hidden. While it is active, Jogo.Update ignores Space and taps, so a
        // game cannot start behind it.
        highscores.gameObject.SetActive(false);

        jogo.menu = Novo("MenuPrincipal", canvas);
        Texto("Titulo", jogo.menu.transform, "BLOCKSTORM");
        NovoBotao("AbrirHighscores", jogo.menu.transform, "highscores", AbrirHighscores);
        // The lambda reads jogo.mudo only when clicked, so it does not matter that the field is
        // assigned from the very button being created.
        jogo.mudo = NovoBotao("Mudo", jogo.menu.transform, "", () => jogo.audio.Mutar(jogo.mudo)).transform;
        Novo("Image0", jogo.mudo).AddComponent<Image>().gameObject.SetActive(false);
        Novo("Image1", jogo.mudo).AddComponent<Image>();
        NovoBotao("English", jogo.menu.transform, "ENGLISH", () => Idioma.Mudar(Idioma.EN));
        NovoBotao("Portugues", jogo.menu.transform, "PORTUGUÊS", () => Idioma.Mudar(Idioma.PT));
        // A null action makes NovoBotao add no listener. The listener is added here instead, once
        // the Link component it calls exists.
        Button botaoLink = NovoBotao("Link", jogo.menu.transform, "BLOCKSTORM.COM", null);
        Link l = botaoLink.gameObject.AddComponent<Link>();
        botaoLink.onClick.AddListener(() => l.OpenLinkJSPlugin(LINK));
        jogo.fimDeJogo = Novo("FimDeJogo", canvas);
        // Jogo.Textos activates menu only while status < 0 and this panel only at status 6, so at
        // most one of the two AbrirHighscores buttons is active at a time.
        NovoBotao("AbrirHighscores", jogo.fimDeJogo.transform, "highscores", AbrirHighscores);
        NovoBotao("Menu", jogo.fimDeJogo.transform, "menu", () => jogo.Menu(true));

        linha = Novo("Linha").AddComponent<Linha>();
        jogo.linha = linha;
        linha._jogo = jogo.transform;
        linha.canvas = canvas;
        // Prefabs are templates: the world never runs them, and they serve only as sources for
        // Instantiate.
        linha.tecla = Mundo.Prefab(Texto("Tecla", null, "").gameObject);
        linha.tap = Mundo.Prefab(Novo("Tap"));
        linha.tap.AddComponent<SpriteRenderer>();
        Animacao tap = linha.tap.AddComponent<Animacao>();
        tap.fps = 2;
        tap.repeticoes = 3;
        linha._tapete = Novo("Tapete").transform;
        linha._tapete.gameObject.AddComponent<SpriteRenderer>();
        linha._tapete.gameObject.AddComponent<Transparencia>();
        // The power button sits at world y -4.7. AtivarPoder refuses unless the game is at status
        // 3 or 4 with an unused power in hand.
        Botao poder = Novo("Poder", null, 0, -4.7f).AddComponent<Botao>();
        poder.altura = 0.5f;
        poder.onDown = new UnityEvent();
        poder.onDown.AddListener(() => jogo.AtivarPoder());
        linha._botaoPoder = poder.transform;
        // The order of the names matches Nave.ordem 1 to 6, and so also Jogo.cores[ordem-1]. The
        // host strips the five-character "Nave " prefix from these names when printing.
        string[] nomes = { "Azul", "Vermelha", "Verde", "Amarela", "Roxa", "Turquesa" };
        // This is a permutation of 0 to 5 giving each ship its place in debug mode. For example,
        // Azul, with ordem 1, takes place 4.
        int[] rainbow = { 4, 0, 2, 1, 5, 3 };
        for (int i = 0; i < nomes.Length; i++)
        {
            Nave n = Novo("Nave " + nomes[i], linha.transform, 0, -7).AddComponent<Nave>();
            n.gameObject.AddComponent<SpriteRenderer>();
            n.ordem = i + 1;
            n.rainbow = rainbow[i];
        }

        // Jogo reuses a pooled asteroid or instantiates this one. Mundo.Copiar remaps references
        // into the clone, so _sprite and _quadrados point to the clone's own children, while
        // debris and impacto, which lie outside its tree, stay shared.
        GameObject asteroide = Mundo.Prefab(Novo("Asteroide"));
        Asteroide a = asteroide.AddComponent<Asteroide>();
        a.velocidade = 2;
        a._sprite = Novo("Sprite", asteroide.transform).AddComponent<SpriteRenderer>().transform;
        a._quadrados = Novo("Quadrados", asteroide.transform).AddComponent<Quadrados>().transform;
        a.debris = Mundo.Prefab(Novo("Debris"));
        a.debris.AddComponent<SpriteRenderer>();
        a.debris.AddComponent<Debris>();
        a.impacto = Mundo.Prefab(Novo("Impacto"));
        a.impacto.AddComponent<SpriteRenderer>();
        a.impacto.AddComponent<Cor>();
        Animacao impacto = a.impacto.AddComponent<Animacao>();
        impacto.nome = "Impacto";
        impacto.fps = 30;
        jogo.asteroide = asteroide;

        Estrelas estrelas = Novo("Estrelas").AddComponent<Estrelas>();
        estrelas.estrela = Mundo.Prefab(Novo("Estrela"));
        estrelas.estrela.AddComponent<SpriteRenderer>();
        estrelas.estrela.AddComponent<Estrela>();

        GameObject intro = Novo("Intro");
        intro.AddComponent<SpriteRenderer>();
        Animacao animacao = intro.AddComponent<Animacao>();
        animacao.nome = "Intro";
        animacao.fps = 4;
        // Without destruirNoFinal the Intro object survives its last frame, and the host keeps
        // printing its frame while an object named Intro is found.
        animacao.destruirNoFinal = false;
        intro.AddComponent<AudioJogo>();
        intro.AddComponent<Intro>()._jogo = jogo.transform;

        circulo = Novo("Circulo", null, 0, 1).AddComponent<Circulo>();
        Nave nc = Novo("Nave Circulo", null, 0, -3).AddComponent<Nave>();
        nc.gameObject.AddComponent<SpriteRenderer>();
        nc.ordem = 1;
        circulo.adicionar = nc.transform;

        // This must come last: before it Mundo.Acordar does nothing, and here every Awake runs
        // only after all the fields above are set.
        Mundo.Carregar();
    }

    void AbrirHighscores()
    {
        highscores.gameObject.SetActive(true);
        highscores.Iniciar(jogo);
    }

    static GameObject Novo(string nome, Transform pai = null, float x = 0, float y = 0)
    {
        // With pai null the object stays at the root. The position is set after parenting, so x
        // and y are world coordinates.
        GameObject go = new GameObject(nome);
        go.transform.SetParent(pai);
        go.transform.position = new Vector2(x, y);
        return go;
    }
    static Text Texto(string nome, Transform pai, string texto)
    {
        Text t = Novo(nome, pai).AddComponent<Text>();
        t.text = texto;
        return t;
    }
    // Um texto que segue o idioma escolhido.
    static Text Traduzido(string nome, Transform pai, string id)
    {
        Text t = Texto(nome, pai, Idioma.ID(id));
        t.gameObject.AddComponent<Idioma>().id = id;
        return t;
    }
    // Um botão com um texto; um id de Idioma.Textos segue o idioma.
    static Button NovoBotao(string nome, Transform pai, string texto, UnityAction acao)
    {
        Button b = Novo(nome, pai).AddComponent<Button>();
        // The Link button passes null here and adds its own listener afterwards.
        if (acao != null) b.onClick.AddListener(acao);
        if (Idioma.Textos.ContainsKey(texto)) Traduzido("Texto", b.transform, texto);
        else Texto("Texto", b.transform, texto);
        return b;
    }
}
