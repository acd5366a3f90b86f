// Stand-in for Unity (UnityEngine.UI): UI components as state holders (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public bool fillClockwise = true;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour { }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field: any value is kept and no event fires, while Unity clamps a slider's value
        /// to its range.
        /// </summary>
        public float value;
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public int value;
        // Shows the selected option's text on the closed dropdown (nothing is drawn here).
        public void RefreshShownValue() { }
    }
}
