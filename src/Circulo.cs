/*
 * Turns up to four ships around this object on a circle of radius raio. The arrow keys change the
 * angular speed vel, which brakes by freio when released and is clamped to plus or minus
 * velocidade. The ship in adicionar is inserted at slot ordem - 1. Each ship's position is the
 * circle rotation plus its own anguloAtual. A ship not yet aligned rises until it reaches the
 * circle's bottom.
 */
using UnityEngine;
using System.Linq;

public class Circulo : MonoBehaviour
{
	public Transform[] naves = new Transform[4];
	public float rotacao; public float raio = 1.635f;
	public Transform adicionar; public int posicao = -1;
    public float velocidade = 10; public float aceleracao = 3; public float freio = 1; float vel; //velocidade atual em graus por segundo
    bool direita; bool esquerda;

    // Use this for initialization
    void Start()
    {
    }
    public void Adicionar(Transform t, int i = -1)
    {
        naves[i] = t;
    }

    // Update is called once per frame
    void Update()
    {
		if(System.Array.IndexOf(naves, adicionar) < 0 && adicionar.gameObject.GetComponent<Nave>() != null)
		{
			posicao = adicionar.gameObject.GetComponent<Nave>().ordem-1;
			Adicionar(adicionar, posicao);
		}
        if(Input.GetKeyDown(KeyCode.RightArrow)) direita = true;
        if(Input.GetKeyDown(KeyCode.LeftArrow)) esquerda = true;
        if(Input.GetKeyUp(KeyCode.RightArrow)) direita = false;
        if(Input.GetKeyUp(KeyCode.LeftArrow)) esquerda = false;
        
        // Right arrow lowers vel, turning clockwise, and takes priority when both keys are held.
        if(direita) vel -= aceleracao*Time.deltaTime;
        else if(esquerda) vel += aceleracao*Time.deltaTime;
        
        if(!direita && !esquerda)
        {
            // Positive speeds below two braking steps snap to zero. A small negative speed becomes
            // small and positive first, then snaps to zero on the next frame.
            if(Mathf.Abs(vel - freio*Time.deltaTime) < freio*Time.deltaTime)
            {
                vel = 0;
            }else if(vel > 0) vel -= freio*Time.deltaTime;
            else if(vel < 0) vel += freio*Time.deltaTime;
        }
        if(vel > velocidade) vel = velocidade;else if(vel < -1*velocidade) vel = -1*velocidade;

		float ax = Mathf.Cos(Mathf.Deg2Rad*rotacao);
		float ay = Mathf.Sin(Mathf.Deg2Rad*rotacao);
		rotacao += vel*Time.deltaTime;
        // The float remainder keeps the sign, so rotacao stays between -360 and 360.
        rotacao %= 360;
        ax = Mathf.Cos(Mathf.Deg2Rad*rotacao) - ax;
        ay = Mathf.Sin(Mathf.Deg2Rad*rotacao) - ay;
        int cnt = 0;
        for(int i = 0; i < naves.Length; i ++)
        {
            if(naves[i] != null)
            {
                Transform n = naves[i];
                Nave nave = n.gameObject.GetComponent<Nave>();
                float x = this.transform.position.x + raio*Mathf.Cos(Mathf.Deg2Rad*(rotacao + nave.anguloAtual));
                float y = this.transform.position.y + raio*Mathf.Sin(Mathf.Deg2Rad*(rotacao + nave.anguloAtual));
                if(nave.alinhada)
                {
                    n.position = new Vector2(x, y);
                }else
                {
                    n.position = new Vector2(n.position.x, n.position.y + 15*Time.deltaTime);
                    if(n.position.y > this.transform.position.y - raio)nave.alinhada = true;
                    // While rising, the ship's offset is counter-rotated so its angle holds steady
                    // as the circle turns.
                    nave.anguloAtual -= vel*Time.deltaTime;
                }
                // Target angles are spread evenly by integer division; for example, 3 ships give
                // 0, 120 and 240.
                nave.angulo = cnt*360/naves.Count(s => s != null);
                if(!nave.adicionada)
                {
                    // Subtracting the current rotation the first time keeps a newly added ship
                    // from jumping by the circle's accumulated angle.
                    nave.anguloAtual -= rotacao;
                    nave.adicionada = true;
                }
                cnt++;
            }
        }
    }
}
