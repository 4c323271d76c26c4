/*
 * Checks the six saved powers, poder 1 to 6, in a round started by Jogando after ComPoder writes
 * the choice to Memoria. Powers start from the Poder button or AtivarPoder, or on their own in the
 * shield's case. The bomb test checks that a second AtivarPoder in the same round returns false.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoderesTestes : Teste
{
    static Cena ComPoder(int poder)
    {
        Memoria.Escrever("poder", poder);
        return Jogando();
    }

    [Fact]
    public void Botao_comeca_o_poder_uma_vez_por_rodada_e_a_bomba_limpa_a_tela()
    {
        Cena c = ComPoder(4);
        Alinhar(c, Primeiro(c), false);
        Mundo.Rodar(1);
        Mundo.Clicar(GameObject.Find("Poder").transform.position);
        Mundo.Quadro();
        Assert.True(c.jogo.PoderAtivo(4));
        Assert.Equal(1, c.jogo.score);
        // The bomb scores the asteroid it clears, giving 1 point, and leaves no asteroid below y
        // 5.
        Assert.DoesNotContain(c.jogo.asteroides, t => t.position.y < 5);
        Assert.False(c.jogo.AtivarPoder());
    }

    [Fact]
    public void Escudo_comeca_quando_a_nave_e_atingida()
    {
        Cena c = ComPoder(5);
        Alinhar(c, Primeiro(c), false);
        // The shield turns on by itself when a wrong-colored asteroid reaches the line, so the
        // round stays at status 3 with every ship alive.
        RodarAte(() => c.jogo.PoderAtivo(5));
        Mundo.Quadro();
        Assert.Equal(3, c.jogo.status);
        Assert.All(c.linha.naves.Where(n => n != null), n => Assert.True(n.GetComponent<Nave>().viva));
    }

    [Fact]
    public void Bloqueio_de_coluna_poe_o_tapete_e_destroi_o_asteroide_nele()
    {
        Cena c = ComPoder(6);
        Asteroide a = Primeiro(c);
        Alinhar(c, a, false);
        Mundo.Rodar(3);
        Assert.True(c.jogo.AtivarPoder());
        // corPoder holds the blocked column, which is the column of the falling asteroid.
        Assert.Equal(a.coluna, c.jogo.corPoder);
        RodarAte(() => !c.jogo.asteroides.Contains(a.transform), 3);
        Assert.True(c.linha._tapete.GetComponent<Transparencia>().alfa > 0);
        Assert.Equal(3, c.jogo.status);
        Assert.True(NaColuna(c, a.coluna).viva);
    }

    [Fact]
    public void Camera_lenta_freia_os_asteroides_e_depois_solta()
    {
        Cena c = ComPoder(2);
        Asteroide a = Primeiro(c);
        Alinhar(c, a, false);
        Assert.True(c.jogo.AtivarPoder());
        Mundo.Rodar(1);
        Assert.Equal(a.velocidade * a.multiplierSlow, a.velocidadeAtual, 3);
        Mundo.Rodar(4.2f);
        // By about 5.2 seconds the speed is recovering, lying strictly between the slowed speed
        // and the full one.
        Assert.InRange(a.velocidadeAtual, a.velocidade * a.multiplierSlow + 0.1f, a.velocidade - 0.1f);
    }

    [Fact]
    public void Tiro_triplo_acerta_a_coluna_vizinha()
    {
        Cena c = ComPoder(3);
        Alinhar(c, Primeiro(c), false);
        Assert.True(c.jogo.AtivarPoder());
        // The ship under the asteroid has the wrong color, so the point within 2 seconds must come
        // from the neighbouring shot.
        RodarAte(() => c.jogo.score == 1, 2);
    }

    [Fact]
    public void Mira_listrada_troca_mais_rapido()
    {
        Cena c = ComPoder(1);
        int semPoder = QuadrosDaTroca(c);
        Assert.True(c.jogo.AtivarPoder());
        Assert.True(QuadrosDaTroca(c) < semPoder);
    }

    static int QuadrosDaTroca(Cena c)
    {
        Apertar(KeyCode.A);
        // Apertar already runs two frames, so counting starts at 2.
        int quadros = 2;
        for (; !NaColuna(c, 0).alinhadaX; quadros++) Mundo.Quadro();
        return quadros;
    }
}
