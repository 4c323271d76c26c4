/*
 * Describes shop items, each registered by id in a static table and owning one bit of a 64-bit
 * inventory mask; Possui tests that bit against a given mask or the stored inventory.
 */
using System.Collections.Generic;
using UnityEngine;

public class Item
{
    public const int NAVE = 1;
    public const int ASTEROIDE = 2;
    public const int PODER = 3;

    public static Dictionary<int, Item> lista = new Dictionary<int, Item>();

    public int id;
    public ulong bin;
    public int tipo = NAVE;
    public int preco;
    public string nome = string.Empty;
    public string descricao = string.Empty;

    public Item(int i, int t, int p, string n, string d = "")
    {
        id = i;
        bin = (ulong)Mathf.Pow(2, id);
        tipo = t;
        preco = p;
        nome = "item " + id.ToString();
        descricao = nome + "d";
        lista.Add(id, this);
    }

    public static bool Possui(int i, ulong t = 0)
    {
        ulong v = t;
        // A mask of 0 is treated as absent, so the saved inventory is read instead.
        if (t == 0)
        {
            v = Memoria.Ler<ulong>("inventario", 0, string.Empty);
        }
        // Tests bit i: for mask 10 (binary 1010) and i = 1, 10 % 4 = 2 is at least 2, so the item
        // is owned; for i = 2, 10 % 8 = 2 is below 4.
        ulong bit = (ulong)Mathf.Pow(2, i);
        ulong proximo = (ulong)Mathf.Pow(2, i + 1);
        return v % proximo >= bit;
    }
}
