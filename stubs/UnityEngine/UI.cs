// Stand-in do Unity: UnityEngine.UI e UnityEngine.Events, só o que os scripts do jogo chamam.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic { }

    // O texto digitado aparece no Text filho (textComponent).
    public class InputField : Behaviour
    {
        public Text textComponent;
        string valor = string.Empty;
        /// <summary>
        /// Setting text here only stores the value and copies it to textComponent; unlike Unity's
        /// InputField, it fires no onValueChanged event.
        /// </summary>
        public string text
        {
            get { return valor; }
            set
            {
                valor = value;
                if (textComponent != null) textComponent.text = value;
            }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> ouvintes = new List<UnityAction>();
        public void AddListener(UnityAction acao) { ouvintes.Add(acao); }
        public void Invoke()
        {
            foreach (UnityAction a in ouvintes.ToArray()) a();
        }
    }
}
