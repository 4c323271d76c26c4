/*
 * Plays the scene through the Mundo frame loop and checks what shows up in the intro, the menu,
 * rounds, ships, asteroids, sounds, language, mute and links. Sounds and platform calls are read
 * from saida, the captured console text. Settings such as powers, skins and mute are written to
 * Memoria, in most tests before the Cena is built. One test instead starts the example host as its
 * own dotnet process and reads its screen dump from standard output.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JogoTestes : Teste
{
    [Fact]
    public void Intro_toca_em_fundo_branco_e_abre_o_menu()
    {
        Cena c = new Cena(true);
        Mundo.Rodar(0.5f);
        // Green at 1 marks the white intro background, and green at 0 marks the black menu
        // background.
        Assert.Equal(1, Camera.main.backgroundColor.g);
        Assert.Contains("som: PelvaRix", saida.ToString());
        Assert.Equal(0, c.jogo.status);
        Mundo.Rodar(3.7f);
        // Status 0 lasts through the intro, and by 4.2 seconds it is -1, the menu.
        Assert.Equal(-1, c.jogo.status);
        Assert.Equal(0, Camera.main.backgroundColor.g);
        Assert.Equal("TAP ANYWHERE TO PLAY", c.jogo.mensagem.text);
    }

    [Fact]
    public void Espaco_comeca_a_rodada_com_instrucoes()
    {
        Cena c = Menu();
        // Space leads from GET READY to the instruction text and then to the key label, and by 6.1
        // seconds the status is 3 with one asteroid sent.
        Apertar(KeyCode.Space);
        Assert.Equal("GET READY", c.jogo.mensagem.text);
        Assert.Equal(2, Naves(c).Length);
        Mundo.Rodar(2);
        Assert.StartsWith("PRESS THE KEY BETWEEN", c.jogo.mensagem.text);
        Mundo.Rodar(1);
        // Only a visible label, one with alpha above zero, counts.
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "A" && t.color.a > 0);
        Mundo.Rodar(3.1f);
        Assert.Equal(3, c.jogo.status);
        Assert.Single(c.jogo.asteroides);
    }

    [Fact]
    public void Tecla_entre_duas_naves_troca_as_naves()
    {
        Cena c = Jogando();
        string[] antes = Naves(c);
        Apertar(KeyCode.A);
        Mundo.Rodar(0.5f);
        // A is the key between columns 0 and 1, so after half a second the two names are in
        // reverse order and column 0's ship is aligned on X.
        Assert.Equal(antes.Reverse(), Naves(c));
        Assert.True(NaColuna(c, 0).alinhadaX);
    }

    [Fact]
    public void Toque_entre_naves_troca_e_no_botao_de_poder_nao()
    {
        Memoria.Escrever("poder", 2);
        Cena c = Jogando(true);
        string[] antes = Naves(c);
        Mundo.Tocar(new Vector2(327, 30)); // botão de poder
        Mundo.Rodar(0.5f);
        // A touch that lands on the power button turns power 2 on without also swapping the ships.
        Assert.Equal(antes, Naves(c));
        Assert.True(c.jogo.PoderAtivo(2));
        Mundo.Tocar(new Vector2(327, 500));
        Mundo.Rodar(0.5f);
        Assert.Equal(antes.Reverse(), Naves(c));
    }

    [Fact]
    public void Asteroides_caem_com_cor_skin_giro_e_rastro()
    {
        Memoria.Escrever("asteroide", 1);
        Cena c = Jogando();
        Asteroide a = Primeiro(c);
        SpriteRenderer sr = a._sprite.GetComponent<SpriteRenderer>();
        // With skin 1 the sprite name is built from the color name and formato, and the tint comes
        // from jogo.cores.
        Assert.Equal("Asteroide-" + Asteroide.coresStr[a.cor - 1] + a.formato, sr.sprite.name);
        Assert.Equal(c.jogo.cores[a.cor - 1], sr.color);
        float y = a.transform.position.y, giro = a.transform.eulerAngles.z;
        Mundo.Rodar(0.5f);
        Assert.True(a.transform.position.y < y);
        Assert.NotEqual(giro, a.transform.eulerAngles.z);
        // The trail counts as visible squares whose red channel matches the asteroid's color.
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), q => q.gameObject.name == "Quadrado" && q.color.a > 0 && q.color.r == c.jogo.cores[a.cor - 1].r);

        // The skin changes during the round, so the asteroid sent afterwards, the last one in the
        // list, is the one checked.
        Memoria.Escrever("asteroide", 4);
        Memoria.Escrever("nave", 1);
        Mundo.Rodar(1);
        Asteroide n = c.jogo.asteroides.Last().GetComponent<Asteroide>();
        Assert.StartsWith("2-Nave-", n._sprite.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, n.rotacao);
    }

    [Fact]
    public void Nave_da_cor_atira_no_asteroide_da_coluna()
    {
        Cena c = Jogando();
        Asteroide a = Primeiro(c);
        int cor = a.cor;
        Alinhar(c, a, true);
        RodarAte(() => c.jogo.score == 1);
        Mundo.Quadro();
        Assert.DoesNotContain(a.transform, c.jogo.asteroides);
        Assert.Contains("som: Impacto", saida.ToString());
        Assert.Equal(c.jogo.cores[cor - 1].r, GameObject.Find("Impacto(Clone)").GetComponent<SpriteRenderer>().color.r);
        // A hit scatters between 8 and 16 Debris pieces.
        int pedacos = Object.FindObjectsOfType<Debris>().Length;
        Assert.InRange(pedacos, 8, 16);
        Mundo.Rodar(1.5f);
        // After 1.5 seconds every piece counted above is back in debrisPool.
        Assert.Equal(pedacos, c.jogo.debrisPool.Count);
    }

    [Fact]
    public void Naves_novas_entram_com_o_score_e_no_modo_debug_no_lugar_do_arco_iris()
    {
        Cena c = Menu();
        // In debug mode ships take their rainbow places, so the red one comes before the blue.
        Jogo.DebugMode(true);
        Apertar(KeyCode.Space);
        Mundo.Rodar(6.1f);
        Assert.Equal(new[] { "Nave Vermelha", "Nave Azul" }, Naves(c));
        // After ten Score calls the status is 4 and a third ship comes in.
        for (int i = 0; i < 10; i++) c.jogo.Score();
        Assert.Equal(4, c.jogo.status);
        Primeiro(c).Destruir(false);
        Mundo.Rodar(1);
        Assert.Equal(new[] { "Nave Vermelha", "Nave Verde", "Nave Azul" }, Naves(c));
        Assert.Equal(3, c.jogo.numNaves);
        // Three ships leave two gaps, labelled A and S, in that order.
        Assert.Equal(new[] { "A", "S" }, Object.FindObjectsOfType<Text>().Where(t => t.color.a > 0 && t.text.Length == 1).Select(t => t.text));
        Mundo.Rodar(1.1f);
        Assert.Equal(3, c.jogo.status);
    }

    [Fact]
    public void Asteroide_que_chega_na_linha_quebra_a_nave_e_acaba_a_rodada()
    {
        Cena c = Jogando();
        for (int i = 0; i < 3; i++) c.jogo.Score();
        Alinhar(c, Primeiro(c), false);
        RodarAte(() => c.jogo.status == 6);
        Mundo.Quadro();
        Assert.Contains(c.linha.naves, n => n != null && !n.GetComponent<Nave>().viva);
        Assert.Contains("som: Morte", saida.ToString());
        Assert.Equal("GAME OVER\nPRESS SPACE TO RETRY", c.jogo.mensagem.text);
        // A score of 3 beats the empty saved best of 0, so NEW BEST! shows.
        Assert.Equal("NEW BEST!", c.jogo.recorde.text);
        int melhor = c.jogo.score;
        Assert.Empty(c.jogo.asteroides);
        Apertar(KeyCode.Space);
        Assert.Equal(1, c.jogo.status);
        Assert.All(c.linha.naves.Where(n => n != null), n => Assert.True(n.GetComponent<Nave>().viva));

        // The next scene reads the same prefs file, so the best score carries over.
        c = Menu();
        Assert.Equal("BEST: " + melhor, c.jogo.recorde.text);
    }

    [Fact]
    public void Idioma_muda_todos_os_textos()
    {
        Cena c = Menu();
        Clicar("Portugues");
        Assert.Equal("APERTE ESPAÇO PARA JOGAR", c.jogo.mensagem.text);
        Assert.Equal("RECORDE: 0", c.jogo.recorde.text);
        Assert.Equal("RECORDES", GameObject.Find("AbrirHighscores").GetComponentInChildren<Text>().text);
        Clicar("English");
        Assert.Equal("HIGHSCORES", GameObject.Find("AbrirHighscores").GetComponentInChildren<Text>().text);
        // Um texto destruído sai da lista dos que seguem o idioma.
        Idioma destruido = GameObject.Find("AbrirHighscores").GetComponentInChildren<Idioma>();
        Object.Destroy(destruido.gameObject);
        // One frame is run so the Destroy takes effect before the language changes again.
        Mundo.Quadro();
        Clicar("Portugues");
        Assert.DoesNotContain(destruido, Idioma.campos);
    }

    [Fact]
    public void Mudo_cala_os_sons_e_fica_salvo()
    {
        Cena c = Menu();
        Clicar("Mudo");
        Assert.False(c.jogo.mudo.Find("Image1").gameObject.activeSelf);
        c.jogo.audio.TocarSom("Clique");
        // saida holds all output since the test began, so this check also shows that the muting
        // click made no sound.
        Assert.DoesNotContain("som: Clique", saida.ToString());

        c = Menu();
        // Mute is saved, so a new scene starts muted with the other icon shown.
        Assert.True(c.jogo.audio.mutado);
        Assert.True(c.jogo.mudo.Find("Image0").gameObject.activeSelf);
        Clicar("Mudo");
        Assert.Contains("som: Clique", saida.ToString());
    }

    [Fact]
    public void Estrelas_descem_e_voltam_ao_topo()
    {
        Menu();
        Estrela e = Object.FindObjectsOfType<Estrela>().First();
        float y = e.transform.position.y;
        Mundo.Quadro();
        Assert.True(e.transform.position.y < y);
        // Each star falls every frame, and within 40 seconds it returns above where it started.
        RodarAte(() => e.transform.position.y > y, 40);
    }

    [Fact]
    public void Link_abre_no_celular_pelo_OpenURL()
    {
        Menu(true);
        Clicar("Link");
        Assert.Contains("Application.OpenURL: " + Cena.LINK, saida.ToString());
    }

    [Fact]
    public void Link_no_pc_chama_o_plugin_openWindow()
    {
        ProcessStartInfo p = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Exemplo.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process host = Process.Start(p);
        // The wait of 4.2 seconds passes the intro, and closing stdin ends the host's ReadLine
        // loop, so ReadToEnd returns once the host exits.
        host.StandardInput.Write("wait 4.2\nclick Link\n");
        host.StandardInput.Close();
        string tela = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Assert.Contains("openWindow: " + Cena.LINK, tela);
    }

    [Fact]
    public void Setas_giram_o_circulo()
    {
        Cena c = Menu();
        Mundo.Pressionar(KeyCode.LeftArrow);
        Mundo.Rodar(2);
        Mundo.Soltar(KeyCode.LeftArrow);
        Mundo.Quadro();
        Assert.True(c.circulo.rotacao > 5);
        Vector3 centro = c.circulo.transform.position, nave = c.circulo.naves[0].position;
        // The angle of ship 0 from the centre, minus its own anguloAtual, must equal the circle's
        // rotation to 2 decimals.
        Assert.Equal(c.circulo.rotacao, Mathf.Atan2(nave.y - centro.y, nave.x - centro.x) / Mathf.Deg2Rad - c.circulo.naves[0].GetComponent<Nave>().anguloAtual, 2);
    }

    [Fact]
    public void Item_diz_se_o_inventario_salvo_tem_o_item()
    {
        new Cena();
        // The mask has only bits 21 and 3 set.
        Memoria.Escrever("inventario", (1UL << 21) | (1UL << 3));
        Item escudo = new Item(21, Item.PODER, 100, "");
        Assert.Equal("item 21", escudo.nome);
        Assert.True(Item.Possui(escudo.id));
        Assert.True(Item.Possui(3));
        Assert.False(Item.Possui(22));
        // An explicit mask with only bit 22 set is checked instead of the saved one, so item 21 is
        // missing from it.
        Assert.False(Item.Possui(21, 1UL << 22));
    }
}
