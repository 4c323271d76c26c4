/*
 * A falling asteroid is pooled in jogo.asteroidePool and reused instead of being destroyed.
 * Configurar takes it from the pool, picks a column and a colour, places it above the screen and
 * applies the skin. Update moves it down and spins it each frame, and calls Destruir once it
 * passes the limbo line or the game state ends play. Destruir chooses between a shot (score,
 * impact, debris), reaching the ships (a power may save it, otherwise game over) and a silent
 * removal. Congelar hides it and returns it to the pool, and the static Skin is also used to skin
 * debris.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Asteroide : MonoBehaviour
{
    public int tipo = 1; public GameObject debris; public GameObject impacto;
    public Transform _jogo; public Jogo jogo; public static Jogo JOGO;
    public Transform _sprite; SpriteRenderer sprite;
    public Transform _quadrados; Quadrados quadrados;
    public float velocidade; public float rotacao;
    public float aceleracaoSlowOn = 6; public float aceleracaoSlowOff = 2; public float multiplierSlow = 0.5f;
    public int cor; public float velocidadeAtual;
    public Color[] cores;
    public int coluna; public int formato;
    /// <summary>
    /// Indexed by cor - 1, so colours run from 1 to 6.
    /// </summary>
    public static string[] coresStr = new string[]{"B","R","G","Y","M","C"};
    //Limites:
    float limbo;
	/// <summary>
	/// World y 10% below the bottom edge; used in Destruir to decide when a game-over asteroid is
	/// finally removed.
	/// </summary>
	float zero;
    //Criado em:
    public float criadoEm;
    public int m_asteroide; bool congelado;

    void Start()
    {
        jogo = _jogo.gameObject.GetComponent<Jogo>();

        sprite = _sprite.gameObject.GetComponent<SpriteRenderer>();
        quadrados = _quadrados.gameObject.GetComponent<Quadrados>();
        limbo = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height * 0.185f)).y;
        zero = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height * -0.100f)).y;
    }
    /// <summary>
    /// n is the skin style (same values as m_asteroide), c is a 1-based colour and f is a shape
    /// from 1 to 8. The scale is 45 when j.status is -1 or less, and 0.65 otherwise. The ship style
    /// uses tamN, which gives 0.375 at 0.65 and about 25.96 at 45.
    /// </summary>
    public static void Skin(Jogo j, ref SpriteRenderer sr, int n = 0, int c = 2, int f = 1)
    {
		string[] coresNaves = new string[]{"Azul","Vermelha","Verde","Amarela","Roxa","Turquesa"};

        float tam = 45;
        if(j.status > -1) tam = 0.65f;
		float tamN = tam*0.75f*0.5f/0.65f;
        switch(n)
        {
            case 1: // Quadrado original
                sr.color = j.cores[c-1];
                sr.sprite = Resources.Load<Sprite>("Sprites/Asteroide/Asteroide-"+coresStr[c-1]+f);
                sr.transform.localScale = new Vector3(tam, tam, 1);
                break;
            case 2: // Estilo blocos
                sr.color = Color.white;
                sr.sprite = Resources.Load<Sprite>("Sprites/Asteroide/BlockAsteroide000"+c);
                sr.transform.localScale = new Vector3(tam, tam, 1);
                break;
            case 3: // Estilo 8 bits
                sr.color = j.cores[c-1];
                sr.sprite = Resources.Load<Sprite>("Sprites/Asteroide/8bitAsteroide000"+f);
                sr.transform.localScale = new Vector3(tam, tam, 1);
                break;
            case 4: // Estilo navinha
                sr.color = Color.white;
                sr.sprite = Resources.Load<Sprite>("Sprites/Nave/"+ (Memoria.Ler<int>("nave", 0)+1) +"-Nave-"+coresNaves[c-1]);
                // The negative y scale flips the ship sprite upside down so it points downward.
                sr.transform.localScale = new Vector3(tamN, tamN*(-1), 1);
                break;
            default: // Quadrado original (default)
				sr.color = Color.white;
                sr.sprite = Resources.Load<Sprite>("Sprites/Asteroide/Asteroide-"+coresStr[c-1]+f);
                sr.transform.localScale = new Vector3(tam, tam, 1);
                break;
        }
    }
    /// <summary>
    /// naoPode lists the columns already taken. The do-while retries random columns until one is
    /// not in that list, so at least one column must stay free or the loop never ends.
    /// </summary>
    public void Configurar(int[] naoPode)
    {
        jogo = _jogo.gameObject.GetComponent<Jogo>();
        sprite = _sprite.gameObject.GetComponent<SpriteRenderer>();
        quadrados = _quadrados.gameObject.GetComponent<Quadrados>();
        quadrados.enabled = true;
        congelado = false;
        criadoEm = Time.time;
        // Leaving the pool marks this asteroid as in use.
        if(jogo.asteroidePool.Contains(this))jogo.asteroidePool.Remove(this);

        m_asteroide = Memoria.Ler<int>("asteroide", 0);

        if(JOGO == null) JOGO = jogo;

        do
        {
            coluna = Random.Range(0, jogo.linha.NumNaves());
        }while(naoPode.Count(s => s == coluna) > 0);
        cor = Random.Range(0, jogo.linha.NumNaves()) + 1;
        quadrados.cor = cor;
        formato = Random.Range(0, 8) + 1;
        // Each column is one equal slice of screen width. For example, 1080 px with 4 ships gives
        // iW 270, and column 2 is centred at 135 + 540 = 675 px.
        float iW = Screen.width/jogo.linha.NumNaves();
        float x = Camera.main.ScreenToWorldPoint(new Vector2(iW/2 + coluna*iW, 0)).x;
        // The asteroid starts at 1.25 screen heights, above the top edge, so it falls into view.
        float y = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height*1.25f)).y;
        this.transform.position = new Vector2(x, y);
        AtualizarRotacao();
        Skin(jogo, ref sprite, m_asteroide, cor, formato);
        if(m_asteroide == 4)
        {
            quadrados.faixa = 0;
            quadrados.tempo = 0.04f;
            quadrados.desvioMax = 1.0f;
            quadrados.distancia = 0.3f;
        }else
        {
            quadrados.faixa = 0.25f;
            quadrados.tempo = 0.04f;
            quadrados.desvioMax = 0.5f;
            quadrados.distancia = 0.2f;
        }
    }
    /// <summary>
    /// With true, the speed is reset to velocidade and a random spin direction is chosen. With
    /// false, the current direction is kept but the magnitude is rescaled to velocidadeAtual, for
    /// example 2 giving 100 degrees per second. Styles 2 and 4 never spin.
    /// </summary>
    public void AtualizarRotacao(bool b = true) // Se receber false, mantém com mesmo sinal.
    {
        float sinal = 0;
        if(b)
        {
            velocidadeAtual = velocidade;
            sinal = Random.Range(0,2);
            if(sinal == 0) sinal = -1;
        }else
        {
            sinal = Mathf.Sign(rotacao);
        }
		if(m_asteroide == 4 || m_asteroide == 2)
		{
			rotacao = 0;
		}else
		{
			rotacao = sinal*velocidadeAtual*50;
		}
    }
    void Update()
    {
        if(!congelado)
        {
            AtualizarRotacao(false);
            // Style 3 switches the trail to type 1; every other style uses type 0.
            quadrados.tipo = (m_asteroide == 3)? 1:0;

            this.transform.position = new Vector2(this.transform.position.x, this.transform.position.y - velocidadeAtual*Time.deltaTime);
            this.transform.eulerAngles = new Vector3(0, 0, this.transform.eulerAngles.z + rotacao*Time.deltaTime);

            //Destruir:
            float lp = 0;
            // In status 5 the asteroid is removed higher up: 2 units above limbo plus 3 for outer
            // columns 0 and 5, or plus 1 for columns 1 and 4.
            if(coluna == 0 || coluna == 5) lp = 3; else if(coluna == 1 || coluna == 4) lp = 1;
            if(this.transform.position.y < limbo || jogo.status == 5 && this.transform.position.y < (limbo + 2 + lp))
                Destruir(false, true);
            // Statuses 6, 7 and any negative status clear asteroids silently, without scoring.
            if(jogo.status == 6 || jogo.status == 7 || jogo.status < 0)
                Destruir(false);
        }
    }
    /// <summary>
    /// Spawns 8 to 16 debris pieces, or 12 to 20 for style 4, since the integer upper bound is
    /// exclusive. py is their base vertical drift. No debris is spawned in status 5.
    /// </summary>
    public void Quebrar(float py = -2)
    {
        int nDs = Random.Range(8, 17);
		if(m_asteroide == 4) nDs = Random.Range(12, 21);
        if(jogo.status != 5)
		for(int i = 0; i < nDs; i ++)
        {
            GameObject gt;
            Debris t;
            if(jogo.debrisPool.Count == 0)
            {
                gt = Instantiate(debris);
                t = gt.GetComponent<Debris>();
            }
            else
            {
                // Reuses the last pooled piece. Resetar removes it from the pool, so the next
                // iteration takes a different one.
                t = jogo.debrisPool.Last();
                gt = t.gameObject;
            }
            SpriteRenderer tSpr = gt.GetComponent<SpriteRenderer>();
            
            gt.transform.position = this.transform.position;
            
            t.jogo = jogo;
            t.inicioFade = 0.5f;
            t.fade = 1;
            t.velocidadeMax = 3;
            t.velocidadeMin = 0.5f;
            t.tamanhoMax = 0.3f;
            t.tamanhoMin = 0.1f;
            t.padraoY = py;
            t.predef = true;
            // The ship style takes its debris skin from the selected ship. The block style gives
            // each piece a random colour.
            int indCor = (m_asteroide == 4)? Nave.GetDebris(Memoria.Ler<int>("nave", 0)) : m_asteroide;
            int _cor = (m_asteroide == 2)? Random.Range(0,6)+1 : cor;
            Skin(jogo, ref tSpr, indCor, _cor, Random.Range(0, 8)+1);
            t.Resetar();
        }
    }
    /// <summary>
    /// Hides the asteroid, takes it off the active list, puts it back in the pool and deactivates
    /// it; Configurar reverses all of this.
    /// </summary>
    public void Congelar()
    {
        congelado = true;
        quadrados.enabled = false;
        sprite.color = Color.clear;
		this.transform.eulerAngles = Vector3.zero;
        if(jogo.asteroides.Contains(this.transform))jogo.asteroides.Remove(this.transform);
        if(!jogo.asteroidePool.Contains(this))jogo.asteroidePool.Add(this);
        this.gameObject.SetActive(false);
    }
    public void Destruir(bool atirou = true, bool gameOver = false)
    {
        // A cor of 0 means no colour has been assigned, so nothing is done.
        if(cor != 0)
        {
            if(atirou)
            {
                jogo.audio.TocarSom("Impacto", 2, 0.75f, 0.1f);
                jogo.Score();
                // Position and colour are set on the impacto template before it is copied, so the
                // instance inherits them.
                impacto.transform.position = this.transform.position;
                Cor c = impacto.gameObject.GetComponent<Cor>();
                c.cor = cor;
                c.jogo = jogo;
                if(jogo.status != 5)Instantiate(impacto);
                Quebrar(-2);
                jogo.asteroides.Remove(this.transform);
                Congelar();
            }
            else if(gameOver)
            {
				// If power 5 is already active, or is the current power and activates now, the
				// asteroid breaks and the game continues. AtivarPoder is only called when the
				// first test fails and poder is 5.
				if(jogo.PoderAtivo(5) || jogo.poder == 5 && jogo.AtivarPoder())
				{
					Quebrar(0);
                   	jogo.asteroides.Remove(this.transform);
                   	Congelar();
                   	jogo.audio.TocarSom("Impacto", 2, 2.0f, 0);
					jogo.audio.TocarSom("Morte", 1, 1.0f, 0);
					return;
				}
                jogo.GameOver();
                bool ehNave = jogo.linha.Morrer(coluna);
                // If no ship was hit and the asteroid is still above zero outside status 6, it
                // stays active, and Update calls Destruir again on later frames.
                if(ehNave || (this.transform.position.y < zero || jogo.status == 6))
                {
                    if(ehNave) Quebrar(2);
                    jogo.asteroides.Remove(this.transform);
                    Congelar();
                }
            }
            else
            {
                Congelar();
            }
        }
    }
}
