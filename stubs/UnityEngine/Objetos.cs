// Stand-in do Unity (UnityEngine): objetos, componentes e a hierarquia da cena.
// Só os membros que os scripts do jogo chamam; o laço de quadros fica em Mundo.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;
        internal bool destruido;

        // Como no Unity, o objeto só some no fim do quadro.
        public static void Destroy(Object o)
        {
            Mundo.destruir.Add(o);
        }
        public static GameObject Instantiate(GameObject original)
        {
            return Mundo.Copiar(original);
        }
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Mundo.objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> componentes = new List<Component>();
        internal bool prefab;
        internal bool ativo = true;

        public GameObject(string nome = "GameObject")
        {
            name = nome;
            transform = new Transform();
            transform.gameObject = this;
            componentes.Add(transform);
            Mundo.objetos.Add(this);
        }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return ativo; } }
        // Um pai inativo (ou um prefab) desliga os filhos.
        public bool activeInHierarchy
        {
            get { return ativo && !destruido && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool b)
        {
            ativo = b;
            Mundo.Acordar(this);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            componentes.Add(c);
            Mundo.Acordar(this);
            return c;
        }
        public T GetComponent<T>() where T : class
        {
            return componentes.OfType<T>().FirstOrDefault();
        }
        public T GetComponentInChildren<T>() where T : class
        {
            T c = GetComponent<T>();
            for (int i = 0; c == null && i < transform.childCount; i++)
            {
                c = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return c;
        }
        public static GameObject Find(string nome)
        {
            // Matches only an active object whose name equals nome exactly, whereas Unity's
            // GameObject.Find also follows a path written with slashes; here such a path finds
            // nothing unless some object's own name contains it.
            return Mundo.objetos.FirstOrDefault(o => o.name == nome && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool acordado, iniciado;
        Dictionary<string, Action> metodos = new Dictionary<string, Action>();

        // Awake, Start, Update, OnDestroy, OnMouseDown e OnMouseUp são métodos privados achados pelo nome.
        internal void Chamar(string metodo)
        {
            Action a;
            if (!metodos.TryGetValue(metodo, out a))
            {
                MethodInfo m = GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                a = metodos[metodo] = (m == null) ? null : (Action)m.CreateDelegate(typeof(Action), this);
            }
            if (a != null) a();
        }
        /// <summary>
        /// Returns nothing, unlike Unity, which gives back a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator rotina)
        {
            Mundo.IniciarCorrotina(this, rotina);
        }
    }

    // Posição no mundo = posição do pai + posição local (sem escala nem rotação do pai).
    public class Transform : Component
    {
        Vector3 local;
        Transform pai;
        internal List<Transform> filhos = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get { return (pai == null) ? local : pai.position + local; }
            set { local = (pai == null) ? value : value - pai.position; }
        }
        public Transform parent
        {
            get { return pai; }
            set { SetParent(value); }
        }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            if (pai != null) pai.filhos.Remove(this);
            pai = p;
            if (p != null) p.filhos.Add(this);
            if (worldPositionStays) position = pos;
        }
        public int childCount { get { return filhos.Count; } }
        public Transform GetChild(int i)
        {
            return filhos[i];
        }
        public Transform Find(string nome)
        {
            // Looks only at direct children and compares names exactly, whereas Unity's
            // Transform.Find also takes a slash-separated path to reach deeper children.
            return filhos.FirstOrDefault(f => f.gameObject.name == nome);
        }
    }
}
