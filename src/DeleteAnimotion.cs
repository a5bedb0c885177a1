/*
 * Destroys the GameObject carrying this component whenever DestroySelf is invoked.
 */
using UnityEngine;

public class DeleteAnimotion : MonoBehaviour
{
    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
