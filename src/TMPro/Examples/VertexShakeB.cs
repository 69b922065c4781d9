/*
 * Animates a TextMeshPro text by jittering each visible character's size and tilting each line as
 * a whole. A coroutine rebuilds vertex copies ten times a second: each character quad is scaled
 * randomly about its own midpoint, then every quad on a line is rotated by one shared random angle
 * about the line's center, and the results are written into the meshes. The TEXT_CHANGED event
 * subscribed in OnEnable sets hasTextChanged, which makes the next pass resize the copy buffers to
 * the current meshes.
 */
using UnityEngine;
using System.Collections;
namespace TMPro.Examples
{
    public class VertexShakeB : MonoBehaviour
    {
        private TMP_Text m_TextComponent;
        /// <summary>
        /// Set by ON_TEXT_CHANGED and at coroutine start; when true, the next pass reallocates the
        /// vertex buffers.
        /// </summary>
        private bool hasTextChanged;
        public float AngleMultiplier = 1.0f;
        public float SpeedMultiplier = 1.0f;
        public float CurveScale = 1.0f;
        // Use this for initialization
        void Awake()
        {
            m_TextComponent = GetComponent<TMP_Text>();
        }
        void OnEnable()
        {
            // Paired with the removal in OnDisable so a disabled component stops receiving text
            // change callbacks.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        }
        void OnDisable()
        {
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }
        void Start()
        {
            // The coroutine loops forever and stops only when Unity stops this behaviour's
            // coroutines.
            StartCoroutine(AnimateVertexColors());
        }
        void ON_TEXT_CHANGED(UnityEngine.Object obj)
        {
            // The event fires for every TMP text, so only changes to this component's text trigger
            // a reallocation.
            if (obj == m_TextComponent)
                hasTextChanged = true;
        }
        IEnumerator AnimateVertexColors()
        {
            // Force mesh update to acquire the true values for textInfo
            m_TextComponent.ForceMeshUpdate();
            TMP_TextInfo textInfo = m_TextComponent.textInfo;
            // Starts empty so the first pass, with hasTextChanged true, allocates a buffer per
            // mesh.
            Vector3[][] copyOfVertices = new Vector3[0][];
            hasTextChanged = true;
            while (true)
            {
                // Allocate new vertices 
                if (hasTextChanged)
                {
                    // Update Geometry
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                    {
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];
                    }
                    for (int i = 0; i < textInfo.meshInfo.Length; i++)
                    {
                        int srcLength = textInfo.meshInfo[i].vertices.Length;
                        copyOfVertices[i] = new Vector3[srcLength];
                    }
                    hasTextChanged = false;
                }
                int characterCount = textInfo.characterCount;
                if (characterCount == 0)
                {
                    // With no characters there is nothing to move, so it polls every 0.25 seconds
                    // until text appears.
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }
                int lineCount = textInfo.lineCount;
                // Iterate Lines
                for (int i = 0; i < lineCount; i++)
                {
                    int first = textInfo.lineInfo[i].firstCharacterIndex;
                    int last = textInfo.lineInfo[i].lastCharacterIndex;
                    // Line center is the midpoint between the first character's bottom-left and
                    // the last character's top-right corner.
                    Vector3 center = (textInfo.characterInfo[first].bottomLeft + textInfo.characterInfo[last].topRight) / 2;
                    // One random angle between -0.25 and 0.25 degrees per line and pass, so all
                    // characters on a line tilt together.
                    Quaternion rotation = Quaternion.Euler(0, 0, Random.Range(-0.25f, 0.25f));
                    // Iterate Characters
                    for (int j = first; j <= last; j++)
                    {
                        // Ignore invisible characters
                        if (textInfo.characterInfo[j].isVisible == false)
                            continue;
                        int materialIndex = textInfo.characterInfo[j].materialReferenceIndex;
                        // Each visible character is a quad of four consecutive vertices starting
                        // at vertexIndex in the mesh for its material.
                        int vertexIndex = textInfo.characterInfo[j].vertexIndex;
                        // Get a reference to the vertices array.          
                        Vector3[] rootVertices = textInfo.meshInfo[materialIndex].vertices;
                        // Midpoint of the quad's diagonal from vertex 0 to vertex 2, used as the
                        // pivot for that character's scale.
                        Vector3 charMidBasline = (rootVertices[vertexIndex + 0] + rootVertices[vertexIndex + 2]) / 2;
                        copyOfVertices[materialIndex][vertexIndex] = rootVertices[vertexIndex] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 1] = rootVertices[vertexIndex + 1] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 2] = rootVertices[vertexIndex + 2] - charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 3] = rootVertices[vertexIndex + 3] - charMidBasline;
                        // Besides the random scale from 0.95 to 1.05, TRS with Vector3.one as
                        // position also offsets each point by one unit on every axis.
                        float scale = Random.Range(0.95f, 1.05f);
                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, Vector3.one * scale);
                        copyOfVertices[materialIndex][vertexIndex] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex]);
                        copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                        copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                        copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);
                        copyOfVertices[materialIndex][vertexIndex] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 1] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 2] += charMidBasline;
                        copyOfVertices[materialIndex][vertexIndex + 3] += charMidBasline;
                        // Moves the scaled quad back to its place, then into line-centered
                        // coordinates so the rotation pivots on the line center.
                        copyOfVertices[materialIndex][vertexIndex] -= center;
                        copyOfVertices[materialIndex][vertexIndex + 1] -= center;
                        copyOfVertices[materialIndex][vertexIndex + 2] -= center;
                        copyOfVertices[materialIndex][vertexIndex + 3] -= center;
                        // Same one-unit offset as the scale matrix, now with the line's shared
                        // rotation.
                        matrix = Matrix4x4.TRS(Vector3.one, rotation, Vector3.one);
                        copyOfVertices[materialIndex][vertexIndex] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex]);
                        copyOfVertices[materialIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 1]);
                        copyOfVertices[materialIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 2]);
                        copyOfVertices[materialIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][vertexIndex + 3]);
                        copyOfVertices[materialIndex][vertexIndex] += center;
                        copyOfVertices[materialIndex][vertexIndex + 1] += center;
                        copyOfVertices[materialIndex][vertexIndex + 2] += center;
                        copyOfVertices[materialIndex][vertexIndex + 3] += center;
                    }
                }
                // Push changes into meshes
                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
                    m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
                }
                // Runs about ten times per second rather than every frame.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
