/*
 * When the renderer is no longer seen by any camera, its parent object goes back to the pool.
 */
using UnityEngine;

public class OnInvisible : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        transform.parent.gameObject.Recycle();
    }
}
