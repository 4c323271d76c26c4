/*
 * A background star scrolls down at velocidade scaled by its parent's multiplierAtual. Once it is
 * 20% of screen height below the bottom edge, it adds itself to pai.mortos, only once.
 */
using UnityEngine;

public class Estrela : MonoBehaviour
{
    public float tamanho = 1;
    public float velocidade; public Estrelas pai;
    float velocidadeAtual;
    
    // Use this for initialization
    void Start()
    {
		this.transform.localScale = new Vector2(tamanho, tamanho);
        velocidadeAtual = velocidade;
    }
    
    // Update is called once per frame
    void Update()
    {
        // The multiplier is read every frame, so speed changes on the parent apply immediately.
        velocidadeAtual = velocidade*pai.multiplierAtual;
        this.transform.position = new Vector2(this.transform.position.x, this.transform.position.y - velocidadeAtual*Time.deltaTime);
        if(this.transform.position.y < Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height*-0.200f)).y)
        {
            if(!pai.mortos.Contains(this))pai.mortos.Add(this);
        }
    }
}
