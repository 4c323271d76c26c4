// Faz o papel do Unity: monta a cena (Cena.cs), roda os quadros com os comandos digitados
// e escreve depois de cada um o que a tela mostra. --celular roda como num telefone.
//   Space, A, LeftArrow...  aperta a tecla (fica apertada até o próximo comando que não seja wait)
//   tap X [Y]               toca a tela em X (e Y) pixels
//   click NOME              clica no objeto com esse nome (um botão ou um BoxCollider2D)
//   type TEXTO              escreve no campo do nome
//   wait S                  S segundos de quadros
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Cena cena = new Cena(args.Contains("--celular"));
        List<KeyCode> apertadas = new List<KeyCode>();
        Mundo.Quadro();
        Tela(cena);
        string comando;
        while ((comando = Console.ReadLine()) != null)
        {
            string[] p = comando.Trim().Split(' ', 2);
            string arg = (p.Length > 1) ? p[1] : string.Empty;
            KeyCode tecla;
            if (p[0] == string.Empty) continue;
            if (p[0] != "wait")
            {
                foreach (KeyCode k in apertadas) Mundo.Soltar(k);
                apertadas.Clear();
            }
            if (p[0] == "wait") Mundo.Rodar(float.Parse(arg));
            else if (p[0] == "tap")
            {
                float[] xy = arg.Split(' ').Select(float.Parse).ToArray();
                Mundo.Tocar(new Vector2(xy[0], (xy.Length > 1) ? xy[1] : Screen.height / 2));
                Mundo.Quadro();
            }
            else if (p[0] == "click") Clicar(arg);
            else if (p[0] == "type")
            {
                InputField campo = Object.FindObjectsOfType<InputField>().FirstOrDefault();
                if (campo == null) Console.WriteLine("o campo do nome não está na tela");
                else campo.text = arg;
                Mundo.Quadro();
            }
            else if (Enum.TryParse(p[0], out tecla))
            {
                Mundo.Pressionar(tecla);
                apertadas.Add(tecla);
                Mundo.Quadro();
            }
            else
            {
                Console.WriteLine("comando desconhecido: " + comando);
                continue;
            }
            Tela(cena);
        }
    }

    static void Clicar(string nome)
    {
        GameObject go = GameObject.Find(nome);
        if (go == null)
        {
            Console.WriteLine(nome + " não está na tela");
            return;
        }
        Button b = go.GetComponent<Button>();
        if (b == null) Mundo.Clicar(go.transform.position);
        else if (b.interactable) b.onClick.Invoke();
        Mundo.Quadro();
        Mundo.Quadro();
    }

    static void Tela(Cena c)
    {
        Console.WriteLine("textos: " + string.Join(" | ", Object.FindObjectsOfType<Text>().Where(t => t.text != string.Empty && t.color.a > 0).Select(t => t.text.Replace("\n", " "))));
        GameObject intro = GameObject.Find("Intro");
        if (intro != null) Console.WriteLine("intro: quadro " + intro.GetComponent<Animacao>().frame + ", fundo " + (Camera.main.backgroundColor.r > 0.5f ? "branco" : "preto"));
        Console.WriteLine("naves: " + string.Join(", ", c.linha.naves.Where(n => n != null).Select(n => n.gameObject.name.Substring(5) + (n.GetComponent<Nave>().viva ? "" : " (quebrada)"))));
        Console.WriteLine("asteroides: " + string.Join(", ", c.jogo.asteroides.Select(t => t.GetComponent<Asteroide>()).Select(a => "coluna " + a.coluna + " " + Asteroide.coresStr[a.cor - 1] + " y=" + a.transform.position.y.ToString("0.0"))));
        Console.WriteLine("score: " + c.jogo.score + "   estrelas: " + Object.FindObjectsOfType<Estrela>().Length + "   círculo: " + c.circulo.rotacao.ToString("0.0") + "°");
    }
}
