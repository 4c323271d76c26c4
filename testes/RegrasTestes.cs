/*
 * Checks two helpers outside gameplay: Memoria keeps typed values across Mundo.Reiniciar, and
 * Valores.Query splits a server reply into URL-decoded fields.
 */
using UnityEngine;
using Xunit;

public class RegrasTestes : Teste
{
    [Fact]
    public void Memoria_le_de_volta_com_o_tipo_depois_de_recarregar()
    {
        Mundo.Reiniciar();
        Memoria.Escrever("high", 12);
        Memoria.Escrever("nome", "Ana Maria");
        Memoria.Escrever("inventario", 1UL << 40);
        Memoria.Escrever("mutado", true);
        Memoria.Escrever("poder", 3);
        // A deleted key is reported missing afterwards and reads back as the given default.
        Memoria.Deletar("poder");
        Mundo.Reiniciar();
        Assert.Equal(12, Memoria.Ler<int>("high", 0));
        Assert.Equal("Ana Maria", Memoria.Ler<string>("nome"));
        Assert.Equal(1UL << 40, Memoria.Ler<ulong>("inventario", 0, string.Empty));
        Assert.True(Memoria.Ler<bool>("mutado", false));
        Assert.False(Memoria.Existe("poder"));
        Assert.Equal(0, Memoria.Ler<int>("poder", 0));
    }

    [Fact]
    public void Valores_separa_e_decodifica_a_resposta()
    {
        // A plus sign decodes to a space, and %26 decodes to an & inside a value rather than
        // acting as a separator.
        var r = Valores.Query("nome0=Ana+Maria&pontos0=12&nome1=Jo%C3%A3o%26Z&eu=1");
        Assert.Equal("Ana Maria", r["nome0"]);
        Assert.Equal("João&Z", r["nome1"]);
        Assert.Equal("1", r["eu"]);
        Assert.Equal(4, r.Count);
    }
}
