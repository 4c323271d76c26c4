// Stand-in do Unity (UnityEngine): vetores, cores, tempo, tela, câmera, entrada, recursos, som e PlayerPrefs.
// Só os membros que os scripts do jogo chamam.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Sign(float f) { return (f >= 0) ? 1 : -1; }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Acos(float f) { return (float)Math.Acos(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Clamp01(float f) { return Math.Clamp(f, 0, 1); }
        public static float MoveTowards(float atual, float alvo, float maximo)
        {
            return (Math.Abs(alvo - atual) <= maximo) ? alvo : atual + Math.Sign(alvo - atual) * maximo;
        }
    }

    public static class Random
    {
        static System.Random gerador = new System.Random();
        /// <summary>
        /// Reseeds a System.Random, so a given seed yields a different sequence from the one
        /// Unity's own generator gives for that seed.
        /// </summary>
        public static void InitState(int semente) { gerador = new System.Random(semente); }
        // Inteiro: o máximo fica de fora. Real: qualquer valor entre os dois.
        public static int Range(int min, int max) { return (min < max) ? gerador.Next(min, max) : min; }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, whereas Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)gerador.NextDouble() * (max - min); }
    }

    // O passo do tempo é fixo, dado pelo hospedeiro (Mundo.passo).
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    // 654x1000: a largura no mundo bate com Linha.LARGURA_TELA.
    public static class Screen
    {
        public static int width { get { return 654; } }
        public static int height { get { return 1000; } }
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public float orthographicSize = 5;
        public Color backgroundColor = Color.black;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float altura = 2 * orthographicSize;
            float largura = altura * Screen.width / Screen.height;
            Vector3 c = transform.position;
            // Ignores the camera's rotation and returns p.z unchanged as the z, whereas Unity
            // treats p.z as a distance in front of the camera, so its z is shifted by the camera's
            // position.
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * largura, c.y + (p.y / Screen.height - 0.5f) * altura, p.z);
        }
    }

    public enum KeyCode { None, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow, DownArrow, RightArrow, LeftArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // Alimentada pelo hospedeiro (Mundo.Pressionar, Soltar, Tocar); vale no quadro seguinte.
    public static class Input
    {
        static HashSet<KeyCode> baixo = new HashSet<KeyCode>(), cima = new HashSet<KeyCode>();
        static List<Touch> toques = new List<Touch>();
        internal static HashSet<KeyCode> proxBaixo = new HashSet<KeyCode>(), proxCima = new HashSet<KeyCode>();
        internal static List<Touch> proxToques = new List<Touch>();

        internal static void Avancar()
        {
            baixo = proxBaixo;
            cima = proxCima;
            toques = proxToques;
            proxBaixo = new HashSet<KeyCode>();
            proxCima = new HashSet<KeyCode>();
            proxToques = new List<Touch>();
        }
        internal static void Limpar()
        {
            Avancar();
            Avancar();
        }
        public static bool GetKeyDown(KeyCode k) { return baixo.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return cima.Contains(k); }
        public static int touchCount { get { return toques.Count; } }
        public static Touch GetTouch(int i) { return toques[i]; }
    }

    public static class Debug
    {
        public static void Log(object mensagem) { Console.WriteLine(mensagem); }
    }

    public static class Application
    {
        public static bool isMobilePlatform { get; internal set; }
        // No lugar do navegador: escreve o endereço que abriria.
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }
    }

    public class Sprite : Object { }
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts 1 second here, whereas Unity reports the clip's real length.
        /// </summary>
        public float length = 1;
    }

    // Nenhuma arte acompanha o projeto: Load dá um recurso em branco com o nome do caminho;
    // LoadAll dá um quadro em branco por arquivo em Resources/<caminho>/.
    public static class Resources
    {
        static Dictionary<string, string[]> pastas = new Dictionary<string, string[]>();
        public static T Load<T>(string caminho) where T : Object, new()
        {
            return new T { name = Path.GetFileName(caminho) };
        }
        public static T[] LoadAll<T>(string caminho) where T : Object, new()
        {
            string[] arquivos;
            if (!pastas.TryGetValue(caminho, out arquivos))
            {
                string pasta = Path.Combine(AppContext.BaseDirectory, "Resources", caminho);
                arquivos = Directory.Exists(pasta) ? Directory.GetFiles(pasta).OrderBy(a => a, StringComparer.Ordinal).ToArray() : new string[0];
                pastas[caminho] = arquivos;
            }
            return arquivos.Select(a => new T { name = Path.GetFileName(a) }).ToArray();
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    // No lugar do alto-falante: um som que começa escreve uma linha com o nome do clipe.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public void Play() { Console.WriteLine("som: " + clip.name); }
        /// <summary>
        /// Ignores atraso and plays at once, whereas Unity waits that many seconds before playing.
        /// </summary>
        public void PlayDelayed(float atraso) { Play(); }
    }

    // Guardados no arquivo da variável BLOCKSTORM_PREFS (padrão: ~/.blockstorm-prefs.json) a cada Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> valores = new Dictionary<string, string>();
        static string Arquivo
        {
            get { return Environment.GetEnvironmentVariable("BLOCKSTORM_PREFS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".blockstorm-prefs.json"); }
        }
        internal static void Carregar()
        {
            valores = File.Exists(Arquivo) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Arquivo)) : new Dictionary<string, string>();
        }
        public static bool HasKey(string chave) { return valores.ContainsKey(chave); }
        /// <summary>
        /// A key that is not set throws KeyNotFoundException here, whereas Unity returns an empty
        /// string.
        /// </summary>
        public static string GetString(string chave) { return valores[chave]; }
        public static void SetString(string chave, string valor) { valores[chave] = valor; }
        public static void DeleteKey(string chave) { valores.Remove(chave); }
        public static void Save() { File.WriteAllText(Arquivo, JsonSerializer.Serialize(valores)); }
    }
}
