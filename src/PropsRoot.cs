/*
 * Collects the direct children present at Awake into a read-only array in sibling order; children
 * added later are not included.
 */
using UnityEngine;

public class PropsRoot : MonoBehaviour
{
    private GameObject[] m_RoundAssets;

    public GameObject[] RoundAssets { get => m_RoundAssets; }

    private void Awake()
    {
        m_RoundAssets = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            m_RoundAssets[i] = transform.GetChild(i).gameObject;
        }
    }
}
