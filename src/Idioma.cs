/*
 * Translates UI Text labels between English and Portuguese using a static table keyed by text id
 * and language index. A component placed on any object copies itself onto every child that lacks
 * one, so one instance at a root spreads down the whole hierarchy as each new copy runs its own
 * Start. Components that find a Text register in the shared campos list. When no id was set, they
 * infer it by matching the label's current English text against the table. Mudar switches the
 * global language and retranslates every registered label, while labels with
 * atualizarAutomaticamente also retranslate every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;

public class Idioma : MonoBehaviour
{
    /// <summary>
    /// Language indices, used as the inner keys of Textos and as values of idioma; Total counts
    /// them.
    /// </summary>
    public const int EN = 0;
    public const int PT = 1;
    public const int Total = 2;
    /// <summary>
    /// Current language shared by every label; change it through Mudar so registered labels are
    /// refreshed at once.
    /// </summary>
    public static int idioma = EN;
    /// <summary>
    /// Maps a text id to its text per language. Every entry holds both EN and PT, which ProcurarId
    /// relies on, since it indexes the inner table directly and would throw on a missing language.
    /// Item names and descriptions use the ids built by Item, "item N" and "item Nd".
    /// </summary>
    public static Dictionary<string, Dictionary<int, string>> Textos = new Dictionary<string, Dictionary<int, string>>()
    {
        { "press space 0", new Dictionary<int, string>() { { EN, "PRESS SPACE TO PLAY" }, { PT, "APERTE ESPAÇO PARA JOGAR" } } },
        { "press space 1", new Dictionary<int, string>() { { EN, "PRESS SPACE TO RETRY" }, { PT, "APERTE ESPAÇO PARA RECOMEÇAR" } } },
        { "get ready", new Dictionary<int, string>() { { EN, "GET READY" }, { PT, "SE PREPARE" } } },
        { "tap to play", new Dictionary<int, string>() { { EN, "TAP ANYWHERE TO PLAY" }, { PT, "TOQUE NA TELA PARA JOGAR" } } },
        { "tap to play pc", new Dictionary<int, string>() { { EN, "PRESS SPACE TO PLAY" }, { PT, "APERTE ESPAÇO PARA JOGAR" } } },
        { "instrucao 1", new Dictionary<int, string>() { { EN, "TAP ANYWHERE BETWEEN TWO SHIPS TO SWAP THEIR POSITIONS" }, { PT, "TOQUE ENTRE DUAS NAVES PARA TROCÁ-LAS DE POSIÇÃO" } } },
        { "instrucao 1 pc", new Dictionary<int, string>() { { EN, "PRESS THE KEY BETWEEN TWO SHIPS TO SWAP THEIR POSITIONS" }, { PT, "APERTE A TECLA ENTRE DUAS NAVES PARA TROCÁ-LAS DE POSIÇÃO" } } },
        { "instrucao 2", new Dictionary<int, string>() { { EN, "ALIGN SHIPS AND ASTEROIDS WITH SAME COLOR TO SHOOT THEM" }, { PT, "ALINHE NAVES E ASTEROIDES COM A MESMA COR PARA ATIRAR NELES" } } },
        { "sobreviva", new Dictionary<int, string>() { { EN, "SURVIVE AS LONG AS YOU CAN!" }, { PT, "SOBREVIVA O MÁXIMO QUE PUDER!" } } },
        { "game over", new Dictionary<int, string>() { { EN, "GAME OVER" }, { PT, "GAME OVER" } } },
        { "best", new Dictionary<int, string>() { { EN, "BEST: " }, { PT, "RECORDE: " } } },
        { "new best", new Dictionary<int, string>() { { EN, "NEW BEST!" }, { PT, "NOVO RECORDE!" } } },
        { "loja", new Dictionary<int, string>() { { EN, "SHOP" }, { PT, "LOJA" } } },
        { "highscores", new Dictionary<int, string>() { { EN, "HIGHSCORES" }, { PT, "RECORDES" } } },
        { "menu", new Dictionary<int, string>() { { EN, "MAIN MENU" }, { PT, "IR AO MENU" } } },
        { "pausa", new Dictionary<int, string>() { { EN, "PAUSED" }, { PT, "PAUSADO" } } },
        { "voltando", new Dictionary<int, string>() { { EN, "RESUMING IN " }, { PT, "VOLTANDO EM " } } },
        { "earn cash", new Dictionary<int, string>() { { EN, "EARN CASH" }, { PT, "GANHE DINHEIRO" } } },
        { "watch ad", new Dictionary<int, string>() { { EN, "Watch a video to earn cash" }, { PT, "Assista um vídeo e ganhe dinheiro" } } },
        { "nave", new Dictionary<int, string>() { { EN, "SHIP" }, { PT, "NAVE" } } },
        { "asteroide", new Dictionary<int, string>() { { EN, "ASTEROID" }, { PT, "ASTEROIDE" } } },
        { "powerup", new Dictionary<int, string>() { { EN, "POWERUP" }, { PT, "PODER" } } },
        { "instagram", new Dictionary<int, string>() { { EN, "Follow me on Instagram\nand earn $100!" }, { PT, "Me siga no Instagram\ne ganhe $100!" } } },
        { "youtube", new Dictionary<int, string>() { { EN, "Subscribe to my YouTube\nchannel and earn $100!" }, { PT, "Inscreva-se no meu canal\ndo YouTube e ganhe $100!" } } },
        { "rate", new Dictionary<int, string>() { { EN, "Rate this game on Play Store\nand earn $100!" }, { PT, "Avalie o jogo na Play Store\ne ganhe $100!" } } },
        { "you earned", new Dictionary<int, string>() { { EN, "You earned $" }, { PT, "Você ganhou $" } } },
        { "unavailable", new Dictionary<int, string>() { { EN, "Currently unavailable" }, { PT, "Indisponível no momento" } } },
        { "item 0", new Dictionary<int, string>() { { EN, "Default" }, { PT, "Padrão" } } },
        { "item 1", new Dictionary<int, string>() { { EN, "Silver" }, { PT, "Prateada" } } },
        { "item 2", new Dictionary<int, string>() { { EN, "Dark" }, { PT, "Escura" } } },
        { "item 3", new Dictionary<int, string>() { { EN, "Asteroids" }, { PT, "Asteroids" } } },
        { "item 4", new Dictionary<int, string>() { { EN, "Pizza" }, { PT, "Pizza" } } },
        { "item 10", new Dictionary<int, string>() { { EN, "Default" }, { PT, "Padrão" } } },
        { "item 11", new Dictionary<int, string>() { { EN, "Tinted" }, { PT, "Corado" } } },
        { "item 12", new Dictionary<int, string>() { { EN, "BlockStorm" }, { PT, "BlockStorm" } } },
        { "item 13", new Dictionary<int, string>() { { EN, "Asteroids" }, { PT, "Asteroids" } } },
        { "item 14", new Dictionary<int, string>() { { EN, "What??" }, { PT, "Quê??" } } },
        { "item 20", new Dictionary<int, string>() { { EN, "None" }, { PT, "Nenhum" } } },
        { "item 21", new Dictionary<int, string>() { { EN, "Srtipe Aim" }, { PT, "Mira Listrada" } } },
        { "item 22", new Dictionary<int, string>() { { EN, "Slowmotion" }, { PT, "Câmera Lenta" } } },
        { "item 23", new Dictionary<int, string>() { { EN, "Triple Shot" }, { PT, "Tiro Triplo" } } },
        { "item 24", new Dictionary<int, string>() { { EN, "Nuke" }, { PT, "Bomba Nuclear" } } },
        { "item 25", new Dictionary<int, string>() { { EN, "Shield" }, { PT, "Escudo" } } },
        { "item 26", new Dictionary<int, string>() { { EN, "Column Block" }, { PT, "Bloqueio de Coluna" } } },
        { "item 20d", new Dictionary<int, string>() { { EN, "Powerup is for noobs!" }, { PT, "Poderes são para noobs!" } } },
        { "item 21d", new Dictionary<int, string>() { { EN, "Ships move and shoot faster, and also have colorful stripes behind them." }, { PT, "As naves se movem e atiram mais rápido, além de terem listas coloridas atrás delas." } } },
        { "item 22d", new Dictionary<int, string>() { { EN, "Everything slows down for a while." }, { PT, "Tudo fica mais lento por um tempo." } } },
        { "item 23d", new Dictionary<int, string>() { { EN, "Allows ships to shoot asteroids in adjacent columns." }, { PT, "Permite que as naves destruam asteroides em colunas adjacentes." } } },
        { "item 24d", new Dictionary<int, string>() { { EN, "Instantly destroys all asteroids in the screen upon activation." }, { PT, "Destroi instantaneamente todos os asteroides na tela." } } },
        { "item 25d", new Dictionary<int, string>() { { EN, "Prevents you from dying for a few seconds. (Also activates when you get hit)" }, { PT, "Impede que você morra por alguns segundos. (Também ativa quando você é atingido)" } } },
        { "item 26d", new Dictionary<int, string>() { { EN, "The column of the nearest asteroid is temporarily nullified." }, { PT, "A coluna onde está o asteroide mais próximo é temporariamente anulada." } } },
        { "alter name", new Dictionary<int, string>() { { EN, "ALTER NAME" }, { PT, "MUDAR NOME" } } },
        { "cancel", new Dictionary<int, string>() { { EN, "CANCEL" }, { PT, "CANCELAR" } } },
        { "all time", new Dictionary<int, string>() { { EN, "ALL TIME" }, { PT, "TODOS" } } },
        { "this week", new Dictionary<int, string>() { { EN, "THIS WEEK" }, { PT, "SEMANAL" } } },
        { "loading", new Dictionary<int, string>() { { EN, "LOADING..." }, { PT, "CARREGANDO..." } } },
        { "erro highscores", new Dictionary<int, string>() { { EN, "Unable to connect to server.\nPlease check your internet connection or try again later." }, { PT, "Não foi possível se conectar.\nVerifique sua conexão com a internet ou tente novamente mais tarde." } } },
        { "inserir nome", new Dictionary<int, string>() { { EN, "Enter your name to start competing on the highscores." }, { PT, "Insira seu nome para começar a competir nos recordes." } } },
        { "mudar nome", new Dictionary<int, string>() { { EN, "Change your name that appears on the highscores." }, { PT, "Mude o seu nome que aparece na tabela de recordes." } } }
    };
    /// <summary>
    /// Labels that found a Text in Start; entries leave in OnDestroy, so the list holds only live
    /// components.
    /// </summary>
    public static List<Idioma> campos = new List<Idioma>();

	private Text txt;
    public string id = string.Empty;
    /// <summary>
    /// When true, Update rewrites the text every frame, so aoAtualizar listeners also fire every
    /// frame.
    /// </summary>
    public bool atualizarAutomaticamente = true;
    public UnityEvent aoAtualizar;
	
	private void Start ()
	{
        txt = gameObject.GetComponent<Text>();
        // Adds a component to each direct child missing one; each added copy repeats this in its
        // own Start, so the whole subtree is covered even when this object has no Text.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            Idioma cp = go.GetComponent<Idioma>();
            if (cp == null)
            {
                cp = go.AddComponent<Idioma>();
            }
        }
        // Only objects with a Text register; others remove this component, and the Remove in
        // OnDestroy then finds nothing to remove.
        if (txt != null)
        {
            campos.Add(this);
            if (id == string.Empty)
            {
                // An id set in the inspector wins; otherwise the id comes from the label's current
                // text, read as English.
                id = ProcurarId();
            }
        }
        else
        {
            Destroy(this);
        }
	}

    /// <summary>
    /// Normalizes text for comparison by dropping newlines and spaces and lowercasing, so "PRESS
    /// SPACE\nTO PLAY" becomes "pressspacetoplay" and still matches its table entry despite the
    /// line break.
    /// </summary>
    public static string Filtrar(string s)
    {
        return s.Replace("\n", string.Empty).Replace(" ", string.Empty).ToLower();
    }

    /// <summary>
    /// Returns the first key whose text in language idi equals the label's text after Filtrar, or
    /// an empty string when none does, which then makes Traduzir leave the label alone. Some keys
    /// share text, such as "item 0" and "item 10", but they match in both languages, so either key
    /// translates the same.
    /// </summary>
    public string ProcurarId(int idi = EN)
    {
        foreach (string k in Textos.Keys)
        {
            if (Filtrar(Textos[k][idi]) == Filtrar(txt.text))
            {
                return k;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the text for an id in the current language; an unknown id yields an empty string
    /// instead of throwing.
    /// </summary>
    public static string ID(string i)
    {
        if (Textos.ContainsKey(i) && Textos[i].ContainsKey(idioma))
        {
            return Textos[i][idioma];
        }
        return string.Empty;
    }

    public static void AtualizarTodos()
    {
        foreach (Idioma c in campos)
        {
            c.Traduzir(-1);
        }
    }

    /// <summary>
    /// Sets the global language and pushes it to every registered label at once; a value other than
    /// EN or PT matches no inner key and leaves every label unchanged.
    /// </summary>
    public static void Mudar(int i)
    {
        idioma = i;
        AtualizarTodos();
    }
	
	private void Update()
	{
        if (atualizarAutomaticamente)
        {
            Traduzir();
        }
	}

    /// <summary>
    /// Keeps campos free of destroyed components so AtualizarTodos never reaches one.
    /// </summary>
    private void OnDestroy()
    {
        campos.Remove(this);
    }

    public void Traduzir(int i = -1)
    {
        if (i < 0)
        {
            i = idioma;
        }
        // Does nothing when the id is empty, unknown or lacks the current language, so unmatched
        // labels keep their original text and listeners are not invoked.
        if (Textos.ContainsKey(id) && Textos[id].ContainsKey(idioma))
        {
            txt.text = Textos[id][idioma];
            if (aoAtualizar != null)
            {
                aoAtualizar.Invoke();
            }
        }
    }
}
