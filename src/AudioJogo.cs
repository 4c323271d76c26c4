/*
 * Plays sound effects by adding a new AudioSource for each call and recording it in sons with its
 * seconds left to live. Update counts these down and destroys expired sources. Clips come from the
 * preloaded cache or else from Resources "Audio/". Mutar toggles mute, saves it, and stops
 * everything that is playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioJogo : MonoBehaviour
{
    public bool mutado;
    public Dictionary<AudioSource, float> sons = new Dictionary<AudioSource, float>();
    public Dictionary<string, AudioClip> preloaded = new Dictionary<string, AudioClip>();
    public float volume = 1;

    // Use this for initialization
    void Start()
    {
    }
       
    // Update is called once per frame
    void Update()
    {
        //Remove sons antigos:
        List<AudioSource> chaves = new List<AudioSource>(sons.Keys);
        foreach(AudioSource key in chaves)
        {
            sons[key] -= Time.deltaTime;
            if(sons[key] <= 0)
            {
                sons.Remove(key);
                Destroy(key);
            }
        }
    }
    /// <summary>
    /// t, when given, is the mute button: Image0 is shown while muted and Image1 while unmuted.
    /// Unmuting plays a click as feedback.
    /// </summary>
    public void Mutar(Transform t = null)
    {
        mutado = !mutado;
        Memoria.Escrever("mutado", mutado);
        if(mutado)
        {
            if(t != null)
            {
                t.Find("Image0").gameObject.SetActive(true);
                t.Find("Image1").gameObject.SetActive(false);
            }
            foreach(AudioSource key in sons.Keys)
            {
                Destroy(key);
            }
            sons.Clear();
        }else
        {
            if(t != null)
            {
                t.Find("Image0").gameObject.SetActive(false);
                t.Find("Image1").gameObject.SetActive(true);
            }
            TocarSom("Clique");
        }
    }
    public void Preload(string nome, int num = 1)
    {
        AudioClip temp;
        string _nome = nome;
        // With num other than 1, the clips are loaded as nome1 to nomeN (none when num is 0). Keys
        // already cached are kept.
        if(num != 1)
        {
            for(int i = 0; i < num; i ++)
            {
                _nome = nome+(i+1);
                temp = Resources.Load<AudioClip>("Audio/"+_nome);
                if(!preloaded.ContainsKey(_nome)) preloaded.Add(_nome, temp);
            }
        }
        else
        {
            temp = Resources.Load<AudioClip>("Audio/"+_nome);
            if(!preloaded.ContainsKey(_nome)) preloaded.Add(_nome, temp);
        }
    }
    public void TocarSom(string nome, int num = 1, float vol = 1, float delay = 0)
    {
        if(!mutado)
        {
            string ext = "";
            // With several variants, one is picked at random as " k", with a space, where k runs
            // from 1 to num.
            if(num > 1) ext = " "+(Random.Range(0,num)+1);
            AudioClip som;
            if(preloaded.ContainsKey(nome+ext)) som = preloaded[nome+ext];
            else som = Resources.Load<AudioClip>("Audio/"+nome+ext);
            if(som != null)
            {
                AudioSource source = gameObject.AddComponent<AudioSource>();
                source.clip = som;
                source.volume = vol*volume;
                if(delay == 0)
                    source.Play();
                else
                    source.PlayDelayed(delay);
                // The lifetime covers the clip length plus the delay plus a one-second margin
                // before the source is destroyed.
                sons.Add(source, som.length+delay+1);
            }
        }
    }
}
