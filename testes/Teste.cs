using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// O stand-in do Unity tem um mundo por processo: os testes rodam um depois do outro.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Teste : IDisposable
{
    protected StringWriter saida = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "blockstorm-" + Guid.NewGuid() + ".json");

    protected Teste()
    {
        Environment.SetEnvironmentVariable("BLOCKSTORM_PREFS", prefs);
        Console.SetOut(saida);
        UnityEngine.Random.InitState(7);
        Idioma.idioma = Idioma.EN;
    }
    public virtual void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    // Passa a intro e para no menu.
    protected static Cena Menu(bool celular = false, string link = null)
    {
        Cena c = new Cena(celular, link);
        Mundo.Rodar(4.2f);
        return c;
    }
    // Começa uma rodada e para quando o primeiro asteroide é mandado.
    protected static Cena Jogando(bool celular = false, string link = null)
    {
        Cena c = Menu(celular, link);
        if (celular) Mundo.Tocar(new Vector2(300, 500));
        else Mundo.Pressionar(KeyCode.Space);
        Mundo.Rodar(6.1f);
        Assert.Equal(3, c.jogo.status);
        return c;
    }
    protected static void Apertar(KeyCode tecla)
    {
        Mundo.Pressionar(tecla);
        Mundo.Quadro();
        Mundo.Soltar(tecla);
        Mundo.Quadro();
    }
    protected static void Clicar(string nome)
    {
        GameObject.Find(nome).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Mundo.Quadro();
    }
    protected static void RodarAte(Func<bool> condicao, float segundos = 10)
    {
        for (float fim = Time.time + segundos; !condicao() && Time.time < fim; ) Mundo.Quadro();
        Assert.True(condicao());
    }
    protected static Asteroide Primeiro(Cena c)
    {
        return c.jogo.asteroides[0].GetComponent<Asteroide>();
    }
    protected static Nave NaColuna(Cena c, int coluna)
    {
        return c.linha.naves.Where(n => n != null).ElementAt(coluna).GetComponent<Nave>();
    }
    protected static string[] Naves(Cena c)
    {
        return c.linha.naves.Where(n => n != null).Select(n => n.gameObject.name).ToArray();
    }
    // Troca as duas naves se a da coluna do asteroide não tem (ou tem) a cor dele.
    protected static void Alinhar(Cena c, Asteroide a, bool mesmaCor)
    {
        if ((NaColuna(c, a.coluna).ordem == a.cor) != mesmaCor) Apertar(KeyCode.A);
        Mundo.Rodar(0.5f);
    }
}
