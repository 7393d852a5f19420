/*
 * At start, creates one cell under m_root for each entry in Game.Data.m_urlLinks and passes that
 * entry to the cell's OpenUrl component, which the prefab must have.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class CreditsDisplay : MonoBehaviour
{
    public Transform m_root;
    public GameObject m_cell;

    void Start()
    {
        for ( int i = 0; i < Game.Data.m_urlLinks.Count; ++i )
        {
            GameObject go = GameObject.Instantiate( m_cell, Vector3.zero, Quaternion.identity, m_root );
            go.GetComponent<OpenUrl>().SetUrls( Game.Data.m_urlLinks[i] );
        }
    }
}
