using System;

/// <summary>
/// A credits link: the name shown and the URL opened.
/// </summary>
[Serializable]
public class UrlLink
{
    public string m_name;
    public string m_url;
}
