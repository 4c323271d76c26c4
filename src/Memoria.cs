/*
 * Stores values in PlayerPrefs as invariant-culture strings and turns them back into the requested
 * type with Convert.ChangeType, saving after every write or delete. Note that prefixo is applied
 * only by Ler.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Memoria
{
    // Os valores ficam no PlayerPrefs como texto e voltam com o tipo pedido.
    public static T Ler<T>(string chave, T padrao = default(T), string prefixo = "")
    {
        chave = prefixo + chave;
        if(!PlayerPrefs.HasKey(chave)) return padrao;
        return (T)Convert.ChangeType(PlayerPrefs.GetString(chave), typeof(T), CultureInfo.InvariantCulture);
    }
    public static void Escrever<T>(string chave, T valor)
    {
        PlayerPrefs.SetString(chave, Convert.ToString(valor, CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }
    public static bool Existe(string chave)
    {
        return PlayerPrefs.HasKey(chave);
    }
    public static void Deletar(string chave)
    {
        PlayerPrefs.DeleteKey(chave);
        PlayerPrefs.Save();
    }
}
