using UnityEngine;
using UnityEngine.UI;

public class Transparencia : MonoBehaviour
{
    public float fade; // Variação do alfa por segundo.

    // O alfa é o da cor do SpriteRenderer, Text ou Image do objeto, entre 0 e 1.
    public float alfa
    {
        get
        {
            SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
            return (sr != null)? sr.color.a : gameObject.GetComponent<Graphic>().color.a;
        }
        set
        {
            SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
            Graphic g = gameObject.GetComponent<Graphic>();
            Color c = (sr != null)? sr.color : g.color;
            c.a = Mathf.Clamp01(value);
            if(sr != null) sr.color = c; else g.color = c;
        }
    }

    void Update()
    {
        alfa += fade*Time.deltaTime;
    }
    public void Resetar(float a)
    {
        alfa = a;
    }
}
