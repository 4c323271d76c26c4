/*
 * A clickable button with a small state machine. Unity mouse events set DOWN (and invoke onDown)
 * or UP. Update then moves DOWN to PRESS and UP to DEFAULT once more than a frame has passed, so
 * DOWN and UP each last about one frame. DISABLED blocks all changes until Abilitar(true). An
 * optional BoxCollider2D of largura by altura is added so the mouse events fire.
 */
using UnityEngine;
using UnityEngine.Events; //Para UnityEvent

public class Botao : MonoBehaviour
{
    public int _status = DEFAULT;
    float _tempoStatus;
    public bool comCollider = true;
    public float raio = 1; public float largura = 1; public float altura = 1;
    public UnityEvent onDown;
    public int tipo = RETANGULO;
    public string id = "";

    public const int DISABLED = -1;
    public const int DEFAULT = 0;
    public const int DOWN = 1;
    public const int PRESS = 2;
    public const int MOVE = 3;
    public const int UP = 4;
    public const int ELIPSE = 10;
    public const int RETANGULO = 11;
	
	public int status
	{
		get
		{
			return _status;
		}
	}
	/// <summary>
	/// Seconds since the last down or up event.
	/// </summary>
	public float tempoStatus
	{
		get
		{
			return Time.time - _tempoStatus;
		}
	}

    // Use this for initialization
    void Start()
    {
        if(comCollider)
        {
            BoxCollider2D bc = gameObject.AddComponent<BoxCollider2D>();
            bc.size = new Vector2(largura, altura);
        }
    }
    
    bool Pressionando(Vector2 p)
    {
        bool b = false;
        Vector2 c = transform.position;
        if(tipo == RETANGULO)
        {
            // The rectangle test checks that the point lies within half the width and half the
            // height of the centre.
            if(Mathf.Abs(p.x - c.x) <= largura/2 && Mathf.Abs(p.y - c.y) <= altura/2)
            {
                b = true;
            }
        }else if(tipo == ELIPSE)
        {
            float angulo = Mathf.Atan2(p.y - c.y, p.x - c.x);
            if(Mathf.Abs(p.x - c.x)*Mathf.Cos(angulo) <= largura/2 && Mathf.Abs(p.y - c.y)*Mathf.Sin(angulo) <= altura/2)
            {
                b = true;
            }
        }
        return b;
    }
    public void Abilitar(bool b)
    {
        // Enabling only lifts DISABLED; any other current state is left as it is.
        if(b && _status == DISABLED)
        {
            _status = DEFAULT;
        }
        else if(!b)
        {
            _status = DISABLED;
        }
    }
    public void Resetar()
    {
        _status = DEFAULT;
    }
    void OnMouseDown()
    {
        if(_status != DISABLED)
        {
            _status = DOWN;
            _tempoStatus = Time.time;
            if(onDown != null)
            {
                onDown.Invoke();
            }
        }
    }
    void OnMouseUp()
    {
        if(_status != DISABLED)
        {
            _status = UP;
            _tempoStatus = Time.time;
        }
    }
    // Update is called once per frame
    void Update()
    {	
        if(_status != DISABLED)
        {
            // Waiting more than one frame's deltaTime lets other scripts see DOWN or UP for a
            // frame before they advance.
            if(tempoStatus > Time.deltaTime)
            {
                if(_status == DOWN)
                {
                    _status = PRESS;
                }
                else if(_status == UP)
                {
                    _status = DEFAULT;
                }
            }
        }
    }
}
