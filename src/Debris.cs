/*
 * A debris fragment that flies with random size, speed, direction and spin plus a base drift of
 * padraoX and padraoY. After inicioFade it fades out over fade seconds. Once transparent it
 * freezes and joins jogo.debrisPool, and Resetar later takes it back out and rerolls its motion.
 * In status 6 it is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Debris : MonoBehaviour
{
	public float tamanhoMax = 0.1f; public float tamanhoMin = 0.3f;
	public float velocidadeMax; public float velocidadeMin;
    public float padraoX; public float padraoY = -3;
    public float anguloMin; public float anguloMax = 360;
	public float inicioFade = 0.5f;
	public float fade = 1;
    public int numTipos = 8;
    public string nome = "Asteroide-";
    public Jogo jogo;
	float cronometro;
	float tamanho; float velocidade;
	float velocidadeX; float velocidadeY;
	float rotacao; float angulo; int tipo;
	SpriteRenderer sr;
    public bool predef;
	bool congelado;
	
	// Use this for initialization
	void Start()
	{
        Resetar(true);
	}

    public void Resetar(bool start = false)
    {
        if(jogo.debrisPool.Contains(this))jogo.debrisPool.Remove(this);
		congelado = false;
		cronometro = 0;
		// Detaching from the parent makes the motion purely world-space.
		this.transform.parent = null;
		tamanho = Random.Range(tamanhoMin, tamanhoMax);
		velocidade = Random.Range(velocidadeMin, velocidadeMax);
		angulo = Random.Range(anguloMax, anguloMin);
		tipo = Random.Range(0, numTipos) + 1;
		// For example, speed 2 at 90 degrees with padraoY -2 gives velocidadeX equal to padraoX
		// and velocidadeY equal to 0.
		velocidadeX = velocidade*Mathf.Cos(Mathf.Deg2Rad*angulo) + padraoX;
		velocidadeY = velocidade*Mathf.Sin(Mathf.Deg2Rad*angulo) + padraoY;
		int sinal = Random.Range(0, 2);
		if(sinal == 0) sinal = -1;
		rotacao = sinal*velocidade*50;
		this.transform.localScale = new Vector2(tamanho, tamanho);
		sr = this.gameObject.GetComponent<SpriteRenderer>();
        // predef means the caller has already set the sprite (as Asteroide.Skin does), so it is
        // not overwritten.
        if(!predef)sr.sprite = Resources.Load<Sprite>("Sprites/"+nome+tipo);
    }
    public void AtualizarSprite(string n = "")
    {
        if(!predef)
        {
            if(n != string.Empty) nome = n;
            if(sr == null) sr = this.gameObject.GetComponent<SpriteRenderer>();
		    sr.sprite = Resources.Load<Sprite>("Sprites/"+nome+tipo);
        }
    }
	// Update is called once per frame
	void Update()
    {
		if(!congelado)
        {
            cronometro += Time.deltaTime;

            this.transform.position = new Vector2(this.transform.position.x + velocidadeX*Time.deltaTime, this.transform.position.y + velocidadeY*Time.deltaTime);
            this.transform.eulerAngles = new Vector3(0, 0, this.transform.eulerAngles.z + rotacao*Time.deltaTime);

            if(cronometro > inicioFade)
            {
                Color c = sr.color;
                // Alpha drops by deltaTime/fade each frame, so a fade of 1 goes from 1 to 0 in one
                // second. A fade of 0 never fades.
                if(fade > 0) sr.color = new Color(c.r, c.g, c.b, c.a - Time.deltaTime/fade);
                if(sr.color.a < 0)
                {
                    Congelar();
                }
            }
            // Pooled pieces are destroyed too, so none survive the game-over state.
            if(jogo != null && jogo.status == 6) //GameOver - Já que estão pré-instanciados:
            {
                if(jogo.debrisPool.Contains(this))jogo.debrisPool.Remove(this);
                Destroy(this.gameObject);
            }
        }
	}
    /// <summary>
    /// A frozen piece stops moving but stays active until Resetar reuses it.
    /// </summary>
    void Congelar()
    {
        congelado = true;
        if(!jogo.debrisPool.Contains(this))jogo.debrisPool.Add(this);
    }
}
