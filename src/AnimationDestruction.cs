/*
 * Removes this component's whole GameObject when Destroy_Object is called.
 */
using UnityEngine;

public class AnimationDestruction : MonoBehaviour {
    void Destroy_Object()
    {
        Destroy(this.gameObject);
    }
}
