/*
 * Trails coloured squares behind an object. Every tempo seconds it places a square at a random
 * spot in a strip at the object's position, and each frame it moves every square sideways at that
 * square's own speed while its Transparencia fades it. Faded squares are reused, so the list grows
 * only while all existing squares are still visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quadrados : MonoBehaviour
{
    public int cor; public int tipo;
    public float tempo = 0.04f; public float distancia = 0.2f;
    public float faixa = 0.25f; public float desvioMax = 0.5f;
    public float duracao = 0.5f;
    float cronometro;
    List<Transparencia> quadrados = new List<Transparencia>();
    List<float> desvios = new List<float>();

    // Update is called once per frame
    void Update()
    {
        cronometro += Time.deltaTime;
        if(cronometro >= tempo)
        {
            cronometro = 0;
            NovoQuadrado();
        }
        for(int i = 0; i < quadrados.Count; i++)
        {
            Transform q = quadrados[i].transform;
            q.position = new Vector2(q.position.x + desvios[i]*Time.deltaTime, q.position.y);
        }
    }
    void NovoQuadrado()
    {
        //Reaproveita um quadrado que já sumiu:
        int i = quadrados.FindIndex(s => s.alfa == 0);
        if(i < 0)
        {
            GameObject go = new GameObject("Quadrado");
            go.AddComponent<SpriteRenderer>();
            Transparencia t = go.AddComponent<Transparencia>();
            // With duracao 0.5 the alpha falls 2 per second, going from 1 to 0 in 0.5 s.
            t.fade = -1/duracao;
            quadrados.Add(t);
            // desvios runs in parallel with quadrados, index for index.
            desvios.Add(0);
            i = quadrados.Count - 1;
        }
        SpriteRenderer sr = quadrados[i].gameObject.GetComponent<SpriteRenderer>();
        sr.sprite = Resources.Load<Sprite>("Sprites/Quadrado"+tipo);
        // Setting the colour also restores the alpha to the colour's 1, which restarts the fade of
        // a reused square.
        sr.color = Jogo.instancia.cores[cor-1];
        // With faixa 0.25 the square lands within ±0.125 of the object's x.
        quadrados[i].transform.position = new Vector2(transform.position.x + Random.Range(-faixa, faixa)/2, transform.position.y + Random.Range(0, distancia));
        // Dividing by duracao caps the total drift at desvioMax. With 0.5 and 0.5 that is at most
        // 1 unit per second.
        desvios[i] = Random.Range(-desvioMax, desvioMax)/duracao;
    }
}
