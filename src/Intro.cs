/*
 * Runs a timed splash on a white background. On celular devices, once the Animacao on the same
 * object moves past frame 0, it plays a sound a single time. After four seconds it destroys
 * itself, which opens the menu through Jogo and restores a black background.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Intro : MonoBehaviour
{
    public Transform _jogo;
    private Jogo jogo;

    private Animacao a;
    private float cronometro = 0;

    private void Start()
    {
        a = gameObject.GetComponent<Animacao>();
        jogo = _jogo.gameObject.GetComponent<Jogo>();
        Camera.main.backgroundColor = Color.white;
    }

    private void Update()
    {
        cronometro += Time.deltaTime;
        if (a != null && a.frame > 0 && Jogo.celular)
        {
            gameObject.GetComponent<AudioJogo>().TocarSom("PelvaRix", 1);
            a = null;
        }
        if (cronometro > 4)
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        jogo.Menu(false);
        Camera.main.backgroundColor = Color.black;
    }
}
