// Stands in for TextMesh Pro (TMPro): text components that keep their text and style, with a
// textInfo laid out from the text (one 4-vertex quad per visible character, rich-text tags skipped)
// and the text-changed event, which is what the TMP example script reads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Text components keep their string and style settings and build textInfo only on demand.
    /// Reading textInfo or calling ForceMeshUpdate runs Parse and Layout. After that, each text
    /// change lays the text out again and raises TEXT_CHANGED_EVENT; before textInfo is first
    /// built, a change only raises the event.
    /// </summary>
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Center = 514
    }

    public class TMP_Asset : ScriptableObject { }
    public class TMP_FontAsset : TMP_Asset { }

    /// <summary>A list of callbacks invoked in order.</summary>
    public class FastAction<A>
    {
        readonly List<Action<A>> delegates = new List<Action<A>>();
        public void Add(Action<A> rhs) { if (!delegates.Contains(rhs)) delegates.Add(rhs); }
        public void Remove(Action<A> rhs) { delegates.Remove(rhs); }
        public void Call(A a) { foreach (Action<A> d in delegates.ToList()) d(a); }
    }

    public static class TMPro_EventManager
    {
        /// <summary>Raised with the text component whenever its text layout is rebuilt.</summary>
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
        public static void ON_TEXT_CHANGED(UnityEngine.Object obj) { TEXT_CHANGED_EVENT.Call(obj); }
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index, lineNumber, materialReferenceIndex, vertexIndex;
        public bool isVisible;
        public Vector3 bottomLeft, topLeft, topRight, bottomRight;
    }

    public struct TMP_LineInfo
    {
        public int characterCount, visibleCharacterCount, firstCharacterIndex, lastCharacterIndex;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount, lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }
    }

    public abstract class TMP_Text : Graphic
    {
        [SerializeField] string m_text = "";
        TMP_TextInfo m_textInfo;

        /// <summary>Setting a different text rebuilds the layout and raises TEXT_CHANGED_EVENT.</summary>
        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value) return;
                m_text = value;
                // Layout runs at once inside the setter in this stub. TextMesh Pro instead marks
                // the text dirty and rebuilds the mesh at its next update, so the event fires
                // later there.
                if (m_textInfo != null) ForceMeshUpdate();
                else TMPro_EventManager.ON_TEXT_CHANGED(this);
            }
        }
        [field: SerializeField] public TMP_FontAsset font { get; set; }
        [field: SerializeField] public float fontSize { get; set; } = 36f;
        [field: SerializeField] public float fontSizeMin { get; set; } = 18f;
        [field: SerializeField] public float fontSizeMax { get; set; } = 72f;
        [field: SerializeField] public bool richText { get; set; } = true;
        [field: SerializeField] public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        public TMP_TextInfo textInfo
        {
            get { if (m_textInfo == null) { m_textInfo = new TMP_TextInfo(this); Layout(); } return m_textInfo; }
        }

        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            // Both arguments are ignored in this stub, and the layout is always rebuilt.
            if (m_textInfo == null) m_textInfo = new TMP_TextInfo(this);
            Layout();
            TMPro_EventManager.ON_TEXT_CHANGED(this);
        }
        /// <summary>
        /// This does nothing in this stub, whereas TextMesh Pro pushes the mesh to the canvas
        /// renderer.
        /// </summary>
        public void UpdateGeometry(Mesh mesh, int index) { }

        /// <summary>The characters shown: the text without its rich-text tags.</summary>
        IEnumerable<char> Parse()
        {
            string s = m_text ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                int close = s[i] == '<' && richText ? s.IndexOf('>', i) : -1;
                if (close > i) { i = close; continue; }
                yield return s[i];
            }
        }

        /// <summary>Monospaced layout from the top-left: advance fontSize/2, line height 1.2 fontSize.
        /// Each line takes its characters up to and including its '\n'.</summary>
        void Layout()
        {
            TMP_TextInfo ti = m_textInfo;
            char[] chars = Parse().ToArray();
            float advance = fontSize * 0.5f, lineHeight = fontSize * 1.2f;
            var info = new TMP_CharacterInfo[chars.Length];
            var lines = new List<TMP_LineInfo>();
            var verts = new List<Vector3>();
            int line = 0, column = 0, first = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                float x = column * advance, y = -line * lineHeight;
                var ci = new TMP_CharacterInfo
                {
                    character = c, index = i, lineNumber = line, isVisible = !char.IsWhiteSpace(c),
                    bottomLeft = new Vector3(x, y - lineHeight), topLeft = new Vector3(x, y),
                    topRight = new Vector3(x + advance, y), bottomRight = new Vector3(x + advance, y - lineHeight)
                };
                if (ci.isVisible)
                {
                    ci.vertexIndex = verts.Count;
                    verts.AddRange(new[] { ci.bottomLeft, ci.topLeft, ci.topRight, ci.bottomRight });
                }
                info[i] = ci;
                column++;
                if (c == '\n' || i == chars.Length - 1)
                {
                    lines.Add(new TMP_LineInfo
                    {
                        firstCharacterIndex = first, lastCharacterIndex = i, characterCount = i - first + 1,
                        visibleCharacterCount = info.Skip(first).Take(i - first + 1).Count(x2 => x2.isVisible)
                    });
                    line++;
                    column = 0;
                    first = i + 1;
                }
            }
            Vector3[] vertices = verts.ToArray();
            ti.characterCount = chars.Length;
            ti.characterInfo = info;
            ti.lineCount = lines.Count;
            ti.lineInfo = lines.ToArray();
            ti.meshInfo = new[] { new TMP_MeshInfo { mesh = new Mesh { vertices = vertices }, vertices = vertices } };
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
