/*
 * Keeps a SpriteRenderer and/or UI Image tinted each frame with jogo.cores[cor - 1]. A cor of 0
 * leaves the tint unchanged, and Descolorir resets it to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cor : MonoBehaviour
{
    SpriteRenderer sr;
    Image imagem;
    
    public int cor;
    public Jogo jogo;

	// Use this for initialization
	void Start()
	{
        sr = gameObject.GetComponent<SpriteRenderer>();
        imagem = gameObject.GetComponent<Image>();
        Colorir();
	}
	
	// Update is called once per frame
	void Update()
	{
        Colorir();
	}
    public void Tint(Color c)
    {
        // Alpha is preserved so fades done elsewhere are not undone by the tint.
        if(sr != null)sr.color = new Color(c.r, c.g, c.b, sr.color.a);
        if(imagem != null)imagem.color = new Color(c.r, c.g, c.b, imagem.color.a);
    }
    public void Colorir()
    {
        if(cor > 0)Tint(jogo.cores[cor-1]);
    }
    public void Descolorir()
    {
        cor = 0;
        Tint(Color.white);
    }
}
