using UnityEngine;

public class Nave : MonoBehaviour
{
    public int ordem; // Cor da nave: 1 Azul, 2 Vermelha, 3 Verde, 4 Amarela, 5 Roxa, 6 Turquesa
    public int rainbow; // Lugar da nave na linha no modo debug
    public int coluna; public bool viva = true;
    public bool trocando; public bool esquerda; public bool direita;
    public bool alinhadaX; public bool alinhadaY;
    public float posicaoX; public float proxPosicaoX; public float espacamentoX;
    public Vector2 posicaoIdeal;
    //Círculo:
    public float angulo; public float anguloAtual; public bool alinhada; public bool adicionada;

    public bool Morrer()
    {
        if(!viva) return false;
        viva = false;
        gameObject.GetComponent<SpriteRenderer>().color = Color.clear;
        Jogo.instancia.audio.TocarSom("Morte");
        return true;
    }
    public void Resetar()
    {
        viva = true;
        trocando = false;
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        //Volta para baixo da tela, de onde sobe quando entra na linha:
        transform.position = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2f, Screen.height*-0.2f));
    }
    public void Trocar(bool b) // true: vai para a direita
    {
        trocando = true;
        direita = b;
        esquerda = !b;
    }
    public static int GetDebris(int nave)
    {
        return (nave == 3)? 3 : 1; // Nave "Asteroids" solta pedaços 8 bits; as outras, quadrados coloridos.
    }
}
