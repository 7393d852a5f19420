using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A credits cell: shows the link's name and opens its URL when pressed.
/// </summary>
public class OpenUrl : MonoBehaviour
{
    public Text m_text;
    private UrlLink _link;

    public void SetUrls(UrlLink p_link)
    {
        _link = p_link;
        if (m_text != null)
        {
            m_text.text = p_link.m_name;
        }
    }

    public void Open()
    {
        if (_link != null && !string.IsNullOrEmpty(_link.m_url))
        {
            Application.OpenURL(_link.m_url);
        }
    }
}
