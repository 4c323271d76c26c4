/*
 * Spawns falling star objects just above the screen on a random timer, reusing entries from mortos
 * before instantiating new copies. Configurar rolls the next delay, size, speed and position, and
 * NovaEstrela applies that roll and then rolls again, so each spawn uses values chosen one
 * interval earlier. At start Antecipar places stars already in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Estrelas : MonoBehaviour {

	public GameObject estrela;

    private float cronometro;
    private float tempo;
    private float tamanho;
    private float velocidade;
    private Vector2 posicao;

    public float antecipar = 2;

    public float tempoMin = 0.2f;
    public float tempoMax = 0.5f;

    public float tamanhoMin = 0.05f;
    public float tamanhoMax = 0.3f;

    public float velocidadeMin = 0.5f;
    public float velocidadeMax = 1.5f;

    public float multiplier = 1;

    public float multiplierAtual = 1;
    public float aceleracao = 1;

    private List<Estrela> estrelas = new List<Estrela>();
    public List<Estrela> mortos = new List<Estrela>();


	// Use this for initialization
	void Start () {
		multiplierAtual = multiplier;
		
        Configurar();
        Antecipar();
	}
	
	// Update is called once per frame
	void Update () {
        cronometro += Time.deltaTime;

        // Eases multiplierAtual toward multiplier by aceleracao per second, snapping to it once
        // the gap is smaller than one frame's step.
        if (Mathf.Abs(multiplier - multiplierAtual) < aceleracao * Time.deltaTime) {
			multiplierAtual = multiplier;
		} else {
			multiplierAtual += aceleracao * Time.deltaTime * Mathf.Sign(multiplier - multiplierAtual);
		}

        if (multiplier > 0 && cronometro >= tempo) {
            NovaEstrela();
        }
	}

    public void NovaEstrela() {
        Estrela es;
		if (mortos.Count == 0) {
            es = Instantiate(estrela).GetComponent<Estrela>();
        } else {
            es = mortos.Last();
            mortos.Remove(mortos.Last());
        }

        es.transform.position = posicao;
        es.velocidade = velocidade;
        es.tamanho = tamanho;

        Configurar();
    }

    private void Configurar() {
        cronometro = 0;

        if (multiplier > 0) {
            // The delay shrinks as multiplierAtual grows: a roll of 0.3 at 1.5 gives 0.2 s. The
            // delay is left unchanged while multiplier is not positive.
            tempo = Random.Range(tempoMin, tempoMax) / multiplierAtual;
        }

        tamanho = Random.Range(tamanhoMin, tamanhoMax);
        // With the defaults, a size of 0.3 gives 0.5 + (0.3 / 0.25) × 1 = 1.7 before scaling by
        // multiplier.
        velocidade = multiplier * (velocidadeMin + ((tamanho / (tamanhoMax - tamanhoMin)) * (velocidadeMax - velocidadeMin)));
        posicao = Camera.main.ScreenToWorldPoint(new Vector2(Random.Range(0, Screen.width), Screen.height * 1.2f));
    }

    private void Antecipar() {
        // tempo stays 0 if multiplier was never positive, and antecipar would then never drop.
        if (tempo > 0) {
            while (antecipar > 0) {
                Estrela es = estrela.GetComponent<Estrela>();
                es.velocidade = velocidade;
                es.tamanho = tamanho;
                es.pai = this;
                estrelas.Add(es);
                // Each clone is placed as far below the spawn point as it falls in the remaining
                // antecipar time (2 s at speed 1 is 2 units). The last clone stays in estrela as
                // the template for later spawns.
                estrela = Instantiate(estrela);
                estrela.transform.position = new Vector2(posicao.x, posicao.y - (velocidade * antecipar));
                antecipar -= tempo;
                Configurar();
            }
        }
    }
}
