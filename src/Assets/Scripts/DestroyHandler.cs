/*
 * Lets other objects or UI events destroy this game object by calling DestroyMe.
 */
using UnityEngine;

public class DestroyHandler : MonoBehaviour
{
    public void DestroyMe()
    {
        Destroy(this.gameObject);
    }
}
