// Stand-in do Unity: o mundo que o programa hospedeiro monta e faz andar quadro a quadro,
// no lugar do laço de quadros do Unity (não é API do Unity: é a parte que o hospedeiro chama).
// Como no Unity, há um mundo por processo; Reiniciar começa outro.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Mundo
    {
        public static float passo = 1f / 60;
        internal static List<GameObject> objetos = new List<GameObject>();
        internal static List<Object> destruir = new List<Object>();
        internal static List<WWW> pedidos = new List<WWW>();
        static List<KeyValuePair<MonoBehaviour, IEnumerator>> corrotinas = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static List<GameObject> clicados = new List<GameObject>();
        static Vector2? clique;
        static bool carregado;

        public static void Reiniciar(bool celular = false)
        {
            objetos.Clear();
            destruir.Clear();
            pedidos.Clear();
            corrotinas.Clear();
            clicados.Clear();
            clique = null;
            carregado = false;
            Time.time = 0;
            Time.deltaTime = passo;
            Application.isMobilePlatform = celular;
            Input.Limpar();
            PlayerPrefs.Carregar();
            Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
        }
        // Um prefab é um modelo: não roda, só é copiado por Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }
        // Carrega a cena montada: todo Awake antes de qualquer Start.
        public static void Carregar()
        {
            carregado = true;
            foreach (GameObject go in objetos.ToList()) Acordar(go);
        }
        public static void Pressionar(KeyCode tecla)
        {
            Input.proxBaixo.Add(tecla);
        }
        public static void Soltar(KeyCode tecla)
        {
            Input.proxCima.Add(tecla);
        }
        // Um toque na tela também é um clique no ponto, como no Unity.
        public static void Tocar(Vector2 tela)
        {
            Input.proxToques.Add(new Touch { phase = TouchPhase.Began, position = tela });
            Clicar(Camera.main.ScreenToWorldPoint(tela));
        }
        // OnMouseDown no próximo quadro, OnMouseUp no seguinte, em quem tem um BoxCollider2D no ponto.
        public static void Clicar(Vector2 ponto)
        {
            clique = ponto;
        }

        public static void Quadro()
        {
            Time.deltaTime = passo;
            Time.time += passo;
            Input.Avancar();
            foreach (GameObject go in clicados) Avisar(go, "OnMouseUp");
            // Every active object whose BoxCollider2D box contains the point gets OnMouseDown in
            // this stub, and the box ignores the collider's offset and the object's scale. Unity
            // sends the click only to the nearest collider hit and uses its transformed bounds.
            clicados = (clique == null) ? new List<GameObject>() : objetos.Where(go => go.activeInHierarchy && Contem(go, clique.Value)).ToList();
            clique = null;
            foreach (GameObject go in clicados) Avisar(go, "OnMouseDown");

            foreach (MonoBehaviour m in Ativos())
            {
                if (!m.iniciado && Ativo(m))
                {
                    m.iniciado = true;
                    m.Chamar("Start");
                }
            }
            foreach (MonoBehaviour m in Ativos())
            {
                if (m.iniciado && Ativo(m)) m.Chamar("Update");
            }
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in corrotinas.ToList())
            {
                if (!c.Key.gameObject.activeInHierarchy) corrotinas.Remove(c);
                else if (c.Value.Current is WWW w && !w.isDone) continue;
                else if (!c.Value.MoveNext()) corrotinas.Remove(c);
            }
            while (destruir.Count > 0)
            {
                Object o = destruir[0];
                destruir.RemoveAt(0);
                Apagar(o);
            }
        }
        // Roda os quadros de alguns segundos; os pedidos HTTP em curso terminam antes de voltar.
        public static void Rodar(float segundos)
        {
            for (float t = passo / 2; t < segundos; t += passo) Quadro();
            DateTime limite = DateTime.Now.AddSeconds(15);
            while (pedidos.Count > 0 && DateTime.Now < limite)
            {
                if (pedidos.All(w => w.isDone))
                {
                    pedidos.Clear();
                    Quadro();
                }
                else Thread.Sleep(1);
            }
        }

        internal static void IniciarCorrotina(MonoBehaviour dono, IEnumerator rotina)
        {
            if (rotina.MoveNext()) corrotinas.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(dono, rotina));
        }
        internal static void Acordar(GameObject go)
        {
            if (!carregado || !go.activeInHierarchy) return;
            foreach (MonoBehaviour m in go.componentes.OfType<MonoBehaviour>().ToList())
            {
                if (!m.acordado)
                {
                    m.acordado = true;
                    m.Chamar("Awake");
                }
            }
            foreach (Transform f in go.transform.filhos.ToList()) Acordar(f.gameObject);
        }
        // Instantiate: copia o objeto, os filhos e os componentes com seus campos;
        // uma referência para dentro do original passa a apontar para dentro da cópia.
        internal static GameObject Copiar(GameObject original)
        {
            Dictionary<Object, Object> mapa = new Dictionary<Object, Object>();
            GameObject copia = CopiarArvore(original, mapa);
            copia.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> par in mapa)
            {
                if (par.Key is Component c && !(c is Transform)) CopiarCampos(c, (Component)par.Value, mapa);
            }
            Acordar(copia);
            return copia;
        }

        static IEnumerable<MonoBehaviour> Ativos()
        {
            return objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes.OfType<MonoBehaviour>()).ToList();
        }
        static bool Ativo(MonoBehaviour m)
        {
            return m.enabled && !m.destruido && m.gameObject.activeInHierarchy;
        }
        static void Avisar(GameObject go, string metodo)
        {
            foreach (MonoBehaviour m in go.componentes.OfType<MonoBehaviour>().ToList()) m.Chamar(metodo);
        }
        static bool Contem(GameObject go, Vector2 p)
        {
            BoxCollider2D c = go.GetComponent<BoxCollider2D>();
            Vector3 centro = go.transform.position;
            return c != null && Mathf.Abs(p.x - centro.x) <= c.size.x / 2 && Mathf.Abs(p.y - centro.y) <= c.size.y / 2;
        }
        static void Apagar(Object o)
        {
            if (o.destruido) return;
            if (o is GameObject go)
            {
                foreach (Transform f in go.transform.filhos.ToList()) Apagar(f.gameObject);
                go.transform.SetParent(null);
                objetos.Remove(go);
                foreach (Component c in go.componentes.ToList()) Apagar(c);
            }
            else if (o is Component c)
            {
                c.gameObject.componentes.Remove(c);
                if (c is MonoBehaviour m && m.acordado) m.Chamar("OnDestroy");
            }
            o.destruido = true;
        }
        static GameObject CopiarArvore(GameObject o, Dictionary<Object, Object> mapa)
        {
            GameObject c = new GameObject(o.name) { ativo = o.ativo };
            mapa[o] = c;
            mapa[o.transform] = c.transform;
            c.transform.position = o.transform.position;
            c.transform.localScale = o.transform.localScale;
            c.transform.eulerAngles = o.transform.eulerAngles;
            foreach (Component k in o.componentes)
            {
                if (k is Transform) continue;
                Component n = (Component)Activator.CreateInstance(k.GetType());
                n.gameObject = c;
                c.componentes.Add(n);
                mapa[k] = n;
            }
            foreach (Transform f in o.transform.filhos) CopiarArvore(f.gameObject, mapa).transform.SetParent(c.transform);
            return c;
        }
        static void CopiarCampos(Component de, Component para, Dictionary<Object, Object> mapa)
        {
            if (de is Behaviour b) ((Behaviour)para).enabled = b.enabled;
            for (Type t = de.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Every instance field is copied, private ones included. Unity's Instantiate
                // copies only serialized fields, so private unserialized state starts fresh there
                // but is carried into the copy here.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(para, Mapear(f.GetValue(de), mapa));
                }
            }
        }
        static object Mapear(object v, Dictionary<Object, Object> mapa)
        {
            if (v is Object o && mapa.TryGetValue(o, out Object n)) return n;
            if (v is Array a)
            {
                Array c = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) c.SetValue(Mapear(a.GetValue(i), mapa), i);
                return c;
            }
            return v;
        }
    }
}
