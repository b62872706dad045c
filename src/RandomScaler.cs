/*
 * Sets a random local scale once at Start. Each axis is interpolated between minScale and maxScale
 * with its own random value, so the axes vary independently.
 */
using UnityEngine;

public class RandomScaler : MonoBehaviour
{
    [Tooltip("The minimum scale value to use for this object")]
    public Vector3 minScale = Vector3.one;
    [Tooltip("The maximum scale value to use for this object")]
    public Vector3 maxScale = Vector3.one;

    void Start()
    {
        Vector3 scale;
        // For example, minScale.x 1, maxScale.x 3 and a random value of 0.5 give an x scale of 2.
        scale.x = Mathf.Lerp(minScale.x, maxScale.x, Random.value);
        scale.y = Mathf.Lerp(minScale.y, maxScale.y, Random.value);
        scale.z = Mathf.Lerp(minScale.z, maxScale.z, Random.value);
        transform.localScale = scale;
    }
}
