/*
 * Runs a round as a state machine on status, stepped by Update every frame. Menu or game over
 * waits for Space, or a tap on a phone; the round then goes through prepare (2 s) and instructions
 * (4 s) to playing. At set scores it pauses for a new ship, and it ends at game over. While
 * playing it spawns an asteroid every intervalo seconds, lets each aligned living ship destroy
 * asteroids of its colour in its column, and applies the one timed power. The static instancia
 * lets Nave and Quadrados reach the audio and the colours, and Memoria keeps the best score, the
 * mute flag, the power held and a random hash.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class Jogo : MonoBehaviour
{
    public static Jogo instancia;
    public static bool celular;
    public bool testando;
    public int status; // 0 intro, -1 menu, 1 prepare, 2 instruções, 3 jogando, 4 nave nova, 6 game over
    /// <summary>
    /// The index is the colour number minus 1, as in Quadrados' cores[cor-1].
    /// </summary>
    public Color[] cores = new Color[]{new Color(0.2f, 0.5f, 1), new Color(1, 0.2f, 0.2f), new Color(0.2f, 1, 0.3f), new Color(1, 0.9f, 0.2f), new Color(0.9f, 0.3f, 1), new Color(0.2f, 1, 1)};
    public GameObject asteroide;
    public List<Asteroide> asteroidePool = new List<Asteroide>();
    public List<Transform> asteroides = new List<Transform>();
    public List<Debris> debrisPool = new List<Debris>();
    public Linha linha; public AudioJogo audio; public Highscores highscores;
    public GameObject menu, fimDeJogo; public Transform mudo;
    public Text mensagem, placar, recorde;
    public int numNaves;
    /// <summary>
    /// The first n of these keys make controles row n-1. With 3 ships, for example, controles[1]
    /// holds A and S, one per gap between ships.
    /// </summary>
    static KeyCode[] teclas = {KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.F, KeyCode.G};
    //controles[n-2]: teclas entre as n naves e o que aparece embaixo de cada espaço
    public KeyValuePair<KeyCode, string>[][] controles = Enumerable.Range(1, 5).Select(n => teclas.Take(n).Select(k => new KeyValuePair<KeyCode, string>(k, k.ToString())).ToArray()).ToArray();
    /// <summary>
    /// A score of -1 means no game is running; Menu sets it back.
    /// </summary>
    public int score = -1;
    public int poder; public int corPoder = -1;
    public float intervalo = 1.2f; public float duracaoPoder = 5;
    /// <summary>
    /// Score enters status 4 only when the score equals one of these values exactly, for example at
    /// the 10th point.
    /// </summary>
    public int[] novaNaveEm = new int[]{10, 25, 45, 70};
    /// <summary>
    /// mudanca is the time of the last status change, proximo the time of the next spawn, and
    /// fimPoder the time the power ends.
    /// </summary>
    float mudanca; float proximo; float fimPoder;
    bool poderUsado; bool novoRecorde;
    //Limites:
    float limbo;
    float topo;

    void Awake()
    {
        instancia = this;
        celular = Application.isMobilePlatform;
        if(!Memoria.Existe("hash")) Memoria.Escrever("hash", System.Guid.NewGuid().ToString("N"));
        if(Memoria.Ler<bool>("mutado", false)) audio.Mutar(mudo);
    }
    void Start()
    {
        // Limbo is the world y at 18.5% of the screen height, the line where power 6 catches
        // asteroids. Topo is the top edge; asteroids above it cannot be shot.
        limbo = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height * 0.185f)).y;
        topo = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y;
    }
    public static void DebugMode(bool b)
    {
        instancia.testando = b;
    }
    void Update()
    {
        bool toque = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
        // Only the first touch, in its Began phase, counts as a tap.
        if((status == -1 || status == 6) && !highscores.gameObject.activeSelf && (celular? toque : Input.GetKeyDown(KeyCode.Space)))
            Comecar();
        else if(status == 1 && Time.time - mudanca > 2)
            Status(2);
        else if(status == 2 && Time.time - mudanca > 4)
            Status(3);
        else if(status == 4 && !linha.fadeIn && asteroides.Count == 0) // A nave nova entra com a tela limpa
        {
            linha.NovaNave();
            linha.fadeIn = true;
            mudanca = Time.time;
        }
        else if(status == 4 && linha.fadeIn && Time.time - mudanca > 2)
        {
            linha.fadeIn = false;
            Status(3);
        }
        // proximo is never reset by Comecar. The first spawn of a new round is therefore usually
        // immediate, since the old value is already in the past.
        if(status == 3 && Time.time >= proximo)
        {
            NovoAsteroide();
            proximo = Time.time + intervalo;
        }
        if(status == 3 || status == 4)
        {
            Atirar();
            Poderes();
        }
        Textos();
    }
    void Status(int s)
    {
        status = s;
        mudanca = Time.time;
        if(s == 2) linha.Tap();
    }
    void Comecar()
    {
        linha.Resetar();
        numNaves = 0;
        score = 0;
        poder = Memoria.Ler<int>("poder", 0);
        poderUsado = false;
        fimPoder = 0;
        linha.NovaNave(2);
        Status(1);
    }
    void NovoAsteroide()
    {
        //Não pode cair em coluna com asteroide ainda acima da tela:
        int[] naoPode = asteroides.Where(t => t.position.y > topo).Select(t => t.gameObject.GetComponent<Asteroide>().coluna).Distinct().ToArray();
        if(naoPode.Length >= linha.NumNaves()) return;
        Asteroide a;
        if(asteroidePool.Count > 0)
        {
            a = asteroidePool[0];
            a.gameObject.SetActive(true);
        }else
        {
            a = Instantiate(asteroide).GetComponent<Asteroide>();
            // Only a fresh instance needs _jogo set; pooled asteroids keep theirs.
            a._jogo = this.transform;
        }
        a.Configurar(naoPode);
        asteroides.Add(a.transform);
    }
    void Atirar()
    {
        foreach(Transform n in linha.naves)
        {
            if(n == null) continue;
            Nave nave = n.gameObject.GetComponent<Nave>();
            if(!nave.viva || !nave.alinhadaX || !nave.alinhadaY) continue; // Parada na coluna
            foreach(Transform t in asteroides.ToList())
            {
                Asteroide a = t.gameObject.GetComponent<Asteroide>();
                int d = Mathf.Abs(a.coluna - nave.coluna);
                // && binds before ||, so an adjacent column counts only while power 3 is active. A
                // ship in column 2 then hits columns 1, 2 and 3.
                if(a.cor == nave.ordem && t.position.y < topo && (d == 0 || d == 1 && PoderAtivo(3)))
                    a.Destruir();
            }
        }
    }
    void Poderes()
    {
        foreach(Transform t in asteroides.ToList())
        {
            Asteroide a = t.gameObject.GetComponent<Asteroide>();
            // Power 2 eases each asteroid's speed toward velocidade*multiplierSlow, and afterwards
            // eases it back to velocidade.
            if(PoderAtivo(2))
                a.velocidadeAtual = Mathf.MoveTowards(a.velocidadeAtual, a.velocidade*a.multiplierSlow, a.aceleracaoSlowOn*Time.deltaTime);
            else
                a.velocidadeAtual = Mathf.MoveTowards(a.velocidadeAtual, a.velocidade, a.aceleracaoSlowOff*Time.deltaTime);
            // corPoder holds a column, taken in AtivarPoder from the lowest asteroid. Power 6
            // destroys asteroids in that column once they come within 0.5 above limbo.
            if(PoderAtivo(6) && a.coluna == corPoder && t.position.y < limbo + 0.5f) // Chegou no tapete
                a.Destruir();
        }
    }
    public bool AtivarPoder()
    {
        // The power can be used once per round, because poderUsado is cleared only in Comecar, and
        // only at status 3 or 4.
        if(poder == 0 || poderUsado || status != 3 && status != 4) return false;
        poderUsado = true;
        fimPoder = Time.time + duracaoPoder;
        if(poder == 4)
            foreach(Transform t in asteroides.Where(t => t.position.y < topo).ToList())
                t.gameObject.GetComponent<Asteroide>().Destruir();
        if(poder == 6)
            corPoder = (asteroides.Count > 0)? asteroides.OrderBy(t => t.position.y).First().gameObject.GetComponent<Asteroide>().coluna : -1;
        return true;
    }
    public bool PoderAtivo(int p)
    {
        return poder == p && Time.time < fimPoder;
    }
    public void Score()
    {
        score++;
        if(novaNaveEm.Contains(score)) Status(4);
    }
    public void GameOver()
    {
        // Later calls are ignored, so the record is checked only once.
        if(status == 6) return;
        Status(6);
        linha.podeMexer = false;
        // A strict > means that tying the best score is not a new record.
        novoRecorde = score > Memoria.Ler<int>("high", 0);
        if(novoRecorde) Memoria.Escrever("high", score);
    }
    public void Menu(bool b)
    {
        if(b) audio.TocarSom("Clique");
        highscores.gameObject.SetActive(false);
        status = -1;
        score = -1;
        numNaves = 0;
        linha.Resetar();
    }
    void Textos()
    {
        menu.SetActive(status < 0);
        fimDeJogo.SetActive(status == 6);
        string m = string.Empty;
        if(status < 0) m = Idioma.ID(celular? "tap to play" : "tap to play pc");
        else if(status == 1) m = Idioma.ID("get ready");
        else if(status == 2) m = Idioma.ID(celular? "instrucao 1" : "instrucao 1 pc") + "\n" + Idioma.ID("instrucao 2");
        else if(status == 3 && score == 0) m = Idioma.ID("sobreviva");
        else if(status == 6) m = Idioma.ID("game over") + "\n" + Idioma.ID(celular? "tap to play" : "press space 1");
        mensagem.text = m;
        // Statuses 0 and -1 show no score.
        placar.text = (status > 0)? score.ToString() : string.Empty;
        if(status == 6 && novoRecorde) recorde.text = Idioma.ID("new best");
        else recorde.text = (status < 0 || status == 6)? Idioma.ID("best") + Memoria.Ler<int>("high", 0) : string.Empty;
    }
}
