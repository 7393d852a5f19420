/*
 * Holds a TextMesh reference and replaces its text with the string passed to SetText.
 */
using UnityEngine;

public class ScoreIncrementDisplay : MonoBehaviour
{
    #region Variables
    // Properties
    public TextMesh m_textMesh;
    #endregion

    #region Public Functions
    public void SetText(string p_text)
    {
        m_textMesh.text = p_text;
    }
    #endregion
}
