/*
 * Plays a frame-by-frame sprite animation from every sprite under the Resources path "Sprites/"
 * plus nome. The frame index comes from elapsed time multiplied by fps. After the last frame it
 * either loops, destroys the object, or holds the final frame and stops.
 */
using UnityEngine;

public class Animacao : MonoBehaviour
{
	public int numFrames; public int minDigitos;
	public float fps = 60;
	public string nome = string.Empty;
	public string separador = string.Empty;
	public int repeticoes = 1; int _repeticoes = 1;
	public bool destruirNoFinal = true;
	public int frame;
	public bool rodando = true;
	float cronometro;

	SpriteRenderer sr;
	
	// Use this for initialization
	void Start()
	{
		sr = gameObject.GetComponent<SpriteRenderer>();
		// A numFrames of zero means the frame count is taken from the number of sprites loaded.
		if(numFrames == 0)numFrames = Resources.LoadAll<Sprite>("Sprites/"+nome).Length;
		sr.sprite = Resources.LoadAll<Sprite>("Sprites/"+nome)[frame];
		// The timer is set to match the starting frame, so the animation can begin partway
		// through.
		cronometro = frame/fps;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(fps > 0 && rodando)
		{
			cronometro += Time.deltaTime;
			frame = (int)Mathf.Floor(cronometro*fps);
			if(frame >= numFrames)
			{
				// A repeticoes of zero loops forever; _repeticoes counts the plays already
				// started, beginning at 1. For example, with repeticoes 2 the first end loops (2 >
				// 1) and sets _repeticoes to 2, and the second end stops (2 > 2 is false).
				if(repeticoes > _repeticoes || repeticoes == 0)
				{
					cronometro = 0;
					frame = 0;
					_repeticoes ++;
				}else if(destruirNoFinal)
				{
					Destroy(gameObject);
					// Clearing sr stops the sprite assignment below, because Destroy only takes
					// effect at the end of the frame.
					sr = null;
				}else
				{
					frame = numFrames - 1;
					rodando = false;
				}
			}
		}
		if(sr != null)sr.sprite = Resources.LoadAll<Sprite>("Sprites/"+nome)[frame];
	}
}
