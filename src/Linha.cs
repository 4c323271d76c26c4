/*
 * Keeps a row of up to six ships, lets the player swap neighbouring ships by key or touch, and
 * lays the ships out in equal screen columns every frame. Ships sit in fixed slots of naves that
 * may have gaps, and a ship's column is its rank among the non-null slots; Morrer, Trocar and
 * Update all count columns this way. Trocar only exchanges two slots and tells each Nave to start
 * moving. Update then moves every ship toward its new column and sets the alinhadaX/alinhadaY
 * flags that Trocar checks before it allows the next swap. Resetar empties the row and resets
 * every ship listed in naves0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Linha : MonoBehaviour
{
    /// <summary>
    /// Five key labels, one for each gap between neighbouring columns when six ships are shown.
    /// </summary>
    private GameObject[] teclas = new GameObject[5];
    public Transform canvas, _botaoPoder;
    private Botao botaoPoder;
    public GameObject tecla,tap;
    public bool podeMexer = true;
    public Transform _jogo, adicionar;
    public Jogo jogo;
    /// <summary>
    /// Slots for the ships in play; empty slots are skipped, so visible order is the order of the
    /// non-null entries.
    /// </summary>
    public Transform[] naves = new Transform[6];
    /// <summary>
    /// Every ship found in Start, indexed by colour, so Resetar can reset ships that are not in the
    /// row.
    /// </summary>
    public Transform[] naves0 = new Transform[6];
    public int posicao = -1;
    /// <summary>
    /// NovaNave picks the entry whose index is the current ship count, so ships join in this order.
    /// </summary>
    private string[] coresNaves = {"Azul", "Vermelha", "Verde", "Amarela", "Roxa", "Turquesa"};
    /// <summary>
    /// Pixel width of one column. The division is between integers, so the remainder is dropped:
    /// 1000 px and 3 ships give 333.
    /// </summary>
    public float largura;
    private const float LARGURA_TELA = 6.543928f;
    /// <summary>
    /// World y of the row's baseline, 15% of the screen height above the bottom.
    /// </summary>
    private float posY;
    public bool fadeIn;
    public Transform _tapete;
    private Transparencia tapete;
    private void Awake()
    {
        jogo = _jogo.gameObject.GetComponent<Jogo>();
        tapete = _tapete.gameObject.GetComponent<Transparencia>();
    }
    void Start()
    {
        posY = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height * 0.15f)).y;
        for(int k = 0; k < teclas.Length; k++)
        {
            // The field is overwritten with the clone, so each label is cloned from the previous
            // one, and afterwards tecla refers to the last label.
            tecla = Instantiate(tecla);
            tecla.transform.SetParent(canvas,true);
            tecla.transform.localScale = new Vector3(1,1, 1);
            teclas[k] = tecla;
        }
        botaoPoder = _botaoPoder.gameObject.GetComponent<Botao>();
        // With zero set, Adicionar only fills naves0, so the row starts empty and numNaves is not
        // counted.
        Adicionar(transform.Find("Nave Azul"), 0, true);
        Adicionar(transform.Find("Nave Vermelha"), 1, true);
        Adicionar(transform.Find("Nave Verde"), 2, true);
        Adicionar(transform.Find("Nave Amarela"), 3, true);
        Adicionar(transform.Find("Nave Roxa"), 4, true);
        Adicionar(transform.Find("Nave Turquesa"), 5, true);
        tapete.Resetar(0);
    }
    /// <summary>
    /// coluna is a 0-based visible column: with naves = [null, A, null, B], column 1 is B. Returns
    /// false if no ship has that column.
    /// </summary>
    public bool Morrer(int coluna)
    {
        int k = 0;
        for (int i = 0; i < naves.Length; i++)
        {
            if (naves[i] != null)
            {
                if (k == coluna)
                {
                    return naves[i].gameObject.GetComponent<Nave>().Morrer();
                }
                k++;
            }
        }
        return false;
    }
    public void Resetar()
    {
        // naves0 has six entries but there are only five labels, hence the bounds check below.
        for(int k = 0; k < naves0.Length; k++)
        {
            if (naves0[k] != null)
            {
                Nave nave = naves0[k].gameObject.GetComponent<Nave>();
                nave.esquerda = nave.direita = false;
                nave.Resetar();
            }
            if(k < teclas.Length)
            {
                if(teclas[k] != null)
                {
                    teclas[k].gameObject.GetComponent<Text>().text=string.Empty;
                }
            }
        }
        // Only the slot array is emptied; jogo.numNaves is not changed here.
        naves = new Transform[6];
        podeMexer = true;
        largura = 0;
        tapete.Resetar(0);
    }
    /// <summary>
    /// Each pass adds the next colour in coresNaves order; once all six slots are filled, the
    /// remaining passes do nothing.
    /// </summary>
    public void NovaNave(int num=1)
    {
        for (int k=0;k< num; k++)
        {
            if(naves.Count(s => s != null) < naves.Length)
            {
                Transform novanave = transform.Find("Nave " + coresNaves[naves.Count(s => s != null)]);
                if (!Jogo.instancia.testando)
                {
                    Adicionar(novanave);
                }
                else
                {
                    // In testing mode the ship's rainbow value is passed as the slot index instead
                    // of letting Adicionar pick a random free slot.
                    Adicionar(novanave, novanave.gameObject.GetComponent<Nave>().rainbow);
                }
            }
        }
    }
    /// <summary>
    /// Does nothing when all six slots are filled. With i = -1 it retries random slots until it
    /// hits an empty one, which ends because at least one slot is free.
    /// </summary>
    public void Adicionar(Transform t, int i = -1,bool zero=false)
    {
        if (naves.Count(s => s != null) < naves.Length)
        {
            if (i == -1)
            {
                do
                {
                    i = Random.Range(0, naves.Length);
                } while (naves[i] != null);
            }
            if (!zero)
            {
                naves[i] = t;
                jogo.numNaves++;
            }
            else
            {
                naves0[i] = t;
            }
        }
    }
    /// <summary>
    /// Takes 1-based visible columns. It works only while podeMexer is set and jogo.status is not
    /// 1.
    /// </summary>
    void Trocar(int nave1,int nave2)
    {
        if (podeMexer)
        {
            if (jogo.status != 1)
            {
                nave1--;
                nave2--;
                if (nave1 != nave2 && nave1 < naves.Length && nave2 < naves.Length)
                {
                    // The pair is ordered so that nave1 is the left ship, which receives
                    // Trocar(true).
                    if (nave2 < nave1)
                    {
                        int temp = nave1;
                        nave1 = nave2;
                        nave2 = temp;
                    }
                    int j = 0;
                    Transform naveTrocar1 = null;
                    Transform naveTrocar2 = null;
                    // Turns visible columns into slot indices: with naves = [A, null, B, C],
                    // Trocar(2,3) resolves to slots 2 and 3. A column below zero or past the last
                    // ship is never matched, so nothing is swapped.
                    for (int i = 0; i < naves.Length; i++)
                    {
                        if (naves[i] != null)
                        {
                            if (naveTrocar1 == null && j == nave1)
                            {
                                nave1 = i;
                                naveTrocar1 = naves[nave1];
                            }
                            if (naveTrocar2 == null && j == nave2)
                            {
                                nave2 = i;
                                naveTrocar2 = naves[nave2];
                            }
                            j++;
                        }
                    }
                    if(naveTrocar1!=null && naveTrocar2 != null)
                    {
                        Nave nScript1 = naveTrocar1.gameObject.GetComponent<Nave>();
                        Nave nScript2 = naveTrocar2.gameObject.GetComponent<Nave>();
                        if (nScript1.alinhadaY && nScript2.alinhadaY)
                        {
                            // A ship still in the middle of a swap is first snapped to the x it
                            // was heading for, so the new swap starts from a column centre.
                            if (nScript1.trocando)
                            {
                                naveTrocar1.position = new Vector2(nScript1.proxPosicaoX,posY);
                                nScript1.posicaoX = nScript1.proxPosicaoX;
                                nScript1.alinhadaX = true;
                            }
                            if (nScript2.trocando)
                            {
                                naveTrocar2.position = new Vector2(nScript2.proxPosicaoX,posY);
                                nScript2.posicaoX = nScript2.proxPosicaoX;
                                nScript2.alinhadaX = true;
                            }
                            naveTrocar1.gameObject.GetComponent<Nave>().Trocar(true);
                            naveTrocar2.gameObject.GetComponent<Nave>().Trocar(false);
                            // Exchanging the slots is what moves the ships; on the next frame
                            // Update gives each ship the centre of its new column.
                            naves[nave1] = naveTrocar2;
                            naves[nave2] = naveTrocar1;
                        }
                    }
                }
            }
        }
    }
    public int NumNaves()
    {
        return naves.Count(s => s != null);
    }
    /// <summary>
    /// On mobile, spawns a tap animation 3 units above each label that sits in a real gap,
    /// alternating Tap1 and Tap2.
    /// </summary>
    public void Tap()
    {
        if (Jogo.celular)
        {
            int j = 0;
            for (int i = 0; i < teclas.Length; i++)
            {
                if(teclas[i] != null)
                {
                    if(j < NumNaves() - 1)
                    {
                        GameObject t = Instantiate(tap);
                        t.transform.SetParent(teclas[i].transform);
                        t.transform.localScale = new Vector2(30, 30);
                        t.transform.position = new Vector2(teclas[i].transform.position.x, teclas[i].transform.position.y + 3);
                        t.GetComponent<Animacao>().nome = "Tap/Tap" + ((j % 2) +1);
                    }
                    j++;
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // controles holds one list per ship count starting at two ships; entry k swaps columns k+1
        // and k+2, that is, the k-th gap.
        if (jogo.numNaves >= 2)
        {
            for (int k = 0; k < jogo.controles[jogo.numNaves - 2].Length; k++)
            {
                if (Input.GetKeyDown(jogo.controles[jogo.numNaves - 2][k].Key))
                {
                    Trocar(k + 1, k + 2);
                }
            }
        }
        int j = 0;
        int y = 0;
        
        if(naves.Count(s => s != null) > 0)
        {
            largura = Screen.width/naves.Count(s => s != null);
        }
        for (int k = 0; k < Input.touchCount; k++)
        {
            // Touches are ignored while the power button is held DOWN.
            if(botaoPoder.status != Botao.DOWN)
            {
                Touch t = Input.GetTouch(k);
                if (t.phase==TouchPhase.Began)
                {
                    float x = Input.GetTouch(k).position.x;
                    // Maps the touch to the gap nearest it. With largura 200, x = 350 gives
                    // floor(1.25) + 1 = 2, which swaps the columns centred at 300 and 500. With x
                    // = 50 the result is 0, which Trocar ignores.
                    int i = (int)Mathf.Floor((x - largura / 2) / largura) + 1;
                    Trocar(i, i + 1);
                }
            }
        }
        // j counts visible ships, so it is the current column; y counts the label slots handled so
        // far.
        for (int i = 0; i < naves.Length; i++)
        {
            // posX is the centre of column j, posXa the centre of the column before it, and posXt
            // the right edge of column y, where label y sits.
            float posX = Camera.main.ScreenToWorldPoint(new Vector2(largura / 2 + j * largura, 0)).x;
            float posXa = Camera.main.ScreenToWorldPoint(new Vector2(largura / 2 + (j-1) * largura, 0)).x;
            float posXt = Camera.main.ScreenToWorldPoint(new Vector2(largura + y * largura, 0)).x;
            float posYI = posY;
            float posY1 = posYI - 1;
            // In status 5, columns 0 and 5 are raised by 3 units and columns 1 and 4 by 1; column
            // 5 exists only when six ships are shown.
            if(jogo.status==5)
            {
                if (j == 0 || j == 5)
                    posYI += 3;
                else if (j == 1 || j == 4)
                    posYI += 1;
            }
            if (i<teclas.Length)
            {
                if(teclas[i] != null)
                {
                    Text teclaText = teclas[i].GetComponent<Text>();
                    float velocidadeFade = 1f;
                    float alfaMax = velocidadeFade * 0.5f;
                    Color colorTemp = teclaText.color;
                    float alfa = colorTemp.a;
                    if (fadeIn || Jogo.celular)
                    {
                        teclas[i].transform.SetParent(null);
                        teclas[i].transform.position = new Vector3(posXt, posY1, 0);
                        teclas[i].transform.SetParent(canvas);
                    }
                    if (!Jogo.celular)
                    {
                        // Labels fade in at 1 alpha per second up to 0.5 and otherwise fade out to
                        // 0. On mobile they always fade out, although Tap still uses them as
                        // anchors.
                        if (jogo.status == 2 || (jogo.status == 4 && fadeIn) || (jogo.status == 3 && jogo.asteroides.Count > 0))
                        {
                            alfa += velocidadeFade * Time.deltaTime;
                            if (alfa > alfaMax)
                            {
                                alfa = alfaMax;
                            }
                            // With one ship or none the limit is 0 or less, so controles is never
                            // read at index -1.
                            if (y < naves.Count(s => s != null) - 1)
                            {
                                teclaText.text = jogo.controles[naves.Count(s => s != null) - 2][y].Value;
                            }
                            else
                            {
                                teclaText.text = string.Empty;
                            }
                            teclaText.color = new Color(colorTemp.r, colorTemp.g, colorTemp.b, alfa);
                        }
                        else
                        {
                            alfa -= velocidadeFade * Time.deltaTime;
                            if (alfa < 0)
                            {
                                alfa = 0;
                            }
                            teclaText.color = new Color(colorTemp.r, colorTemp.g, colorTemp.b, alfa);

                        }
                    }
                    else
                    {
                        alfa -= velocidadeFade * Time.deltaTime;
                        if (alfa < 0)
                        {
                            alfa = 0;
                        }
                        teclaText.color = new Color(colorTemp.r, colorTemp.g, colorTemp.b, alfa);
                    }
                }
                y++;
            }
            if (naves[i] != null)
            {
                Transform naveTransform = naves[i];
                Nave nScript = naveTransform.gameObject.GetComponent<Nave>();
                // While power 6 is active, the carpet sits under the ship in column corPoder;
                // otherwise its fade is set to -1.
                if(Jogo.instancia.PoderAtivo(6))
                {
                    if(Jogo.instancia.corPoder == j)
                    {
                        _tapete.position = new Vector2(posX, posYI);
                        tapete.fade = 0.25f;
                    }
                }
                else if(Jogo.instancia.PoderAtivo(6) == false)
                {
                    tapete.fade = -1;
                }
                float angulo = 0, nY = 0;
                // Distance from the ship's last settled x to its new target, used as the diameter
                // of the swap arc.
                float distEntreNaves = posX - nScript.posicaoX;
                // A ship moving left or right counts as aligned in y, so the arc's vertical offset
                // does not send it back to the vertical-easing branch.
                if (Mathf.Abs(naveTransform.position.y - posYI) < 0.01f || nScript.esquerda || nScript.direita)
                {
                    nScript.alinhadaY = true;
                }
                else
                {
                    nScript.alinhadaY = false;
                }
                if (Mathf.Abs(naveTransform.position.x - posX) < 0.02f)
                {
                    nScript.alinhadaX = true;
                }
                else
                {
                    nScript.alinhadaX = false;
                }
                nScript.posicaoIdeal = new Vector2(posX, posYI);
                nScript.coluna = j;
                // There are three cases. If the ship is out of line in y, x snaps to the target
                // and y eases in. If it is in line in y but not in x, it moves sideways. If it is
                // in line on both axes, it is pinned and its settled x and column spacing are
                // recorded.
                if (!nScript.alinhadaY)
                {
                    naveTransform.position = new Vector2(posX, naveTransform.position.y + (posYI - naveTransform.position.y) * 5 * Time.deltaTime);
                }
                else if (!nScript.alinhadaX)
                {
                    nScript.proxPosicaoX = posX;
                    if (nScript.trocando)
                    {
                        // Speed is proportional to the distance left, times 14 + 3 per ship: 1
                        // unit left with 4 ships gives 26 units/s. It is doubled under power 1 and
                        // never drops below 1.5.
                        float beta = (posX - naveTransform.position.x) * (14 + 3 * naves.Count(s => s != null));
                        float velMin = 1.5f;
                        if (jogo.PoderAtivo(1))
                        {
                            beta *= 2;
                        }
                        if (Mathf.Abs(beta) < velMin)
                        {
                            beta = velMin * Mathf.Sign(beta);
                        }
                        // When this frame's step would pass the target, the ship snaps to it and
                        // the swap ends.
                        if (Mathf.Abs(beta) > Mathf.Abs(posX - naveTransform.position.x) / Time.deltaTime)
                        {
                            nScript.alinhadaX = true;
                            nScript.trocando = false;
                            naveTransform.position = new Vector2(posX, posYI);
                        }
                        else
                        {
                            naveTransform.position = new Vector2(naveTransform.position.x + beta * Time.deltaTime, posYI);
                            // The ship follows a half circle centred midway between its old and
                            // new x, with radius half the distance. At the midpoint acos(0) gives
                            // sin 1, which puts the ship 0.75 units above the row, or below it
                            // when esquerda is set.
                            angulo = Mathf.Acos((naveTransform.position.x - (posX - distEntreNaves / 2)) / (distEntreNaves / 2));
                            // Fails only for NaN, which happens when the distance is zero or the
                            // ratio falls outside [-1, 1]; y then stays on the row.
                            if (angulo == angulo)
                            {
                                nY = Mathf.Sin(angulo);
                                if (nScript.esquerda)
                                {
                                    nY *= -1;
                                }
                                naveTransform.position = new Vector2(naveTransform.position.x, posYI + nY * 0.75f);
                            }
                        }
                    }
                    else
                    {
                        // A move that is not a swap eases 5·dt of the remaining gap each frame.
                        naveTransform.position = new Vector2(naveTransform.position.x + (posX - naveTransform.position.x) * 5 * Time.deltaTime, posYI);
                    }
                }
                else
                {
                    naveTransform.position = new Vector2(posX, posYI);
                    nScript.posicaoX = posX;
                    // For column 0, posXa lies half a column left of the screen edge, so the
                    // spacing still equals one column.
                    nScript.espacamentoX = posX - posXa;
                }
                j++;
            }
        }
    }
}
